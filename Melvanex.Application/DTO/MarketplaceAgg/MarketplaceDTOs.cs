/*
 * Marketplace client shapes: a summary with industry, area, rent and end date, a full form adding
 * its contract items, and criteria with filters, paging and sort.
 */
using System;
using System.Collections.Generic;
using Melvanex.Application.DTO.ContractAgg;

namespace Melvanex.Application.DTO.MarketplaceAgg
{
    public class MarketplaceClientDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? IndustryId { get; set; }
        public decimal Area { get; set; }
        public decimal Rent { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime EndDate { get; set; }
    }

    public class FullMarketplaceClientDTO : MarketplaceClientDTO
    {
        public IEnumerable<ContractSearchItemDTO> Contracts { get; set; }
    }

    public class MarketplaceClientSearchCriteriaDTO
    {
        public int[] Industries { get; set; }
        public int[] Assets { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }
}
