/*
 * Stores clients with the base CRUD and adds a name search that can be limited to one broker and
 * to a maximum result count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Domain.Aggregates.ClientAgg;

namespace Melvanex.DataAccess.Repositories.ClientAgg
{
    public interface IClientRepository : IRepository<Client>
    {
        Task<IEnumerable<Client>> FindAsync(int? brokerId, string name, int? maxResults);
    }

    public class ClientRepository : Repository<Client>, IClientRepository
    {
        public ClientRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<Client>> FindAsync(int? brokerId, string name, int? maxResults) => GetWhereAsync("IFNULL(@brokerId, BrokerId) IS BrokerId " +
            "AND Name LIKE '%' || IFNULL(@name, '') || '%' ORDER BY Name LIMIT IFNULL(@maxResults, -1)", new { brokerId, name, maxResults });
    }
}
