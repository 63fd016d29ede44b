using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.DealAgg
{
    public interface IDealTypeLocaleRepository : IRepository<DealTypeLocale>
    {
        Task<IEnumerable<DealTypeLocale>> GetByLocaleAsync(int localeId);
    }

    public class DealTypeLocaleRepository : Repository<DealTypeLocale>, IDealTypeLocaleRepository
    {
        public DealTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<DealTypeLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }

    public interface IDealStageLocaleRepository : IRepository<DealStageLocale>
    {
        Task<IEnumerable<DealStageLocale>> GetByLocaleAsync(int localeId);
    }

    public class DealStageLocaleRepository : Repository<DealStageLocale>, IDealStageLocaleRepository
    {
        public DealStageLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<DealStageLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }

    public interface IDealDeadStageReasonLocaleRepository : IRepository<DealDeadStageReasonLocale>
    {
        Task<IEnumerable<DealDeadStageReasonLocale>> GetByLocaleAsync(int localeId);
    }

    public class DealDeadStageReasonLocaleRepository : Repository<DealDeadStageReasonLocale>, IDealDeadStageReasonLocaleRepository
    {
        public DealDeadStageReasonLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<DealDeadStageReasonLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }

    public interface IDealDeadStageOutcomeLocaleRepository : IRepository<DealDeadStageOutcomeLocale>
    {
        Task<IEnumerable<DealDeadStageOutcomeLocale>> GetByLocaleAsync(int localeId);
    }

    public class DealDeadStageOutcomeLocaleRepository : Repository<DealDeadStageOutcomeLocale>, IDealDeadStageOutcomeLocaleRepository
    {
        public DealDeadStageOutcomeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<DealDeadStageOutcomeLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }
}
