/*
 * Supplies the locale lookup shared by the locale-name repositories. The abstract class does not
 * itself implement ILocalizedRepository; concrete classes satisfy that interface through this
 * public method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvanex.DataAccess.Repositories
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

        /// <summary>
        /// Every "Locale" in the entity name is replaced, so RoleLocale reads "RoleId AS Id, Name
        /// FROM RoleLocale".
        /// </summary>
        public Task<IEnumerable<T>> GetByLocaleAsync<T>(int localeId) => QueryAsync<T>(
            $"SELECT {typeof(TEntity).Name.Replace("Locale", "Id")} AS Id, Name FROM {typeof(TEntity).Name} WHERE LocaleId = @localeId", new { localeId });
    }
}
