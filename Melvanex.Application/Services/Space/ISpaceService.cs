/*
 * Contract for spaces in the asset tree: search pages with stats, lists per asset, asset object
 * and floor, single reads, create, update, delete, archiving, and the check run before archiving.
 * Most methods take the asset id together with the space or parent ids, and SpaceService uses that
 * pair to locate the stored row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.Space
{
    public interface ISpaceService
    {
        Task<SpaceSearchResponse> FindByCriteriaAsync(SpaceSearchCriteriaRequest request);
        Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetAsync(int assetId);
        Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetObjectAsync(int assetId, int assetObjectId);
        Task<IEnumerable<SpaceBaseDTO>> GetSpacesForFloorAsync(int assetId, int assetObjectId, int floorId);
        Task<SpaceDTO> GetByIdAsync(int id, int assetId);
        Task<FullSpaceDTO> GetFullByIdAsync(int id, int assetId);
        Task<SpaceBaseDTO> CreateAsync(int assetId, int assetObjectId, int floorId, CreateSpaceRequest request);
        Task<SpaceBaseDTO> UpdateAsync(int id, int assetId, int assetObjectId, int floorId, UpdateSpaceRequest request);
        Task DeleteAsync(int id, int assetId);
        Task<SpaceBaseDTO> UpdateBasicDataAsync(UpdateSpaceBasicDataRequest request);
        Task<SpaceStatsDTO> GetStatsByCriteriaAsync(SpaceSearchCriteriaRequest request);
        Task<SpaceStatisticDTO> GetSpaceStatsAsync(SpaceSearchCriteriaRequest request);
        Task<IEnumerable<SpaceDTO>> GetAvailableSpaces(int assetId, int assetObjectId, int[] spaceTypes);
        /// <summary>
        /// Archive and UnArchive take the asset id first and the space id second, the reverse order
        /// of GetByIdAsync and DeleteAsync.
        /// </summary>
        Task<SpaceBaseDTO> Archive(int assetId, int id);
        Task<SpaceBaseDTO> UnArchive(int assetId, int id);
        Task<SpaceRequirentsValidationResponse> CheckRequirementsForArchiving(int assetId, int id);
    }
}
