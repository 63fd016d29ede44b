using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.IndustryAgg;

namespace Melvanex.DataAccess.Repositories.IndustryAgg
{
    public interface IIndustryLocaleRepository : IRepository<IndustryLocale>
    {
        Task<IEnumerable<IndustryLocale>> GetByLocaleAsync(int localeId);
    }

    public class IndustryLocaleRepository : Repository<IndustryLocale>, IIndustryLocaleRepository
    {
        public IndustryLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<IndustryLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }
}
