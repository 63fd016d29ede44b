/*
 * Serves the localized deal type list through the app cache, with one entry per locale. The key is
 * "dealtypes:" plus the inner service's LocaleId, so each locale caches its own list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.DealType
{
    public class CachedDealTypeService : IDealTypeService
    {
        private readonly DealTypeService _dealTypeService;
        private readonly IAppCacheProvider _cache;

        public CachedDealTypeService(DealTypeService dealTypeService, IAppCacheProvider cache)
        {
            _dealTypeService = dealTypeService;
            _cache = cache;
        }

        /// <summary>
        /// Passes the inner method as a delegate, so the cache provider decides whether the lookup
        /// runs.
        /// </summary>
        public Task<IEnumerable<DealTypeDTO>> GetLocalizedDealTypes() =>
            _cache.GetOrAddAsync($"dealtypes:{_dealTypeService.LocaleId}", "DealType", _dealTypeService.GetLocalizedDealTypes);
    }
}
