using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.AssetAgg
{
    public class AssetDTO
    {
    }

    public class FullAssetDTO
    {
    }

    public class AssetRangesDTO
    {
    }

    public class AssetSearchResponse
    {
    }

    public class AssetExtendedStatisticsDTO
    {
    }

    public class AssetRequirentsValidationResponse
    {
    }

    public class AssetsSearchRequest
    {
        public string[] Cities { get; set; }
        public int? BrokerId { get; set; }
        public int[] Assets { get; set; }
        public int[] Markets { get; set; }
        public int[] AssetStates { get; set; }
    }

    public class AssetSearchCriteriaDTO
    {
        public int[] Markets { get; set; }
        public string AssetName { get; set; }
        public string AssetAddress { get; set; }
        public string[] Cities { get; set; }
        public int[] AssetIds { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
    }

    public class CreateAssetRequest
    {
        public ImageFile Image { get; set; }
    }

    public class UpdateAssetRequest
    {
        public int Id { get; set; }
    }
}
