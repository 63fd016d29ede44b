/*
 * Implements IFloorService by passing every call straight to FloorService with the same arguments.
 * Nothing is kept between calls, so reads made after CreateRangeAsync, UpdateAsync or DeleteAsync
 * go back to FloorService and see the change.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.FloorAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Floor
{
    public class CachedFloorService : IFloorService
    {
        private readonly FloorService _floorService;
        private readonly IAppCacheProvider _cache;

        /// <summary>
        /// Takes the concrete FloorService so the wrapped instance is the repository-backed
        /// implementation.
        /// </summary>
        public CachedFloorService(FloorService floorService, IAppCacheProvider cache)
        {
            _floorService = floorService;
            _cache = cache;
        }

        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetAsync(int assetId) => _floorService.GetObjectsForAssetAsync(assetId);

        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetObjectAsync(int assetId, int assetObjectId) => _floorService.GetObjectsForAssetObjectAsync(assetId, assetObjectId);

        public Task<FloorDTO> GetByIdAsync(int id, int assetId, int assetObjectId) => _floorService.GetByIdAsync(id, assetId, assetObjectId);

        public Task<FullFloorDTO> GetFullObjectByIdAsync(int id, int assetId, int assetObjectId) => _floorService.GetFullObjectByIdAsync(id, assetId, assetObjectId);

        /// <summary>
        /// With autonumerate, new floors continue after the highest existing number; without it,
        /// every new floor gets number 0.
        /// </summary>
        public Task<IEnumerable<FloorDTO>> CreateRangeAsync(int assetId, int assetObjectId, int count, bool autonumerate) => _floorService.CreateRangeAsync(assetId, assetObjectId, count, autonumerate);

        public Task<FloorDTO> UpdateAsync(int id, int assetId, int assetObjectId, UpdateFloorRequest request) => _floorService.UpdateAsync(id, assetId, assetObjectId, request);

        /// <summary>
        /// The floor is looked up by id within its asset and object before it is deleted.
        /// </summary>
        public Task DeleteAsync(int id, int assetId, int assetObjectId) => _floorService.DeleteAsync(id, assetId, assetObjectId);
    }
}
