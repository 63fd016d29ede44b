using Melvanex.Domain.Aggregates.ClientAgg;

namespace Melvanex.DataAccess.Repositories.MarketplaceAgg
{
    public interface IMarketplaceClientRepository
    {
    }

    public class MarketplaceClientRepository : Repository<Client>, IMarketplaceClientRepository
    {
        public MarketplaceClientRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
