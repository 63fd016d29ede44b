/*
 * Space shapes build from the editable fields up to a display form with asset, floor, price,
 * contract end and occupancy. Stats totals gain items to make a page, the archive check reuses the
 * asset one, and search criteria pair range filters with availability and status enums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.Application.DTO.AssetAgg;

namespace Melvanex.Application.DTO.SpaceAgg
{
    public class SpaceTypeDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Adds only the archive flag to the editable fields.
    /// </summary>
    public class SpaceBaseDTO : UpdateSpaceBasicDataRequest
    {
        public bool IsArchived { get; set; }
    }

    public class SpaceDTO : SpaceBaseDTO
    {
        public string AssetName { get; set; }
        public string AssetObjectName { get; set; }
        public int FloorNumber { get; set; }
        /// <summary>
        /// InPlacePrice and ContractEndDate are nullable, so a space can carry neither.
        /// </summary>
        public decimal? InPlacePrice { get; set; }
        public DateTime? ContractEndDate { get; set; }
        public bool IsOccupied { get; set; }
    }

    public class FullSpaceDTO : SpaceDTO
    {
    }

    /// <summary>
    /// Sums over the spaces: AvailableArea of the available vacant ones, Income of area times in-place price.
    /// </summary>
    public class SpaceStatsDTO
    {
        public int AssetCount { get; set; }
        public int Count { get; set; }
        public decimal TotalArea { get; set; }
        public decimal OccupiedArea { get; set; }
        public decimal AvailableArea { get; set; }
        public decimal Income { get; set; }
    }

    /// <summary>
    /// Adds the spaces themselves to the totals; SpaceSearchResponse reuses this shape.
    /// </summary>
    public class SpaceStatisticDTO : SpaceStatsDTO
    {
        public IEnumerable<SpaceDTO> Items { get; set; }
    }

    /// <summary>
    /// A page of spaces; Count is the number of all that match.
    /// </summary>
    public class SpaceSearchResponse : SpaceStatisticDTO
    {
    }

    /// <summary>
    /// Same counts and IsValid as the asset check: 0 and 0 give true.
    /// </summary>
    public class SpaceRequirentsValidationResponse : AssetRequirentsValidationResponse
    {
    }

    public class UpdateSpaceBasicDataRequest
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int AssetObjectId { get; set; }
        public int FloorId { get; set; }
        /// <summary>
        /// Range rejects the default 0, so a space type must be picked.
        /// </summary>
        [Range(1, int.MaxValue)]
        public int SpaceTypeId { get; set; }
        [Required]
        public string Name { get; set; }
        /// <summary>
        /// Plain decimal, so an unset area reads as 0.
        /// </summary>
        public decimal Area { get; set; }
        public decimal? AskingPrice { get; set; }
        /// <summary>
        /// Defaults to true, so a request that never sets it leaves the space available.
        /// </summary>
        public bool IsAvailable { get; set; } = true;
    }

    public class CreateSpaceRequest : UpdateSpaceBasicDataRequest
    {
    }

    public class UpdateSpaceRequest : UpdateSpaceBasicDataRequest
    {
    }

    public class SpaceSearchCriteriaRequest
    {
        /// <summary>
        /// Area bounds are int? here, while a space's Area is decimal.
        /// </summary>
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
        /// <summary>
        /// Not nullable, so an unset Availability is All, the enum's 0.
        /// </summary>
        public SpaceSearchAvailabilities Availability { get; set; }
        /// <summary>
        /// Nullable, unlike Availability, so no status stays distinct from Active, which is 0.
        /// </summary>
        public SpaceSearchStatuses? Status { get; set; }
        public int[] AssetIds { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }

    /// <summary>
    /// All: every space; Available: the spaces marked available; OnlyAvailable: those of them vacant now;
    /// Unavailable: the spaces not marked available.
    /// </summary>
    public enum SpaceSearchAvailabilities
    {
        All = 0,
        Available = 1,
        OnlyAvailable = 2,
        Unavailable = 3
    }

    /// <summary>
    /// Explicit values keep each name tied to its number.
    /// </summary>
    public enum SpaceSearchStatuses
    {
        Active = 0,
        Archived = 1
    }
}
