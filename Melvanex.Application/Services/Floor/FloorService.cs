using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.FloorAgg;

namespace Melvanex.Application.Services.Floor
{
    public class FloorService : IFloorService
    {
        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetAsync(int assetId) => throw new NotImplementedException();

        public Task<IEnumerable<FloorDTO>> GetObjectsForAssetObjectAsync(int assetId, int assetObjectId) => throw new NotImplementedException();

        public Task<FloorDTO> GetByIdAsync(int id, int assetId, int assetObjectId) => throw new NotImplementedException();

        public Task<FullFloorDTO> GetFullObjectByIdAsync(int id, int assetId, int assetObjectId) => throw new NotImplementedException();

        public Task<IEnumerable<FloorDTO>> CreateRangeAsync(int assetId, int assetObjectId, int count, bool autonumerate) => throw new NotImplementedException();

        public Task<FloorDTO> UpdateAsync(int id, int assetId, int assetObjectId, UpdateFloorRequest request) => throw new NotImplementedException();

        public Task DeleteAsync(int id, int assetId, int assetObjectId) => throw new NotImplementedException();
    }
}
