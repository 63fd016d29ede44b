/*
 * Stores a client's representatives and searches them by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Domain.Aggregates.RepresentativeAgg;

namespace Melvanex.DataAccess.Repositories.RepresentativeAgg
{
    public interface IRepresentativeRepository : IRepository<Representative>
    {
        Task<IEnumerable<Representative>> SearchAsync(int clientId, string search, int? maxResults);
    }

    public class RepresentativeRepository : Repository<Representative>, IRepresentativeRepository
    {
        public RepresentativeRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// clientId is required here. A NULL search matches any non-null Name, and a NULL
        /// maxResults becomes LIMIT -1, which SQLite treats as no limit.
        /// </summary>
        public Task<IEnumerable<Representative>> SearchAsync(int clientId, string search, int? maxResults) => GetWhereAsync("ClientId = @clientId " +
            "AND Name LIKE '%' || IFNULL(@search, '') || '%' ORDER BY Name LIMIT IFNULL(@maxResults, -1)", new { clientId, search, maxResults });
    }
}
