/*
 * Base for lookups stored per locale: derived services call GetAsync to fetch rows of T for the
 * current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.DataAccess.Repositories;

namespace Melvanex.Application.Services
{
    public abstract class LocalizedLookupService<T>
    {
        private readonly ILocalizedRepository _repository;
        private readonly IUserContext<int> _userContext;

        protected LocalizedLookupService(ILocalizedRepository repository, IUserContext<int> userContext)
        {
            _repository = repository;
            _userContext = userContext;
        }

        /// <summary>
        /// Read from the user context on each access, so it follows the signed-in user; cached
        /// wrappers put it in their keys.
        /// </summary>
        public int LocaleId => _userContext.User.LocaleId;

        protected Task<IEnumerable<T>> GetAsync() => _repository.GetByLocaleAsync<T>(LocaleId);
    }
}
