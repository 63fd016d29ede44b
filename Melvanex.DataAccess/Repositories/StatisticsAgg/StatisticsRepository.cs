/*
 * Reuses the contract repository as it is: the interface and the class extend their contract
 * counterparts and add nothing.
 */
using Melvanex.DataAccess.Repositories.ContractAgg;

namespace Melvanex.DataAccess.Repositories.StatisticsAgg
{
    public interface IStatisticsRepository : IContractRepository
    {
    }

    public class StatisticsRepository : ContractRepository, IStatisticsRepository
    {
        public StatisticsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
