/*
 * Maps market requests to entities and runs each one through a repository call chosen by the
 * public method, publishing an EntityChangedEvent after each successful save. Update and delete
 * look the market up first, so a missing id raises NotFoundException before anything is written.
 * Reads map entities to MarketDTOs, and Search filters the full list in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.MarketAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.MarketAgg.Market;

namespace Melvanex.Application.Services.Market
{
    public class MarketService : IMarketService
    {
        private readonly IMarketRepository _marketRepository;
        private readonly ITypeAdapter _typeAdapter;
        private readonly IEventBus _eventBus;

        public MarketService(IMarketRepository marketRepository, ITypeAdapter typeAdapter, IEventBus eventBus)
        {
            _marketRepository = marketRepository;
            _typeAdapter = typeAdapter;
            _eventBus = eventBus;
        }

        public Task<MarketDTO> CreateAsync(MarketRequest request) => SaveAsync(request, _marketRepository.InsertAsync);

        public async Task<MarketDTO> UpdateAsync(MarketRequest request)
        {
            // This only checks that the market exists; the loaded entity is discarded and the
            // request itself is mapped and saved.
            await FindAsync(request.Id);
            return await SaveAsync(request, _marketRepository.UpdateAsync);
        }

        public async Task DeleteAsync(int id)
        {
            await SaveAsync(await FindAsync(id), _marketRepository.DeleteAsync);
            // On top of the "Market" event raised in SaveAsync, a deletion also announces an
            // "Asset" change.
            _eventBus.Publish(new EntityChangedEvent("Asset"));
        }

        public async Task<IEnumerable<MarketDTO>> GetAllAsync() => (await _marketRepository.GetAllAsync()).Select(ToDTO).ToList();

        public async Task<MarketDTO> GetAsync(int id) => ToDTO(await FindAsync(id));

        /// <summary>
        /// The match is a case-insensitive substring test, and a null name becomes empty and
        /// matches every market. A null maxResults means no cap, e.g. 5 keeps the first five
        /// matches in list order.
        /// </summary>
        public async Task<IEnumerable<MarketDTO>> Search(string name, int? maxResults) =>
            (await GetAllAsync()).Where(m => m.Name.IndexOf(name ?? "", StringComparison.OrdinalIgnoreCase) >= 0).Take(maxResults ?? int.MaxValue).ToList();

        private async Task<Entity> FindAsync(int id) => await _marketRepository.GetAsync(id) ?? throw new NotFoundException($"Market {id} not found");

        /// <summary>
        /// Both requests and loaded entities pass through here as object, and the adapter turns
        /// either one into an entity before the given repository call.
        /// </summary>
        private async Task<MarketDTO> SaveAsync(object market, Func<Entity, Task> save)
        {
            var entity = _typeAdapter.Create<object, Entity>(market);
            await save(entity);
            _eventBus.Publish(new EntityChangedEvent("Market"));
            return ToDTO(entity);
        }

        private MarketDTO ToDTO(Entity market) => _typeAdapter.Create<Entity, MarketDTO>(market);
    }
}
