using System;
using System.Collections.Generic;
using Melvanex.Application.DTO.MasterContractAgg;

namespace Melvanex.Application.DTO.ContractAgg
{
    public class ContractSearchCriteriaDTO
    {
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
    }

    public class ContractDTO
    {
    }

    public class ContractStatsDTO
    {
    }

    public class CreateContractRequest
    {
    }

    public class RenewalStrategyDTO
    {
    }

    public class ContractFullDTO
    {
        public IEnumerable<MasterContractAttachmentDTO> Attachments { get; set; }
    }

    public class UpdateSpaceContractRequest
    {
        public int MasterContractId { get; set; }
        public int SpaceId { get; set; }
    }
}
