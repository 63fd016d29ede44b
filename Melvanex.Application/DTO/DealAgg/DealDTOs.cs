using System.Collections.Generic;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.DealAgg
{
    public class DealDTO
    {
    }

    public class DealOptionDTO
    {
    }

    public class DealSearchResponse
    {
    }

    public class DealDeadStageInformationDTO
    {
    }

    public class DealHistoryDTO
    {
    }

    public class DealsViewingStatsDTO
    {
    }

    public class DealStageDTO
    {
    }

    public class DealTypeDTO
    {
    }

    public class DealDeadStageOutcomeDTO
    {
    }

    public class DealDeadStageReasonDTO
    {
    }

    public class DealCommentDTO
    {
    }

    public class DealsStagesStatsDTO
    {
    }

    public class DealSearchItemDTO
    {
    }

    public class RecentDealItemDTO
    {
    }

    public class DealActivitiesStatsItemDTO
    {
    }

    public class UpdateDealDetailsRequest
    {
    }

    public class DealDeadStageRequest
    {
    }

    public class DealFullDTO
    {
        public IEnumerable<DealAttachmentDTO> Attachments { get; set; }
    }

    public class DealAttachmentDTO
    {
        public int Id { get; set; }
        public string URL { get; set; }
        public string UniqueId { get; set; }
        public string Name { get; set; }
        public DocumentFile DocumentFile { get; set; }
    }

    public class CreateDealRequest
    {
        public IEnumerable<DealAttachmentDTO> Attachments { get; set; }
    }

    public class DealCommentRequest
    {
        public int DealId { get; set; }
    }

    public class SetDealStageRequest
    {
        public DealStagesDTO DealStageId { get; set; }
    }

    public enum DealStagesDTO
    {
        New = 1,
        Viewing = 2,
        Proposal = 3,
        Negotiation = 4,
        LOI = 5,
        Executed = 6
    }

    public class DealSearchCriteriaDTO
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
        public int[] AssetIds { get; set; }
        public bool IsDead { get; set; }
        public DealStagesDTO[] Stages { get; set; }
        public int? AreaFrom { get; set; }
        public int? AreaTo { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
        public int[] SpaceTypes { get; set; }
        public int[] Industries { get; set; }
        public int[] LeadUsers { get; set; }
        public int[] DealTypes { get; set; }
    }
}
