/*
 * Supplies the names per locale of four deal lookups: types, stages, dead-stage reasons and
 * dead-stage outcomes. Each class only forwards its connection string name. GetByLocaleAsync comes
 * from LocalizedRepository, which derives the key column from the entity name, so DealStageLocale
 * rows are read as DealStageId AS Id plus Name for one LocaleId.
 */
using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.DealAgg
{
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

    /// <summary>
    /// For this entity the derived key column is DealDeadStageReasonId, so the table needs a column
    /// with exactly that name.
    /// </summary>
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
