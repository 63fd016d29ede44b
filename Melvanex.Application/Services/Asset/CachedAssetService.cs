/*
 * Wraps AssetService and caches three reads through IAppCacheProvider: assets by broker, a single
 * asset and the city list. Each entry is added with the name "Asset", the same name
 * AssetTreeService publishes in its change events. Every other member calls the wrapped service
 * directly with the same arguments, so writes, searches, full trees and statistics are not cached
 * here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Asset
{
    public class CachedAssetService : IAssetService
    {
        private readonly AssetService _assetService;
        private readonly IAppCacheProvider _cache;

        /// <summary>
        /// Takes the concrete AssetService rather than IAssetService, so it wraps the uncached
        /// service and not another implementation of the interface.
        /// </summary>
        public CachedAssetService(AssetService assetService, IAppCacheProvider cache)
        {
            _assetService = assetService;
            _cache = cache;
        }

        /// <summary>
        /// The key includes the broker id, e.g. broker 12 uses "assets:12" and a null broker
        /// "assets:", so each broker's list is a separate entry.
        /// </summary>
        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(int? brokerId) => _cache.GetOrAddAsync($"assets:{brokerId}", "Asset", () => _assetService.GetAssetsAsync(brokerId));

        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(AssetsSearchRequest request) => _assetService.GetAssetsAsync(request);

        /// <summary>
        /// One entry per id, e.g. "asset:5".
        /// </summary>
        public Task<AssetDTO> GetAsync(int id) => _cache.GetOrAddAsync($"asset:{id}", "Asset", () => _assetService.GetAsync(id));

        public Task<FullAssetDTO> GetFullAsync(int id) => _assetService.GetFullAsync(id);

        public Task<AssetDTO> CreateAsync(CreateAssetRequest request) => _assetService.CreateAsync(request);

        public Task<AssetDTO> UpdateAsync(int id, UpdateAssetRequest request) => _assetService.UpdateAsync(id, request);

        public Task<AssetDTO> MoveToArchiveAsync(int id) => _assetService.MoveToArchiveAsync(id);

        public Task SetImage(int assetId, ImageFile image) => _assetService.SetImage(assetId, image);

        public Task ResetImage(int assetId) => _assetService.ResetImage(assetId);

        public Task<AssetRangesDTO> GetAssetRanges(int assetId) => _assetService.GetAssetRanges(assetId);

        public Task<AssetSearchResponse> FindByCriteria(AssetSearchCriteriaDTO criteria) => _assetService.FindByCriteria(criteria);

        public Task<AssetExtendedStatisticsDTO> GetStatisticsAsync(int? assetId) => _assetService.GetStatisticsAsync(assetId);

        public Task<IEnumerable<string>> GetCities() => _cache.GetOrAddAsync("cities", "Asset", _assetService.GetCities);

        public Task<GlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria) => _assetService.GetGlobalStatsAsync(criteria);

        public Task<IEnumerable<MarketDTO>> GetMarketsAsync() => _assetService.GetMarketsAsync();

        public Task<AssetRequirentsValidationResponse> CheckRequirementsForArchiving(int id) => _assetService.CheckRequirementsForArchiving(id);
    }
}
