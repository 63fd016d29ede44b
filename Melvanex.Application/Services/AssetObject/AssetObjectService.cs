using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.AssetObject
{
    public class AssetObjectService : IAssetObjectService
    {
        public Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsForAssetAsync(int assetId, bool includeHiddenObjects) => throw new NotImplementedException();

        public Task<AssetObjectDTO> GetAssetObjectByIdAsync(int id, int assetId) => throw new NotImplementedException();

        public Task<FullAssetObjectDTO> GetFullAssetObjectByIdAsync(int id, int assetId) => throw new NotImplementedException();

        public Task<AssetObjectDTO> CreateAssetObjectAsync(int assetId, CreateAssetObjectRequest request) => throw new NotImplementedException();

        public Task<AssetObjectDTO> UpdateAssetObjectAsync(int id, int assetId, UpdateAssetObjectRequest request) => throw new NotImplementedException();

        public Task DeleteAssetObject(int id, int assetId) => throw new NotImplementedException();

        public Task<IEnumerable<AssetObjectDealDTO>> GetAssetObjectByMarketsIdAsync(int[] marketIds, int[] unitTypeIds, decimal? areaFrom, decimal? areaTo, SpaceSearchAvailabilities availability) => throw new NotImplementedException();

        public Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsAsync(bool onlyAvailable) => throw new NotImplementedException();
    }
}
