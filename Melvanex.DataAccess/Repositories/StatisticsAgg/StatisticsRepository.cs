using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.StatisticsAgg
{
    public interface IStatisticsRepository
    {
    }

    public class StatisticsRepository : Repository<Deal>, IStatisticsRepository
    {
        public StatisticsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
