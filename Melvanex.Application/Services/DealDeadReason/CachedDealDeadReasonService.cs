/*
 * Serves the localized dead-stage reason list through the app cache, with one entry per locale.
 * The key is "dealreasons:" plus the inner service's LocaleId, for example "dealreasons:2", so
 * lists for different locales never mix.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.DealDeadReason
{
    public class CachedDealDeadReasonService : IDealDeadReasonService
    {
        private readonly DealDeadReasonService _dealDeadReasonService;
        private readonly IAppCacheProvider _cache;

        public CachedDealDeadReasonService(DealDeadReasonService dealDeadReasonService, IAppCacheProvider cache)
        {
            _dealDeadReasonService = dealDeadReasonService;
            _cache = cache;
        }

        /// <summary>
        /// The inner method is handed over as a delegate, so the cache provider decides whether the
        /// repository lookup runs.
        /// </summary>
        public Task<IEnumerable<DealDeadStageReasonDTO>> GetLocalizedDealDeadStageReasons() =>
            _cache.GetOrAddAsync($"dealreasons:{_dealDeadReasonService.LocaleId}", "DealDeadReason", _dealDeadReasonService.GetLocalizedDealDeadStageReasons);
    }
}
