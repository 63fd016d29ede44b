using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.DealAgg
{
    /// <summary>
    /// The Id and Name of a lookup's rows in one locale.
    /// </summary>
    public interface ILocalizedRepository
    {
        Task<IEnumerable<T>> GetByLocaleAsync<T>(int localeId);
    }

    public abstract class LocalizedRepository<TEntity> : Repository<TEntity> where TEntity : class
    {
        protected LocalizedRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<T>> GetByLocaleAsync<T>(int localeId) => QueryAsync<T>(
            $"SELECT {typeof(TEntity).Name.Replace("Locale", "Id")} AS Id, Name FROM {typeof(TEntity).Name} WHERE LocaleId = @localeId", new { localeId });
    }

    public interface IDealTypeLocaleRepository : IRepository<DealTypeLocale>, ILocalizedRepository
    {
    }

    public class DealTypeLocaleRepository : LocalizedRepository<DealTypeLocale>, IDealTypeLocaleRepository
    {
        public DealTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealStageLocaleRepository : IRepository<DealStageLocale>, ILocalizedRepository
    {
    }

    public class DealStageLocaleRepository : LocalizedRepository<DealStageLocale>, IDealStageLocaleRepository
    {
        public DealStageLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealDeadStageReasonLocaleRepository : IRepository<DealDeadStageReasonLocale>, ILocalizedRepository
    {
    }

    public class DealDeadStageReasonLocaleRepository : LocalizedRepository<DealDeadStageReasonLocale>, IDealDeadStageReasonLocaleRepository
    {
        public DealDeadStageReasonLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealDeadStageOutcomeLocaleRepository : IRepository<DealDeadStageOutcomeLocale>, ILocalizedRepository
    {
    }

    public class DealDeadStageOutcomeLocaleRepository : LocalizedRepository<DealDeadStageOutcomeLocale>, IDealDeadStageOutcomeLocaleRepository
    {
        public DealDeadStageOutcomeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
