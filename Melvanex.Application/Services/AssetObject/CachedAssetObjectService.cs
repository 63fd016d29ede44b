/*
 * Stands in for AssetObjectService behind IAssetObjectService: every member passes its arguments
 * unchanged to the wrapped service and returns its task, so not-found errors, filters and change
 * events are those of AssetObjectService. It takes the concrete AssetObjectService, so it wraps
 * the uncached service rather than another implementation of the interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.AssetObject
{
    public class CachedAssetObjectService : IAssetObjectService
    {
        private readonly AssetObjectService _assetObjectService;
        private readonly IAppCacheProvider _cache;

        public CachedAssetObjectService(AssetObjectService assetObjectService, IAppCacheProvider cache)
        {
            _assetObjectService = assetObjectService;
            _cache = cache;
        }

        /// <summary>
        /// includeHiddenObjects is forwarded as is; hidden objects are filtered by the wrapped
        /// service.
        /// </summary>
        public Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsForAssetAsync(int assetId, bool includeHiddenObjects) => _assetObjectService.GetAssetObjectsForAssetAsync(assetId, includeHiddenObjects);

        public Task<AssetObjectDTO> GetAssetObjectByIdAsync(int id, int assetId) => _assetObjectService.GetAssetObjectByIdAsync(id, assetId);

        public Task<FullAssetObjectDTO> GetFullAssetObjectByIdAsync(int id, int assetId) => _assetObjectService.GetFullAssetObjectByIdAsync(id, assetId);

        public Task<AssetObjectDTO> CreateAssetObjectAsync(int assetId, CreateAssetObjectRequest request) => _assetObjectService.CreateAssetObjectAsync(assetId, request);

        public Task<AssetObjectDTO> UpdateAssetObjectAsync(int id, int assetId, UpdateAssetObjectRequest request) => _assetObjectService.UpdateAssetObjectAsync(id, assetId, request);

        public Task DeleteAssetObject(int id, int assetId) => _assetObjectService.DeleteAssetObject(id, assetId);

        /// <summary>
        /// Only the availability filter is forwarded; the wrapped service adds the active-status
        /// filter itself.
        /// </summary>
        public Task<IEnumerable<AssetObjectDealDTO>> GetAssetObjectByMarketsIdAsync(int[] marketIds, int[] unitTypeIds, decimal? areaFrom, decimal? areaTo, SpaceSearchAvailabilities availability) => _assetObjectService.GetAssetObjectByMarketsIdAsync(marketIds, unitTypeIds, areaFrom, areaTo, availability);

        public Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsAsync(bool onlyAvailable) => _assetObjectService.GetAssetObjectsAsync(onlyAvailable);
    }
}
