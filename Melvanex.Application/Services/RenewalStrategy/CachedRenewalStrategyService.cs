using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public class CachedRenewalStrategyService : IRenewalStrategyService
    {
        private readonly RenewalStrategyService _renewalStrategyService;
        private readonly IAppCacheProvider _cache;
        private readonly IUserContext<int> _userContext;

        public CachedRenewalStrategyService(RenewalStrategyService renewalStrategyService, IAppCacheProvider cache, IUserContext<int> userContext)
        {
            _renewalStrategyService = renewalStrategyService;
            _cache = cache;
            _userContext = userContext;
        }

        public Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies() => _cache.GetOrAddAsync(
            $"renewalstrategies:{_userContext.User.LocaleId}", "RenewalStrategy", _renewalStrategyService.GetLocalizedRenewalStrategies);
    }
}
