/*
 * Serves the localized dead-stage outcome list through the app cache, with one entry per locale.
 * The key is "dealoutcomes:" plus the inner service's LocaleId, so locale 2 uses "dealoutcomes:2",
 * and users in different locales never share a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.DealDeadOutcome
{
    public class CachedDealDeadOutcomeService : IDealDeadOutcomeService
    {
        private readonly DealDeadOutcomeService _dealDeadOutcomeService;
        private readonly IAppCacheProvider _cache;

        public CachedDealDeadOutcomeService(DealDeadOutcomeService dealDeadOutcomeService, IAppCacheProvider cache)
        {
            _dealDeadOutcomeService = dealDeadOutcomeService;
            _cache = cache;
        }

        /// <summary>
        /// The inner method is passed as a delegate rather than called, so the cache provider
        /// decides when the repository lookup actually runs.
        /// </summary>
        public Task<IEnumerable<DealDeadStageOutcomeDTO>> GetLocalizedDealDeadStageOutcomes() =>
            _cache.GetOrAddAsync($"dealoutcomes:{_dealDeadOutcomeService.LocaleId}", "DealDeadOutcome", _dealDeadOutcomeService.GetLocalizedDealDeadStageOutcomes);
    }
}
