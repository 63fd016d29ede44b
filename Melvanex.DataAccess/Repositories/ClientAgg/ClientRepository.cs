using Melvanex.Domain.Aggregates.ClientAgg;

namespace Melvanex.DataAccess.Repositories.ClientAgg
{
    public interface IClientRepository : IRepository<Client>
    {
    }

    public class ClientRepository : Repository<Client>, IClientRepository
    {
        public ClientRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
