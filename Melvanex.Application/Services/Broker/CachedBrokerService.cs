/*
 * Wraps BrokerService so that broker reads go through the app cache provider while writes pass
 * straight through. GetAllAsync is keyed "brokers" and GetAsync "broker:{id}" (id 3 gives
 * "broker:3"), both in the "Broker" region, which CacheService clears when an EntityChangedEvent
 * names that region. Create, update and image calls reach BrokerService unchanged and do not touch
 * the cache here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.BrokerAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Broker
{
    public class CachedBrokerService : IBrokerService
    {
        private readonly BrokerService _brokerService;
        private readonly IAppCacheProvider _cache;

        public CachedBrokerService(BrokerService brokerService, IAppCacheProvider cache)
        {
            _brokerService = brokerService;
            _cache = cache;
        }

        public Task<IEnumerable<BrokerDTO>> GetAllAsync() => _cache.GetOrAddAsync("brokers", "Broker", _brokerService.GetAllAsync);

        public Task<BrokerDTO> GetAsync(int id) => _cache.GetOrAddAsync($"broker:{id}", "Broker", () => _brokerService.GetAsync(id));

        public Task<BrokerDTO> CreateAsync(CreateBrokerRequest request) => _brokerService.CreateAsync(request);

        public Task<BrokerDTO> UpdateAsync(UpdateBrokerRequest request) => _brokerService.UpdateAsync(request);

        public Task SetImage(int brokerId, ImageFile image) => _brokerService.SetImage(brokerId, image);

        public Task ResetImage(int brokerId) => _brokerService.ResetImage(brokerId);
    }
}
