/*
 * Forwards every space operation unchanged to SpaceService. This covers searches and statistics by
 * criteria, listings by asset, asset object and floor, single-space reads, create, update, delete,
 * basic-data edits, availability checks and archiving. Each result therefore comes from the inner
 * service on every call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Space
{
    public class CachedSpaceService : ISpaceService
    {
        private readonly SpaceService _spaceService;
        private readonly IAppCacheProvider _cache;

        public CachedSpaceService(SpaceService spaceService, IAppCacheProvider cache)
        {
            _spaceService = spaceService;
            _cache = cache;
        }

        public Task<SpaceSearchResponse> FindByCriteriaAsync(SpaceSearchCriteriaRequest request) => _spaceService.FindByCriteriaAsync(request);

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetAsync(int assetId) => _spaceService.GetSpacesForAssetAsync(assetId);

        /// <summary>
        /// Listings narrow step by step from asset to asset object to floor, and each step passes
        /// all the enclosing ids to the inner service.
        /// </summary>
        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetObjectAsync(int assetId, int assetObjectId) => _spaceService.GetSpacesForAssetObjectAsync(assetId, assetObjectId);

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForFloorAsync(int assetId, int assetObjectId, int floorId) => _spaceService.GetSpacesForFloorAsync(assetId, assetObjectId, floorId);

        /// <summary>
        /// Single-space reads and deletes take the space id before the asset id, while archive and
        /// unarchive take the asset id first.
        /// </summary>
        public Task<SpaceDTO> GetByIdAsync(int id, int assetId) => _spaceService.GetByIdAsync(id, assetId);

        public Task<FullSpaceDTO> GetFullByIdAsync(int id, int assetId) => _spaceService.GetFullByIdAsync(id, assetId);

        /// <summary>
        /// Create and update receive the asset, asset object and floor ids as separate arguments
        /// alongside the request body.
        /// </summary>
        public Task<SpaceBaseDTO> CreateAsync(int assetId, int assetObjectId, int floorId, CreateSpaceRequest request) => _spaceService.CreateAsync(assetId, assetObjectId, floorId, request);

        public Task<SpaceBaseDTO> UpdateAsync(int id, int assetId, int assetObjectId, int floorId, UpdateSpaceRequest request) => _spaceService.UpdateAsync(id, assetId, assetObjectId, floorId, request);

        public Task DeleteAsync(int id, int assetId) => _spaceService.DeleteAsync(id, assetId);

        /// <summary>
        /// A basic-data update takes only the request, with no separate id arguments.
        /// </summary>
        public Task<SpaceBaseDTO> UpdateBasicDataAsync(UpdateSpaceBasicDataRequest request) => _spaceService.UpdateBasicDataAsync(request);

        /// <summary>
        /// Both statistics calls take the same criteria type as FindByCriteriaAsync, so one filter
        /// object can drive both search and statistics.
        /// </summary>
        public Task<SpaceStatsDTO> GetStatsByCriteriaAsync(SpaceSearchCriteriaRequest request) => _spaceService.GetStatsByCriteriaAsync(request);

        public Task<SpaceStatisticDTO> GetSpaceStatsAsync(SpaceSearchCriteriaRequest request) => _spaceService.GetSpaceStatsAsync(request);

        public Task<IEnumerable<SpaceDTO>> GetAvailableSpaces(int assetId, int assetObjectId, int[] spaceTypes) => _spaceService.GetAvailableSpaces(assetId, assetObjectId, spaceTypes);

        public Task<SpaceBaseDTO> Archive(int assetId, int id) => _spaceService.Archive(assetId, id);

        public Task<SpaceBaseDTO> UnArchive(int assetId, int id) => _spaceService.UnArchive(assetId, id);

        /// <summary>
        /// The archiving requirements check is its own call, separate from Archive, and both are
        /// forwarded to the inner service.
        /// </summary>
        public Task<SpaceRequirentsValidationResponse> CheckRequirementsForArchiving(int assetId, int id) => _spaceService.CheckRequirementsForArchiving(assetId, id);
    }
}
