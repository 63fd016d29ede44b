/*
 * Serves the locale list through the app cache and falls back to LocaleService on a miss.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LocaleAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Locale
{
    public class CachedLocaleService : ILocaleService
    {
        private readonly LocaleService _localeService;
        private readonly IAppCacheProvider _cache;

        public CachedLocaleService(LocaleService localeService, IAppCacheProvider cache)
        {
            _localeService = localeService;
            _cache = cache;
        }

        /// <summary>
        /// The key has no user or locale part, so every caller shares the one cached "locales"
        /// list.
        /// </summary>
        public Task<IEnumerable<LocaleDTO>> GetLocalesAsync() => _cache.GetOrAddAsync("locales", "Locale", _localeService.GetLocalesAsync);
    }
}
