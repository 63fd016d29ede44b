/*
 * Handles spaces on top of the AssetTreeService base: reads go to the full-space repository or to
 * base list helpers, and writes go to the space repository, with each write task handed to the
 * base ChangedAsync. Writes scoped to a floor first await the base floor lookup with the asset,
 * object and floor ids and discard its result, so any exception from that lookup stops the write.
 * Update, basic-data update, archive and unarchive all go through SaveAsync, which sets IsArchived
 * itself, so a request body never decides the archive state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.SpaceAgg.Space;

namespace Melvanex.Application.Services.Space
{
    public class SpaceService : AssetTreeService, ISpaceService
    {
        private readonly ISpaceRepository _spaceRepository;

        public SpaceService(ISpaceRepository spaceRepository, IAssetRepository assetRepository, IFullSpaceRepository fullSpaceRepository,
            ITypeAdapter typeAdapter, IEventBus eventBus) : base(assetRepository, fullSpaceRepository, typeAdapter, eventBus)
        {
            _spaceRepository = spaceRepository;
        }

        public Task<SpaceSearchResponse> FindByCriteriaAsync(SpaceSearchCriteriaRequest request) => GetPageAsync<SpaceSearchResponse>(request);

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetAsync(int assetId) =>
            ListAsync<Entity, SpaceBaseDTO>(FindAssetAsync(assetId), new { AssetId = assetId });

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetObjectAsync(int assetId, int assetObjectId) =>
            ListAsync<Entity, SpaceBaseDTO>(FindObjectAsync(assetObjectId, assetId), new { AssetObjectId = assetObjectId });

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForFloorAsync(int assetId, int assetObjectId, int floorId) =>
            ListAsync<Entity, SpaceBaseDTO>(FindFloorAsync(floorId, assetId, assetObjectId), new { FloorId = floorId });

        public Task<SpaceDTO> GetByIdAsync(int id, int assetId) => FindFullAsync<SpaceDTO>(id, assetId);

        public Task<FullSpaceDTO> GetFullByIdAsync(int id, int assetId) => FindFullAsync<FullSpaceDTO>(id, assetId);

        public async Task<SpaceBaseDTO> CreateAsync(int assetId, int assetObjectId, int floorId, CreateSpaceRequest request)
        {
            // Awaited only for the exception it may raise; after mapping, AssetId is forced to the
            // asset from the arguments.
            await FindFloorAsync(floorId, assetId, assetObjectId);
            var space = Map<Entity>(request);
            space.AssetId = assetId;
            return await ChangedAsync<SpaceBaseDTO>(_spaceRepository.InsertAsync(space), space);
        }

        public async Task<SpaceBaseDTO> UpdateAsync(int id, int assetId, int assetObjectId, int floorId, UpdateSpaceRequest request)
        {
            // The stored row is loaded first so its IsArchived flag carries over into the saved
            // entity.
            var old = await FindSpaceAsync(id, assetId);
            await FindFloorAsync(floorId, assetId, assetObjectId);
            // Argument ids overwrite whatever the request body carries, before mapping, so the
            // entity saved is the one located above.
            request.Id = id;
            request.AssetId = assetId;
            return await SaveAsync(Map<Entity>(request), old.IsArchived);
        }

        public async Task DeleteAsync(int id, int assetId)
        {
            var space = await FindSpaceAsync(id, assetId);
            await ChangedAsync<SpaceBaseDTO>(_spaceRepository.DeleteAsync(space), space);
        }

        public async Task<SpaceBaseDTO> UpdateBasicDataAsync(UpdateSpaceBasicDataRequest request)
        {
            var old = await FindSpaceAsync(request.Id, request.AssetId);
            var space = Map<Entity>(request);
            // Object and floor come from the stored row, so this path cannot move a space to
            // another floor.
            space.AssetObjectId = old.AssetObjectId;
            space.FloorId = old.FloorId;
            return await SaveAsync(space, old.IsArchived);
        }

        public Task<SpaceStatsDTO> GetStatsByCriteriaAsync(SpaceSearchCriteriaRequest request) => _fullSpaceRepository.GetStatsAsync<SpaceStatsDTO>(request);

        public Task<SpaceStatisticDTO> GetSpaceStatsAsync(SpaceSearchCriteriaRequest request) => GetPageAsync<SpaceStatisticDTO>(request);

        public async Task<IEnumerable<SpaceDTO>> GetAvailableSpaces(int assetId, int assetObjectId, int[] spaceTypes)
        {
            await FindObjectAsync(assetObjectId, assetId);
            // Filter: only this asset object (passed as Towers), the given space types, and spaces
            // that are available and active.
            return await _fullSpaceRepository.FindAsync<SpaceDTO>(new
            {
                Towers = new[] { assetObjectId }, OfficeTypes = spaceTypes, Availability = SpaceSearchAvailabilities.OnlyAvailable, Status = SpaceSearchStatuses.Active
            });
        }

        /// <summary>
        /// Archive and UnArchive reload the stored row and save it unchanged except for the flag.
        /// </summary>
        public async Task<SpaceBaseDTO> Archive(int assetId, int id) => await SaveAsync(await FindSpaceAsync(id, assetId), true);

        public async Task<SpaceBaseDTO> UnArchive(int assetId, int id) => await SaveAsync(await FindSpaceAsync(id, assetId), false);

        public async Task<SpaceRequirentsValidationResponse> CheckRequirementsForArchiving(int assetId, int id)
        {
            // Looks the space up within the asset first, so an unknown id fails before any
            // blockers are queried.
            await FindSpaceAsync(id, assetId);
            return await _fullSpaceRepository.GetArchiveBlockersAsync<SpaceRequirentsValidationResponse>(assetId, id);
        }

        /// <summary>
        /// Fills one page with two repository calls on the same criteria: first the stats object of
        /// type T, then its Items from the SpaceDTO query.
        /// </summary>
        private async Task<T> GetPageAsync<T>(SpaceSearchCriteriaRequest request) where T : SpaceStatisticDTO
        {
            var page = await _fullSpaceRepository.GetStatsAsync<T>(request);
            page.Items = await _fullSpaceRepository.FindAsync<SpaceDTO>(request);
            return page;
        }

        /// <summary>
        /// Loads the space entity by Id and AssetId through the base FindAsync, passing "Space
        /// {id}" as its label.
        /// </summary>
        private Task<Entity> FindSpaceAsync(int id, int assetId) => FindAsync<Entity>($"Space {id}", new { Id = id, AssetId = assetId });

        /// <summary>
        /// Queries with Id and a one-element AssetIds array; an empty result throws
        /// NotFoundException with "Space {id} not found".
        /// </summary>
        private async Task<T> FindFullAsync<T>(int id, int assetId) where T : class =>
            (await _fullSpaceRepository.FindAsync<T>(new { Id = id, AssetIds = new[] { assetId } })).FirstOrDefault() ?? throw new NotFoundException($"Space {id} not found");

        /// <summary>
        /// Sets the archive flag, then hands the update task to the base ChangedAsync, which yields
        /// the SpaceBaseDTO returned.
        /// </summary>
        private async Task<SpaceBaseDTO> SaveAsync(Entity space, bool archived)
        {
            space.IsArchived = archived;
            return await ChangedAsync<SpaceBaseDTO>(_spaceRepository.UpdateAsync(space), space);
        }
    }
}
