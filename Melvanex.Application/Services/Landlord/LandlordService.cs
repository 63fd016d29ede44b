/*
 * Maps a create request to a landlord entity, inserts it through the repository, announces the
 * change on the event bus and returns the saved entity as a short DTO. Listing loads every
 * landlord from the repository and applies the broker filter in memory before mapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LandlordAgg;
using Melvanex.Application.Events;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.LandlordAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.LandlordAgg.Landlord;

namespace Melvanex.Application.Services.Landlord
{
    public class LandlordService : ILandlordService
    {
        private readonly ILandlordRepository _landlordRepository;
        private readonly ITypeAdapter _typeAdapter;
        private readonly IEventBus _eventBus;

        public LandlordService(ILandlordRepository landlordRepository, ITypeAdapter typeAdapter, IEventBus eventBus)
        {
            _landlordRepository = landlordRepository;
            _typeAdapter = typeAdapter;
            _eventBus = eventBus;
        }

        public async Task<LandlordShortDTO> CreateAsync(CreateLandlordRequest request)
        {
            var landlord = _typeAdapter.Create<CreateLandlordRequest, Entity>(request);
            await _landlordRepository.InsertAsync(landlord);
            // The event is published only after the insert completes, so a failed insert raises no
            // "Landlord" change event.
            _eventBus.Publish(new EntityChangedEvent("Landlord"));
            return _typeAdapter.Create<Entity, LandlordShortDTO>(landlord);
        }

        /// <summary>
        /// A null brokerId keeps every landlord; otherwise only landlords whose BrokerId equals it
        /// are kept, e.g. brokerId 7 keeps landlords with BrokerId 7.
        /// </summary>
        public async Task<IEnumerable<LandlordShortDTO>> GetAllAsync(int? brokerId) =>
            (await _landlordRepository.GetAllAsync()).Where(l => brokerId == null || l.BrokerId == brokerId).Select(_typeAdapter.Create<Entity, LandlordShortDTO>).ToList();
    }
}
