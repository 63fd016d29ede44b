/*
 * Contract for listing, reading, creating, updating and deleting the floors of an asset or asset
 * object. Single-floor calls carry the asset and object ids along with the floor id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.FloorAgg;

namespace Melvanex.Application.Services.Floor
{
    public interface IFloorService
    {
        Task<IEnumerable<FloorDTO>> GetObjectsForAssetAsync(int assetId);
        Task<IEnumerable<FloorDTO>> GetObjectsForAssetObjectAsync(int assetId, int assetObjectId);
        Task<FloorDTO> GetByIdAsync(int id, int assetId, int assetObjectId);
        Task<FullFloorDTO> GetFullObjectByIdAsync(int id, int assetId, int assetObjectId);
        /// <summary>
        /// Creates count floors in one call; autonumerate chooses whether they continue the
        /// existing numbering.
        /// </summary>
        Task<IEnumerable<FloorDTO>> CreateRangeAsync(int assetId, int assetObjectId, int count, bool autonumerate);
        Task<FloorDTO> UpdateAsync(int id, int assetId, int assetObjectId, UpdateFloorRequest request);
        Task DeleteAsync(int id, int assetId, int assetObjectId);
    }
}
