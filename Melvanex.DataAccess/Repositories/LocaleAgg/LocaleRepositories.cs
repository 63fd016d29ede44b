/*
 * Gives locales and localized-locale rows the base CRUD from Repository. LocalizedLocaleRepository
 * derives from Repository rather than LocalizedRepository, so it has no GetByLocaleAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.LocaleAgg;

namespace Melvanex.DataAccess.Repositories.LocaleAgg
{
    public interface ILocaleRepository : IRepository<Locale>
    {
    }

    public class LocaleRepository : Repository<Locale>, ILocaleRepository
    {
        public LocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface ILocalizedLocaleRepository : IRepository<LocalizedLocale>
    {
    }

    public class LocalizedLocaleRepository : Repository<LocalizedLocale>, ILocalizedLocaleRepository
    {
        public LocalizedLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
