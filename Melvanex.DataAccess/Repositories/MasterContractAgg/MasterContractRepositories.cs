/*
 * Gives master contracts and their attachments the base CRUD from Repository. Each class only
 * forwards the connection string name, so the table and key mapping come from the class maps of
 * the two entity types.
 */
using Melvanex.Domain.Aggregates.MasterContractAgg;

namespace Melvanex.DataAccess.Repositories.MasterContractAgg
{
    public interface IMasterContractRepository : IRepository<MasterContract>
    {
    }

    public class MasterContractRepository : Repository<MasterContract>, IMasterContractRepository
    {
        public MasterContractRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IMasterContractAttachmentRepository : IRepository<MasterContractAttachment>
    {
    }

    public class MasterContractAttachmentRepository : Repository<MasterContractAttachment>, IMasterContractAttachmentRepository
    {
        public MasterContractAttachmentRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
