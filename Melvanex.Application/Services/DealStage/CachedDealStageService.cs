/*
 * Serves the localized deal stage list through the app cache, with one entry per locale. The key
 * is "dealstages:" plus the inner service's LocaleId, so each locale caches its own list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.DealStage
{
    public class CachedDealStageService : IDealStageService
    {
        private readonly DealStageService _dealStageService;
        private readonly IAppCacheProvider _cache;

        public CachedDealStageService(DealStageService dealStageService, IAppCacheProvider cache)
        {
            _dealStageService = dealStageService;
            _cache = cache;
        }

        /// <summary>
        /// Passes the inner method as a delegate, leaving it to the cache provider whether the
        /// lookup actually runs.
        /// </summary>
        public Task<IEnumerable<DealStageDTO>> GetLocalizedDealStages() =>
            _cache.GetOrAddAsync($"dealstages:{_dealStageService.LocaleId}", "DealStage", _dealStageService.GetLocalizedDealStages);
    }
}
