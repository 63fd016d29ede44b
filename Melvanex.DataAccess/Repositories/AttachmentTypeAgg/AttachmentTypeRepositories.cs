/*
 * Provides data access for attachment types and their names per locale. Each repository only
 * passes its connection string name to its base class. That base supplies the CRUD, and for the
 * locale repository it also supplies GetByLocaleAsync, which here reads AttachmentTypeId AS Id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.AttachmentTypeAgg;

namespace Melvanex.DataAccess.Repositories.AttachmentTypeAgg
{
    public interface IAttachmentTypeRepository : IRepository<AttachmentType>
    {
    }

    public class AttachmentTypeRepository : Repository<AttachmentType>, IAttachmentTypeRepository
    {
        public AttachmentTypeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IAttachmentTypeLocaleRepository : IRepository<AttachmentTypeLocale>, ILocalizedRepository
    {
    }

    public class AttachmentTypeLocaleRepository : LocalizedRepository<AttachmentTypeLocale>, IAttachmentTypeLocaleRepository
    {
        public AttachmentTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
