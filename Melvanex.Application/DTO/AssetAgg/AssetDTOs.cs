/*
 * Asset shapes built on UpdateAssetRequest, whose fields AssetDTO and CreateAssetRequest inherit,
 * so changing it changes all three. Views add the image link, archive flag and nested objects; the
 * rest are search filters, a result page, value ranges, stats and the archive check.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.AssetAgg
{
    /// <summary>
    /// Adds the image link and archive flag to the editable fields, which include the required
    /// Name.
    /// </summary>
    public class AssetDTO : UpdateAssetRequest
    {
        public string ImageUrl { get; set; }
        public bool IsArchived { get; set; }
    }

    public class FullAssetDTO : AssetDTO
    {
        public IEnumerable<FullAssetObjectDTO> Objects { get; set; }
    }

    /// <summary>
    /// Each bound is nullable, so a missing minimum or maximum stays null instead of reading as
    /// zero.
    /// </summary>
    public class AssetRangesDTO
    {
        public decimal? MinArea { get; set; }
        public decimal? MaxArea { get; set; }
        public decimal? MinAskingPrice { get; set; }
        public decimal? MaxAskingPrice { get; set; }
        public int? MinFloor { get; set; }
        public int? MaxFloor { get; set; }
    }

    public class AssetSearchResponse
    {
        public IEnumerable<AssetDTO> Items { get; set; }
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// Same figures as SpaceStatsDTO, with no fields of its own.
    /// </summary>
    public class AssetExtendedStatisticsDTO : SpaceStatsDTO
    {
    }

    /// <summary>
    /// What blocks archiving: contracts not ended yet and deals neither dead nor executed.
    /// </summary>
    public class AssetRequirentsValidationResponse
    {
        public int ActiveContracts { get; set; }
        public int OpenDeals { get; set; }
        /// <summary>
        /// Computed on each read: 0 contracts and 0 deals give true; 1 contract and 0 deals give
        /// false.
        /// </summary>
        public bool IsValid => ActiveContracts + OpenDeals == 0;
    }

    /// <summary>
    /// AssetStates holds IsArchived values: 0 for active, 1 for archived.
    /// </summary>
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
        /// <summary>
        /// SortBy is free text and SortDirection a plain int; both travel with the filters and
        /// paging.
        /// </summary>
        public int SortDirection { get; set; }
    }

    public class CreateAssetRequest : UpdateAssetRequest
    {
        public ImageFile Image { get; set; }
    }

    public class UpdateAssetRequest
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int? MarketId { get; set; }
        public int? BrokerId { get; set; }
    }
}
