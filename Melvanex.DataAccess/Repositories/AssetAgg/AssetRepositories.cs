using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Melvanex.DataAccess.Extensions;
using Melvanex.Domain.Aggregates.AssetAgg;
using Melvanex.Domain.Aggregates.MarketAgg;

namespace Melvanex.DataAccess.Repositories.AssetAgg
{
    public interface IAssetRepository : IRepository<Asset>
    {
        /// <summary>
        /// Rows of the asset tree whose columns equal the same-named properties of keys.
        /// </summary>
        Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class;
        Task<IEnumerable<Asset>> FindAsync(object criteria);
        Task<IEnumerable<Market>> GetMarketsAsync();
    }

    public class AssetRepository : Repository<Asset>, IAssetRepository
    {
        private static readonly string[] Filters =
        {
            "BrokerId = @BrokerId", "Id IN @Assets", "Id IN @AssetIds", "MarketId IN @Markets", "City IN @Cities", "IsArchived IN @AssetStates",
            "(Name LIKE '%' || @AssetName || '%' OR Address LIKE '%' || @AssetAddress || '%')"
        };

        public AssetRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class =>
            RunAsync(c => c.GetWhereAsync<T>(string.Join(" AND ", keys.GetType().GetProperties().Select(p => $"{p.Name} = @{p.Name}")), keys));

        public Task<IEnumerable<Asset>> FindAsync(object criteria) =>
            QueryAsync<Asset>("SELECT * FROM Asset" + SqlCriteria.Build(criteria, Filters, "Name", "Address", "City"), criteria);

        public Task<IEnumerable<Market>> GetMarketsAsync() => QueryAsync<Market>("SELECT * FROM Market WHERE Id IN (SELECT MarketId FROM Asset) ORDER BY Name");
    }

    public interface IAssetStatisticsRepository
    {
    }

    public class AssetStatisticsRepository : Repository<Asset>, IAssetStatisticsRepository
    {
        public AssetStatisticsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    /// <summary>
    /// SQL from fixed fragments: a filter applies when the criteria property named by its first parameter holds a value (not an empty array);
    /// rows are ordered by the sort column that SortBy names (else the first) and paged when PageSize is set.
    /// </summary>
    internal static class SqlCriteria
    {
        public static string Build(object criteria, string[] filters, params string[] sorts)
        {
            string Value(string name) => criteria.GetType().GetProperty(name)?.GetValue(criteria) is object v && !(v is Array a && a.Length == 0) ? v.ToString() : null;
            var sql = " WHERE 1 = 1" + string.Concat(filters.Where(f => Value(Regex.Match(f, @"@(\w+)").Groups[1].Value) != null).Select(f => " AND " + f));
            if (sorts.Length == 0)
                return sql;
            sql += $" ORDER BY {sorts.FirstOrDefault(s => s.Equals(Value("SortBy"), StringComparison.OrdinalIgnoreCase)) ?? sorts[0]}{(Value("SortDirection") == "1" ? " DESC" : "")}, Id";
            return (Value("PageSize") ?? "0") == "0" ? sql : sql + " LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize";
        }
    }
}
