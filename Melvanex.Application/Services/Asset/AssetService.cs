/*
 * Serves the asset tree: assets, their objects and floors, and the spaces under them.
 * AssetTreeService holds the shared steps: lookups by key that throw NotFoundException when a node
 * is missing under the given parents, listing after a parent check, mapping through the type
 * adapter, and publishing an "Asset" EntityChangedEvent after each completed write. AssetService
 * builds on these for assets, stores images in the "assets" blob container named by the asset's
 * id, and reads statistics and ranges through the full space repository.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetAgg;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.FloorAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.DataAccess.ServiceAgents;
using Melvanex.Infrastructure.Messaging.Base;
using AssetObjectEntity = Melvanex.Domain.Aggregates.AssetObjectAgg.AssetObject;
using Entity = Melvanex.Domain.Aggregates.AssetAgg.Asset;
using FloorEntity = Melvanex.Domain.Aggregates.FloorAgg.Floor;

namespace Melvanex.Application.Services
{
    /// <summary>
    /// Base of the asset tree's services: lookups that give 404 for a node missing under the route's parents, full reads,
    /// and the "Asset" change event of every write.
    /// </summary>
    public abstract class AssetTreeService
    {
        protected readonly IAssetRepository _assetRepository;
        protected readonly IFullSpaceRepository _fullSpaceRepository;
        private readonly ITypeAdapter _typeAdapter;
        private readonly IEventBus _eventBus;

        protected AssetTreeService(IAssetRepository assetRepository, IFullSpaceRepository fullSpaceRepository, ITypeAdapter typeAdapter, IEventBus eventBus)
        {
            _assetRepository = assetRepository;
            _fullSpaceRepository = fullSpaceRepository;
            _typeAdapter = typeAdapter;
            _eventBus = eventBus;
        }

        protected Task<Entity> FindAssetAsync(int id) => FindAsync<Entity>($"Asset {id}", new { Id = id });

        /// <summary>
        /// Matching on both keys means an object under another asset is not found:
        /// FindObjectAsync(3, 1) for object 3 of asset 2 throws "Asset object 3 not found".
        /// </summary>
        protected Task<AssetObjectEntity> FindObjectAsync(int id, int assetId) => FindAsync<AssetObjectEntity>($"Asset object {id}", new { Id = id, AssetId = assetId });

        protected Task<FloorEntity> FindFloorAsync(int id, int assetId, int assetObjectId) =>
            FindAsync<FloorEntity>($"Floor {id}", new { Id = id, AssetId = assetId, AssetObjectId = assetObjectId });

        /// <summary>
        /// Takes the first row matching every key of the anonymous object; with no rows it throws
        /// NotFoundException named by the caller, e.g. "Floor 7 not found".
        /// </summary>
        protected async Task<T> FindAsync<T>(string name, object keys) where T : class =>
            (await _assetRepository.GetByAsync<T>(keys)).FirstOrDefault() ?? throw new NotFoundException($"{name} not found");

        protected async Task<IEnumerable<T>> ListAsync<TEntity, T>(Task parent, object keys) where TEntity : class
        {
            // The parent lookup is awaited before the list query, so a missing parent raises its
            // NotFoundException instead of giving an empty list.
            await parent;
            return (await _assetRepository.GetByAsync<TEntity>(keys)).Select(Map<T>).ToList();
        }

        protected T Map<T>(object source) => _typeAdapter.Create<object, T>(source);

        /// <summary>
        /// The write is awaited first, so a failing write throws before any event is published;
        /// mapping comes last so the DTO shows the entity as it is after the write.
        /// </summary>
        protected async Task<T> ChangedAsync<T>(Task write, object entity)
        {
            await write;
            _eventBus.Publish(new EntityChangedEvent("Asset"));
            return Map<T>(entity);
        }

        /// <summary>
        /// Builds the tree in three queries whatever its size, all spaces, floors and objects of
        /// the asset, then joins them in memory. Floors are ordered by Number and carry the spaces
        /// with their FloorId; each object gets the floors with its AssetObjectId, and nodes
        /// without children get empty lists.
        /// </summary>
        protected async Task<List<FullAssetObjectDTO>> GetFullObjectsAsync(int assetId)
        {
            var keys = new { AssetId = assetId };
            var spaces = await _fullSpaceRepository.FindAsync<SpaceDTO>(new { AssetIds = new[] { assetId } });
            var floors = (await _assetRepository.GetByAsync<FloorEntity>(keys)).OrderBy(f => f.Number).Select(f =>
            {
                var floor = Map<FullFloorDTO>(f);
                floor.Spaces = spaces.Where(s => s.FloorId == f.Id).ToList();
                return floor;
            }).ToList();
            return (await _assetRepository.GetByAsync<AssetObjectEntity>(keys)).Select(o =>
            {
                var assetObject = Map<FullAssetObjectDTO>(o);
                assetObject.Floors = floors.Where(f => f.AssetObjectId == o.Id).ToList();
                return assetObject;
            }).ToList();
        }
    }
}

namespace Melvanex.Application.Services.Asset
{
    public class AssetService : AssetTreeService, IAssetService
    {
        private readonly IAzureBlobStorageServiceAgent _blobStorage;

        public AssetService(IAssetRepository assetRepository, IFullSpaceRepository fullSpaceRepository, ITypeAdapter typeAdapter, IEventBus eventBus,
            IAzureBlobStorageServiceAgent blobStorage) : base(assetRepository, fullSpaceRepository, typeAdapter, eventBus)
        {
            _blobStorage = blobStorage;
        }

        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(int? brokerId) => FindAsync(new { BrokerId = brokerId });

        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(AssetsSearchRequest request) => FindAsync(request);

        public async Task<AssetDTO> GetAsync(int id) => Map<AssetDTO>(await FindAssetAsync(id));

        public async Task<FullAssetDTO> GetFullAsync(int id)
        {
            var asset = Map<FullAssetDTO>(await FindAssetAsync(id));
            asset.Objects = await GetFullObjectsAsync(id);
            return asset;
        }

        public async Task<AssetDTO> CreateAsync(CreateAssetRequest request)
        {
            var asset = Map<Entity>(request);
            // The image is uploaded only after the insert, named by asset.Id as it stands then; a
            // request with an image ends with a second update and a second change event.
            var created = await ChangedAsync<AssetDTO>(_assetRepository.InsertAsync(asset), asset);
            return request.Image == null ? created : await SaveImageAsync(asset, request.Image);
        }

        public async Task<AssetDTO> UpdateAsync(int id, UpdateAssetRequest request)
        {
            var old = await FindAssetAsync(id);
            var asset = Map<Entity>(request);
            // Image URL and archive flag come from the stored asset, so an update request cannot
            // change them; SetImage, ResetImage and MoveToArchiveAsync change those.
            asset.ImageUrl = old.ImageUrl;
            asset.IsArchived = old.IsArchived;
            return await SaveAsync(asset);
        }

        public async Task<AssetDTO> MoveToArchiveAsync(int id)
        {
            var asset = await FindAssetAsync(id);
            asset.IsArchived = true;
            return await SaveAsync(asset);
        }

        public async Task SetImage(int assetId, ImageFile image) => await SaveImageAsync(await FindAssetAsync(assetId), image);

        public async Task ResetImage(int assetId)
        {
            var asset = await FindAssetAsync(assetId);
            // The blob is deleted before the URL is cleared, so if the delete throws the asset
            // keeps its URL.
            await _blobStorage.DeleteAsync("assets", asset.Id.ToString());
            asset.ImageUrl = null;
            await SaveAsync(asset);
        }

        public async Task<AssetRangesDTO> GetAssetRanges(int assetId)
        {
            // Called only for its NotFoundException; the result is not used.
            await FindAssetAsync(assetId);
            return await _fullSpaceRepository.GetStatsAsync<AssetRangesDTO>(new { AssetIds = new[] { assetId } });
        }

        /// <summary>
        /// Items use the whole criteria object, while TotalCount passes only Markets, AssetName,
        /// AssetAddress, Cities and AssetIds, so any other criteria fields change the items but not
        /// the total.
        /// </summary>
        public async Task<AssetSearchResponse> FindByCriteria(AssetSearchCriteriaDTO c) => new AssetSearchResponse
        {
            Items = await FindAsync(c),
            TotalCount = (await _assetRepository.FindAsync(new { c.Markets, c.AssetName, c.AssetAddress, c.Cities, c.AssetIds })).Count()
        };

        public async Task<AssetExtendedStatisticsDTO> GetStatisticsAsync(int? assetId)
        {
            // A null assetId skips the existence check and sends AssetIds = null to the statistics
            // query.
            if (assetId != null)
                await FindAssetAsync(assetId.Value);
            return await _fullSpaceRepository.GetStatsAsync<AssetExtendedStatisticsDTO>(new { AssetIds = assetId == null ? null : new[] { assetId } });
        }

        /// <summary>
        /// Reads every asset, drops null cities, removes duplicates and sorts, e.g. B, null, A, B
        /// gives A, B.
        /// </summary>
        public async Task<IEnumerable<string>> GetCities() => (await _assetRepository.GetAllAsync()).Select(a => a.City).Where(c => c != null).Distinct().OrderBy(c => c).ToList();

        public Task<GlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria) => _fullSpaceRepository.GetStatsAsync<GlobalStatsDTO>(criteria);

        public async Task<IEnumerable<MarketDTO>> GetMarketsAsync() => (await _assetRepository.GetMarketsAsync()).Select(Map<MarketDTO>).ToList();

        public async Task<AssetRequirentsValidationResponse> CheckRequirementsForArchiving(int id)
        {
            await FindAssetAsync(id);
            return await _fullSpaceRepository.GetArchiveBlockersAsync<AssetRequirentsValidationResponse>(id, null);
        }

        private async Task<IEnumerable<AssetDTO>> FindAsync(object criteria) => (await _assetRepository.FindAsync(criteria)).Select(Map<AssetDTO>).ToList();

        private async Task<AssetDTO> SaveImageAsync(Entity asset, ImageFile image)
        {
            asset.ImageUrl = await _blobStorage.UploadAsync("assets", asset.Id.ToString(), image.Data, image.ContentType);
            return await SaveAsync(asset);
        }

        /// <summary>
        /// Every asset update goes through here, so each one publishes the "Asset" change event.
        /// </summary>
        private Task<AssetDTO> SaveAsync(Entity asset) => ChangedAsync<AssetDTO>(_assetRepository.UpdateAsync(asset), asset);
    }
}
