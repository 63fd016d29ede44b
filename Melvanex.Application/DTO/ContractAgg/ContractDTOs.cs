/*
 * Contract shapes around a master contract and its per-space items: search criteria, a status enum
 * and result page, the item alone and with display fields, the master with items or attachments,
 * stats totals, renewal strategies and the create request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.Application.DTO.MasterContractAgg;

namespace Melvanex.Application.DTO.ContractAgg
{
    public class ContractSearchCriteriaDTO
    {
        /// <summary>
        /// Each From/To pair is nullable, so either end of a range can stay open.
        /// </summary>
        public decimal? InPlacePriceFrom { get; set; }
        public decimal? InPlacePriceTo { get; set; }
        public DateTime? ExpiresFrom { get; set; }
        public DateTime? ExpiresTo { get; set; }
        public DateTime? StartsFrom { get; set; }
        public DateTime? StartsTo { get; set; }
        public int[] Towers { get; set; }
        public int[] OfficeTypes { get; set; }
        public int[] Industires { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// Not nullable, so an unset Status is InPlace, the enum's 0.
        /// </summary>
        public ContractSearchStatus Status { get; set; }
        public int[] AssetIds { get; set; }
        public string Name { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }

    public enum ContractSearchStatus
    {
        InPlace = 0,
        Incoming = 1,
        Expired = 2,
        Archived = 3
    }

    public class ContractSearchResultDTO
    {
        public IEnumerable<ContractSearchItemDTO> Items { get; set; }
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// Dates are nullable here, unlike the master contract's, so one item can lack a start or an
    /// end.
    /// </summary>
    public class ContractItemDTO
    {
        public int Id { get; set; }
        public int MasterContractId { get; set; }
        public int SpaceId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal Price { get; set; }
        public int? RenewalStrategyId { get; set; }
    }

    /// <summary>
    /// Adds client name, area, asset name and status to the item.
    /// </summary>
    public class ContractSearchItemDTO : ContractItemDTO
    {
        public string ClientName { get; set; }
        public decimal Area { get; set; }
        public string AssetName { get; set; }
        public ContractSearchStatus Status { get; set; }
    }

    /// <summary>
    /// Adds the per-space items to the master contract; ContractFullDTO adds attachments on top.
    /// </summary>
    public class ContractDTO : MasterContractDTO
    {
        public IEnumerable<ContractItemDTO> Contracts { get; set; }
    }

    public class ContractStatsDTO
    {
        public int Count { get; set; }
        public int TenantCount { get; set; }
        public decimal Area { get; set; }
        public decimal Rent { get; set; }
    }

    public class CreateContractRequest : MasterContractDTO
    {
        /// <summary>
        /// MinLength passes null, so Required is what rejects a missing array; MinLength then
        /// rejects an empty one.
        /// </summary>
        [Required, MinLength(1)]
        public UpdateSpaceContractRequest[] Spaces { get; set; }
    }

    public class RenewalStrategyDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ContractFullDTO : ContractDTO
    {
        public IEnumerable<MasterContractAttachmentDTO> Attachments { get; set; }
    }

    /// <summary>
    /// Same fields as ContractItemDTO, including Id.
    /// </summary>
    public class UpdateSpaceContractRequest : ContractItemDTO
    {
    }
}
