/*
 * Contract for an asset's objects, implemented by AssetObjectService and by
 * CachedAssetObjectService. Methods taking both id and assetId address an object under its asset,
 * so an object of another asset counts as not found.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.AssetObject
{
    public interface IAssetObjectService
    {
        Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsForAssetAsync(int assetId, bool includeHiddenObjects);
        Task<AssetObjectDTO> GetAssetObjectByIdAsync(int id, int assetId);
        Task<FullAssetObjectDTO> GetFullAssetObjectByIdAsync(int id, int assetId);
        Task<AssetObjectDTO> CreateAssetObjectAsync(int assetId, CreateAssetObjectRequest request);
        Task<AssetObjectDTO> UpdateAssetObjectAsync(int id, int assetId, UpdateAssetObjectRequest request);
        Task DeleteAssetObject(int id, int assetId);
        /// <summary>
        /// Area bounds are nullable and go to the space search as given.
        /// </summary>
        Task<IEnumerable<AssetObjectDealDTO>> GetAssetObjectByMarketsIdAsync(int[] marketIds, int[] unitTypeIds, decimal? areaFrom, decimal? areaTo, SpaceSearchAvailabilities availability);
        Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsAsync(bool onlyAvailable);
    }
}
