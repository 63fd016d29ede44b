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

    public interface IAttachmentTypeLocaleRepository : IRepository<AttachmentTypeLocale>
    {
        Task<IEnumerable<AttachmentTypeLocale>> GetByLocaleAsync(int localeId);
    }

    public class AttachmentTypeLocaleRepository : Repository<AttachmentTypeLocale>, IAttachmentTypeLocaleRepository
    {
        public AttachmentTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<AttachmentTypeLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }
}
