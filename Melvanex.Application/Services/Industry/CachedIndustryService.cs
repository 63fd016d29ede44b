/*
 * Serves the localized industry list through the app cache, with one entry per locale. The key is
 * "industries:" plus the inner service's LocaleId, so each locale caches its own list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.IndustryAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Industry
{
    public class CachedIndustryService : IIndustryService
    {
        private readonly IndustryService _industryService;
        private readonly IAppCacheProvider _cache;

        public CachedIndustryService(IndustryService industryService, IAppCacheProvider cache)
        {
            _industryService = industryService;
            _cache = cache;
        }

        /// <summary>
        /// Passes the inner method as a delegate, so the cache provider decides whether the lookup
        /// runs.
        /// </summary>
        public Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations() =>
            _cache.GetOrAddAsync($"industries:{_industryService.LocaleId}", "Industry", _industryService.GetIndustryLocalizations);
    }
}
