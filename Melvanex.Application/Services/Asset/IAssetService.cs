/*
 * Contract for asset operations, implemented by AssetService and by CachedAssetService, which
 * wraps it. In AssetService, lookups by id throw NotFoundException for unknown assets.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.Asset
{
    public interface IAssetService
    {
        /// <summary>
        /// brokerId may be null; CachedAssetService keeps a separate cache entry for that case.
        /// </summary>
        Task<IEnumerable<AssetDTO>> GetAssetsAsync(int? brokerId);
        Task<IEnumerable<AssetDTO>> GetAssetsAsync(AssetsSearchRequest request);
        Task<AssetDTO> GetAsync(int id);
        Task<FullAssetDTO> GetFullAsync(int id);
        Task<AssetDTO> CreateAsync(CreateAssetRequest request);
        Task<AssetDTO> UpdateAsync(int id, UpdateAssetRequest request);
        Task<AssetDTO> MoveToArchiveAsync(int id);
        Task SetImage(int assetId, ImageFile image);
        Task ResetImage(int assetId);
        Task<AssetRangesDTO> GetAssetRanges(int assetId);
        Task<AssetSearchResponse> FindByCriteria(AssetSearchCriteriaDTO criteria);
        /// <summary>
        /// In AssetService a null assetId means statistics over all assets, with no existence
        /// check.
        /// </summary>
        Task<AssetExtendedStatisticsDTO> GetStatisticsAsync(int? assetId);
        Task<IEnumerable<string>> GetCities();
        Task<GlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria);
        Task<IEnumerable<MarketDTO>> GetMarketsAsync();
        Task<AssetRequirentsValidationResponse> CheckRequirementsForArchiving(int id);
    }
}
