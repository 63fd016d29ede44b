/*
 * Reads contracts by exact keys, through filtered lists of the FullContract view and as aggregate
 * statistics. The lists and statistics share one set of filter clauses, which SqlCriteria.Build
 * combines with the criteria object; that same object then binds the parameters. Subclasses reuse
 * Filters and GetStatsAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.DataAccess.Extensions;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.Domain.Aggregates.ContractAgg;

namespace Melvanex.DataAccess.Repositories.ContractAgg
{
    public interface IContractRepository : IRepository<Contract>
    {
        Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class;
        Task<IEnumerable<T>> FindAsync<T>(object criteria);
        Task<IEnumerable<T>> GetStatsAsync<T>(object criteria, string group = null);
    }

    public class ContractRepository : Repository<Contract>, IContractRepository
    {
        /// <summary>
        /// Each clause names a parameter that is bound from the criteria property of the same name;
        /// Dapper expands a collection into the list for an IN clause.
        /// </summary>
        protected static readonly string[] Filters =
        {
            "Status = @Status", "ClientId = @ClientId", "Price >= @InPlacePriceFrom", "Price <= @InPlacePriceTo", "EndDate >= @ExpiresFrom", "EndDate <= @ExpiresTo",
            "StartDate >= @StartsFrom", "StartDate <= @StartsTo", "AssetObjectId IN @Towers", "SpaceTypeId IN @OfficeTypes", "IndustryId IN @Industires",
            "IndustryId IN @Industries", "AssetId IN @AssetIds", "AssetId IN @Assets", "City IN @Cities", "MarketId IN @Markets", "ClientName LIKE '%' || @Name || '%'"
        };

        public ContractRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class =>
            RunAsync(c => c.GetWhereAsync<T>(string.Join(" AND ", keys.GetType().GetProperties().Select(p => $"{p.Name} = @{p.Name}")), keys));

        public Task<IEnumerable<T>> FindAsync<T>(object criteria) => QueryAsync<T>("SELECT * FROM FullContract" +
            SqlCriteria.Build(criteria, Filters, "ClientName", "StartDate", "EndDate", "Price", "Area"), criteria);

        /// <summary>
        /// With group null the query selects a constant 0 and returns a single totals row. With a
        /// column expression it groups and orders by that first column. TOTAL gives 0.0, not NULL,
        /// when no rows match.
        /// </summary>
        public Task<IEnumerable<T>> GetStatsAsync<T>(object criteria, string group = null) => QueryAsync<T>($"SELECT {group ?? "0"}, COUNT(*) AS Count, " +
            "COUNT(DISTINCT MasterContractId) AS TenantCount, TOTAL(Area) AS Area, TOTAL(Area * Price) AS Rent FROM FullContract" +
            SqlCriteria.Build(criteria, Filters) + (group == null ? "" : " GROUP BY 1 ORDER BY 1"), criteria);
    }

    public interface IRenewalStrategyLocaleRepository : IRepository<RenewalStrategyLocale>, ILocalizedRepository
    {
    }

    public class RenewalStrategyLocaleRepository : LocalizedRepository<RenewalStrategyLocale>, IRenewalStrategyLocaleRepository
    {
        public RenewalStrategyLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
