using System;

namespace Melvanex.Application.DTO.SpaceAgg
{
    public class SpaceTypeDTO
    {
    }

    public class SpaceSearchResponse
    {
    }

    public class SpaceBaseDTO
    {
    }

    public class SpaceDTO
    {
    }

    public class FullSpaceDTO
    {
    }

    public class SpaceStatsDTO
    {
    }

    public class SpaceStatisticDTO
    {
    }

    public class SpaceRequirentsValidationResponse
    {
    }

    public class CreateSpaceRequest
    {
        public int AssetObjectId { get; set; }
        public int FloorId { get; set; }
    }

    public class UpdateSpaceRequest
    {
        public int AssetObjectId { get; set; }
        public int FloorId { get; set; }
    }

    public class UpdateSpaceBasicDataRequest
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
    }

    public class SpaceSearchCriteriaRequest
    {
        public int? AreaFrom { get; set; }
        public int? AreaTo { get; set; }
        public decimal? AskingPriceFrom { get; set; }
        public decimal? AskingPriceTo { get; set; }
        public decimal? InPlacePriceFrom { get; set; }
        public decimal? InPlacePriceTo { get; set; }
        public DateTime? ContractExpirationDateFrom { get; set; }
        public DateTime? ContractExpirationDateTo { get; set; }
        public int? FloorFrom { get; set; }
        public int? FloorTo { get; set; }
        public int[] Towers { get; set; }
        public int[] OfficeTypes { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public SpaceSearchAvailabilities Availability { get; set; }
        public SpaceSearchStatuses? Status { get; set; }
        public int[] AssetIds { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }

    public enum SpaceSearchAvailabilities
    {
        All = 0,
        Available = 1,
        OnlyAvailable = 2
    }

    public enum SpaceSearchStatuses
    {
        Active = 0,
        Archived = 1
    }
}
