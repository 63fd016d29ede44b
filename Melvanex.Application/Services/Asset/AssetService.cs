using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AssetAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.Asset
{
    public class AssetService : IAssetService
    {
        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(int? brokerId) => throw new NotImplementedException();

        public Task<IEnumerable<AssetDTO>> GetAssetsAsync(AssetsSearchRequest request) => throw new NotImplementedException();

        public Task<AssetDTO> GetAsync(int id) => throw new NotImplementedException();

        public Task<FullAssetDTO> GetFullAsync(int id) => throw new NotImplementedException();

        public Task<AssetDTO> CreateAsync(CreateAssetRequest request) => throw new NotImplementedException();

        public Task<AssetDTO> UpdateAsync(int id, UpdateAssetRequest request) => throw new NotImplementedException();

        public Task<AssetDTO> MoveToArchiveAsync(int id) => throw new NotImplementedException();

        public Task SetImage(int assetId, ImageFile image) => throw new NotImplementedException();

        public Task ResetImage(int assetId) => throw new NotImplementedException();

        public Task<AssetRangesDTO> GetAssetRanges(int assetId) => throw new NotImplementedException();

        public Task<AssetSearchResponse> FindByCriteria(AssetSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<AssetExtendedStatisticsDTO> GetStatisticsAsync(int? assetId) => throw new NotImplementedException();

        public Task<IEnumerable<string>> GetCities() => throw new NotImplementedException();

        public Task<GlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria) => throw new NotImplementedException();

        public Task<IEnumerable<MarketDTO>> GetMarketsAsync() => throw new NotImplementedException();

        public Task<AssetRequirentsValidationResponse> CheckRequirementsForArchiving(int id) => throw new NotImplementedException();
    }
}
