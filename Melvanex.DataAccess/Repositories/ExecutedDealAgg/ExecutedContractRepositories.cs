/*
 * Wraps master contracts and contracts in repositories whose interfaces declare no members; the
 * base CRUD from Repository is reachable through the concrete classes.
 */
using Melvanex.Domain.Aggregates.ContractAgg;
using Melvanex.Domain.Aggregates.MasterContractAgg;

namespace Melvanex.DataAccess.Repositories.ExecutedDealAgg
{
    public interface IExecutedMasterContractRepository
    {
    }

    public class ExecutedMasterContractRepository : Repository<MasterContract>, IExecutedMasterContractRepository
    {
        public ExecutedMasterContractRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IExecutedContractRepository
    {
    }

    public class ExecutedContractRepository : Repository<Contract>, IExecutedContractRepository
    {
        public ExecutedContractRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
