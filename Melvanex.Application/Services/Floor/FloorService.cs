/*
 * Manages the floors of an asset object on top of AssetTreeService. Reads first await a lookup of
 * the owning asset or object and then list floors by a filter. Lookups by id go through
 * FindFloorAsync with the asset and object ids. Writes pass the repository task and the entity to
 * ChangedAsync, which yields the returned FloorDTO. GetFullObjectByIdAsync instead loads the
 * asset's full object tree and picks the floor from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.FloorAgg;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.FloorAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.FloorAgg.Floor;

namespace Melvanex.Application.Services.Floor
{
    public class FloorService : AssetTreeService, IFloorService
    {
        private readonly IFloorsRepository _floorsRepository;

        public FloorService(IFloorsRepository floorsRepository, IAssetRepository assetRepository, IFullSpaceRepository fullSpaceRepository,
            ITypeAdapter typeAdapter, IEventBus eventBus) : base(assetRepository, fullSpaceRepository, typeAdapter, eventBus)
        {
            _floorsRepository = floorsRepository;
        }

        /// <summary>
        /// Lists by AssetId, so floors of every object under the asset are included.
        /// </summary>
        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetAsync(int assetId) => ListAsync<Entity, FloorDTO>(FindAssetAsync(assetId), new { AssetId = assetId });

        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetObjectAsync(int assetId, int assetObjectId) =>
            ListAsync<Entity, FloorDTO>(FindObjectAsync(assetObjectId, assetId), new { AssetObjectId = assetObjectId });

        public async Task<FloorDTO> GetByIdAsync(int id, int assetId, int assetObjectId) => Map<FloorDTO>(await FindFloorAsync(id, assetId, assetObjectId));

        public async Task<FullFloorDTO> GetFullObjectByIdAsync(int id, int assetId, int assetObjectId)
        {
            // The lookup's result is discarded; only its completion is awaited before the full
            // tree is loaded.
            await FindFloorAsync(id, assetId, assetObjectId);
            // Searches the floors of all objects of the asset, not only assetObjectId; First
            // throws InvalidOperationException when no floor has the id.
            return (await GetFullObjectsAsync(assetId)).SelectMany(o => o.Floors).First(f => f.Id == id);
        }

        public async Task<IEnumerable<FloorDTO>> CreateRangeAsync(int assetId, int assetObjectId, int count, bool autonumerate)
        {
            // DefaultIfEmpty keeps Max from throwing on an empty sequence, so an object with no
            // floors gives the default value; with existing numbers 1, 2 and 3, top is 3.
            var top = (await GetObjectsForAssetObjectAsync(assetId, assetObjectId)).Select(f => f.Number).DefaultIfEmpty().Max();
            var floors = new List<FloorDTO>();
            // Runs count times, so a count of 0 or less inserts nothing and returns an empty list.
            for (var i = 1; i <= count; i++)
            {
                // Autonumbering continues from top; with top 3 and count 2 the new floors get
                // numbers 4 and 5, otherwise both get 0.
                var floor = new Entity { AssetId = assetId, AssetObjectId = assetObjectId, Number = autonumerate ? top + i : 0 };
                // Each insert is awaited before the next starts, so a failure partway leaves the
                // floors already inserted in place.
                floors.Add(await ChangedAsync<FloorDTO>(_floorsRepository.InsertAsync(floor), floor));
            }
            return floors;
        }

        public async Task<FloorDTO> UpdateAsync(int id, int assetId, int assetObjectId, UpdateFloorRequest request)
        {
            var floor = await FindFloorAsync(id, assetId, assetObjectId);
            // Number and Name are copied from the request as they are, so a null Name overwrites
            // the stored one.
            floor.Number = request.Number;
            floor.Name = request.Name;
            return await ChangedAsync<FloorDTO>(_floorsRepository.UpdateAsync(floor), floor);
        }

        public async Task DeleteAsync(int id, int assetId, int assetObjectId)
        {
            var floor = await FindFloorAsync(id, assetId, assetObjectId);
            // Goes through ChangedAsync like the other writes; its DTO result is not used.
            await ChangedAsync<FloorDTO>(_floorsRepository.DeleteAsync(floor), floor);
        }
    }
}
