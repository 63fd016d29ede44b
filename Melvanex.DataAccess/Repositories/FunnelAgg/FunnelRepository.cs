using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.FunnelAgg
{
    public interface IFunnelRepository
    {
    }

    public class FunnelRepository : Repository<Deal>, IFunnelRepository
    {
        public FunnelRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
