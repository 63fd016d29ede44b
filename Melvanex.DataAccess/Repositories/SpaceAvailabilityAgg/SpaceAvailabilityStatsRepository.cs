using Melvanex.Domain.Aggregates.SpaceAgg;

namespace Melvanex.DataAccess.Repositories.SpaceAvailabilityAgg
{
    public interface ISpaceAvailabilityStatsRepository
    {
    }

    public class SpaceAvailabilityStatsRepository : Repository<Space>, ISpaceAvailabilityStatsRepository
    {
        public SpaceAvailabilityStatsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
