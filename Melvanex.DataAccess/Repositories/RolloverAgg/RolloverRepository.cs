/*
 * Groups the inherited contract statistics by the year of EndDate.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.DataAccess.Repositories.ContractAgg;

namespace Melvanex.DataAccess.Repositories.RolloverAgg
{
    public interface IRolloverRepository
    {
        Task<IEnumerable<T>> CalculateAsync<T>(object criteria);
    }

    public class RolloverRepository : ContractRepository, IRolloverRepository
    {
        public RolloverRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// Yields one row per year, in ascending order, with Count, TenantCount, Area and Rent.
        /// Contracts with a NULL EndDate form a NULL Year row, which SQLite sorts first.
        /// </summary>
        public Task<IEnumerable<T>> CalculateAsync<T>(object criteria) => GetStatsAsync<T>(criteria, "CAST(strftime('%Y', EndDate) AS INTEGER) AS Year");
    }
}
