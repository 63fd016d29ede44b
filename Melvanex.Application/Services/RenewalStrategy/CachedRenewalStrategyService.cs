/*
 * Caches the localized renewal strategy list per locale and delegates to RenewalStrategyService on
 * a miss.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public class CachedRenewalStrategyService : IRenewalStrategyService
    {
        private readonly RenewalStrategyService _renewalStrategyService;
        private readonly IAppCacheProvider _cache;

        public CachedRenewalStrategyService(RenewalStrategyService renewalStrategyService, IAppCacheProvider cache)
        {
            _renewalStrategyService = renewalStrategyService;
            _cache = cache;
        }

        /// <summary>
        /// The key carries the current user's locale, e.g. locale 2 uses "renewalstrategies:2", so
        /// users with different locales never share a cached list.
        /// </summary>
        public Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies() =>
            _cache.GetOrAddAsync($"renewalstrategies:{_renewalStrategyService.LocaleId}", "RenewalStrategy", _renewalStrategyService.GetLocalizedRenewalStrategies);
    }
}
