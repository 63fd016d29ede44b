/*
 * Lists contract clients with their area, rent and latest end date, reusing ContractRepository's
 * filters and adding an optional active flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.ContractAgg;

namespace Melvanex.DataAccess.Repositories.MarketplaceAgg
{
    public interface IMarketplaceClientRepository : IContractRepository
    {
        Task<IEnumerable<T>> FindAsync<T>(object criteria, bool? active);
    }

    public class MarketplaceClientRepository : ContractRepository, IMarketplaceClientRepository
    {
        public MarketplaceClientRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// Area and Rent add up only Status 0 contracts, while EndDate is the latest of all of
        /// them. A null active keeps every client; true keeps clients with a Status 0 contract;
        /// false keeps clients whose contracts all have Status 2. For example, a client with
        /// statuses 0 and 2 passes true but not false. The outer Build gets no filters.
        /// </summary>
        public Task<IEnumerable<T>> FindAsync<T>(object criteria, bool? active) => QueryAsync<T>("SELECT * FROM (SELECT ClientId AS Id, ClientName AS Name, " +
            "IndustryId, TOTAL((Status = 0) * Area) AS Area, TOTAL((Status = 0) * Area * Price) AS Rent, MAX(EndDate) AS EndDate FROM FullContract" +
            SqlCriteria.Build(criteria, Filters) + $" GROUP BY ClientId HAVING {(active == null ? "1" : active.Value ? "SUM(Status = 0)" : "MIN(Status = 2)")})" +
            SqlCriteria.Build(criteria, new string[0], "Name", "Area", "Rent", "EndDate"), criteria);
    }
}
