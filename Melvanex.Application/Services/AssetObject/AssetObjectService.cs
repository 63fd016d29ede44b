/*
 * Manages the objects of an asset on top of AssetTreeService, so lookups are keyed by the route's
 * asset and each write publishes the "Asset" change event. Single-object reads and writes first
 * load the object under its asset, throwing NotFoundException if absent. Two searches work from
 * spaces instead, querying active spaces through the full space repository and deriving objects
 * from their AssetObjectId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.AssetObjectAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.AssetObjectAgg.AssetObject;

namespace Melvanex.Application.Services.AssetObject
{
    public class AssetObjectService : AssetTreeService, IAssetObjectService
    {
        private readonly IAssetObjectRepository _assetObjectRepository;

        public AssetObjectService(IAssetObjectRepository assetObjectRepository, IAssetRepository assetRepository, IFullSpaceRepository fullSpaceRepository,
            ITypeAdapter typeAdapter, IEventBus eventBus) : base(assetRepository, fullSpaceRepository, typeAdapter, eventBus)
        {
            _assetObjectRepository = assetObjectRepository;
        }

        public async Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsForAssetAsync(int assetId, bool includeHiddenObjects) =>
            (await ListAsync<Entity, AssetObjectDTO>(FindAssetAsync(assetId), new { AssetId = assetId })).Where(o => includeHiddenObjects || !o.IsHidden).ToList();

        public async Task<AssetObjectDTO> GetAssetObjectByIdAsync(int id, int assetId) => Map<AssetObjectDTO>(await FindObjectAsync(id, assetId));

        public async Task<FullAssetObjectDTO> GetFullAssetObjectByIdAsync(int id, int assetId)
        {
            // This check makes an object of another asset fail with 404 before the whole tree of
            // assetId is built and searched for id.
            await FindObjectAsync(id, assetId);
            return (await GetFullObjectsAsync(assetId)).First(o => o.Id == id);
        }

        public async Task<AssetObjectDTO> CreateAssetObjectAsync(int assetId, CreateAssetObjectRequest request)
        {
            await FindAssetAsync(assetId);
            var assetObject = Map<Entity>(request);
            // AssetId comes from the route, overriding whatever the mapping produced.
            assetObject.AssetId = assetId;
            return await ChangedAsync<AssetObjectDTO>(_assetObjectRepository.InsertAsync(assetObject), assetObject);
        }

        public async Task<AssetObjectDTO> UpdateAssetObjectAsync(int id, int assetId, UpdateAssetObjectRequest request)
        {
            var assetObject = await FindObjectAsync(id, assetId);
            // Only Name and IsHidden are copied; the object's other fields stay as stored.
            assetObject.Name = request.Name;
            assetObject.IsHidden = request.IsHidden;
            return await ChangedAsync<AssetObjectDTO>(_assetObjectRepository.UpdateAsync(assetObject), assetObject);
        }

        public async Task DeleteAssetObject(int id, int assetId)
        {
            var assetObject = await FindObjectAsync(id, assetId);
            // ChangedAsync is used so the delete publishes the change event; its mapped DTO is
            // discarded.
            await ChangedAsync<AssetObjectDTO>(_assetObjectRepository.DeleteAsync(assetObject), assetObject);
        }

        /// <summary>
        /// Spaces are grouped by object, with AssetId and Name taken from the group's first space;
        /// objects without a matching active space do not appear. E.g. spaces of objects 4, 4 and 9
        /// give two deals, holding two spaces and one.
        /// </summary>
        public async Task<IEnumerable<AssetObjectDealDTO>> GetAssetObjectByMarketsIdAsync(int[] marketIds, int[] unitTypeIds, decimal? areaFrom, decimal? areaTo, SpaceSearchAvailabilities availability) =>
            (await _fullSpaceRepository.FindAsync<SpaceDTO>(new
            {
                Markets = marketIds, OfficeTypes = unitTypeIds, AreaFrom = areaFrom, AreaTo = areaTo, Availability = availability, Status = SpaceSearchStatuses.Active
            })).GroupBy(s => s.AssetObjectId).Select(g => new AssetObjectDealDTO
            {
                Id = g.Key, AssetId = g.First().AssetId, Name = g.First().AssetObjectName, Spaces = g.ToList()
            }).ToList();

        public async Task<IEnumerable<AssetObjectDTO>> GetAssetObjectsAsync(bool onlyAvailable)
        {
            // Ids of objects with an active, available space; an id appears once per such space.
            var available = (await _fullSpaceRepository.FindAsync<SpaceDTO>(new { Availability = SpaceSearchAvailabilities.OnlyAvailable, Status = SpaceSearchStatuses.Active }))
                .Select(s => s.AssetObjectId).ToList();
            return (await _assetObjectRepository.GetAllAsync()).Where(o => !onlyAvailable || available.Contains(o.Id)).Select(Map<AssetObjectDTO>).ToList();
        }
    }
}
