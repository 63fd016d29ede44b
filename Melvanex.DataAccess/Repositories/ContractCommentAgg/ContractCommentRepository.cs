/*
 * Gives contract comments the base CRUD from Repository over the named connection string; it adds
 * no queries of its own.
 */
using Melvanex.Domain.Aggregates.ContractCommentAgg;

namespace Melvanex.DataAccess.Repositories.ContractCommentAgg
{
    public interface IContractCommentRepository : IRepository<ContractComment>
    {
    }

    public class ContractCommentRepository : Repository<ContractComment>, IContractCommentRepository
    {
        public ContractCommentRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
