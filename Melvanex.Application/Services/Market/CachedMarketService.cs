/*
 * Decorates MarketService so that reads of the full list and of single markets go through the app
 * cache. Create, update, delete and search pass straight to the inner service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Market
{
    public class CachedMarketService : IMarketService
    {
        private readonly MarketService _marketService;
        private readonly IAppCacheProvider _cache;

        public CachedMarketService(MarketService marketService, IAppCacheProvider cache)
        {
            _marketService = marketService;
            _cache = cache;
        }

        public Task<MarketDTO> CreateAsync(MarketRequest request) => _marketService.CreateAsync(request);

        public Task<MarketDTO> UpdateAsync(MarketRequest request) => _marketService.UpdateAsync(request);

        public Task DeleteAsync(int id) => _marketService.DeleteAsync(id);

        public Task<IEnumerable<MarketDTO>> GetAllAsync() => _cache.GetOrAddAsync("markets", "Market", _marketService.GetAllAsync);

        /// <summary>
        /// Each id gets its own key, e.g. id 12 is cached under "market:12", in the same "Market"
        /// group as the full list.
        /// </summary>
        public Task<MarketDTO> GetAsync(int id) => _cache.GetOrAddAsync($"market:{id}", "Market", () => _marketService.GetAsync(id));

        /// <summary>
        /// Search goes to the inner service, which loads the list from the repository rather than
        /// from this cache.
        /// </summary>
        public Task<IEnumerable<MarketDTO>> Search(string name, int? maxResults) => _marketService.Search(name, maxResults);
    }
}
