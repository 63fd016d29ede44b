/*
 * Deal shapes nest from editable details up to the full deal with representatives, options and
 * attachments; around them sit dead-stage data, history entries, stats, lookups, comments, the
 * stage enum and search criteria. Collections start as empty arrays, so an object that never sets
 * them holds no nulls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.DealAgg
{
    public class UpdateDealDetailsRequest
    {
        public int Id { get; set; }
        public int? LeadUserId { get; set; }
        public int? DealTypeId { get; set; }
        public decimal? AreaFrom { get; set; }
        public decimal? AreaTo { get; set; }
        public int[] Markets { get; set; } = new int[0];
        public int[] SpaceTypes { get; set; } = new int[0];
    }

    public class DealDTO : UpdateDealDetailsRequest
    {
        /// <summary>
        /// Range rejects the default 0, so a deal without a chosen client fails validation.
        /// </summary>
        [Range(1, int.MaxValue)]
        public int ClientId { get; set; }
        public int DealStageId { get; set; }
        public bool IsDead { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }

    public class DealSearchItemDTO : DealDTO
    {
        public string Name { get; set; }
    }

    public class RecentDealItemDTO : DealSearchItemDTO
    {
    }

    /// <summary>
    /// Representatives are Ids only, while options and attachments are full shapes.
    /// </summary>
    public class DealFullDTO : DealSearchItemDTO
    {
        public int[] Representatives { get; set; } = new int[0];
        public IEnumerable<DealOptionDTO> Options { get; set; } = new DealOptionDTO[0];
        public IEnumerable<DealAttachmentDTO> Attachments { get; set; } = new DealAttachmentDTO[0];
    }

    /// <summary>
    /// Takes the full shape, so one request can carry representatives, options and attachments with
    /// the deal.
    /// </summary>
    public class CreateDealRequest : DealFullDTO
    {
    }

    public class DealSearchResponse
    {
        public IEnumerable<DealSearchItemDTO> Items { get; set; }
        public int TotalCount { get; set; }
    }

    public class DealOptionDTO
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        /// <summary>
        /// Nullable, so an option can exist before any viewing date is set.
        /// </summary>
        public DateTime? ViewingDate { get; set; }
        public int[] AssetObjectIds { get; set; } = new int[0];
        public int[] SpaceIds { get; set; } = new int[0];
    }

    public class DealAttachmentDTO
    {
        public int Id { get; set; }
        public string URL { get; set; }
        public string UniqueId { get; set; }
        public string Name { get; set; }
        public int? AttachmentTypeId { get; set; }
        /// <summary>
        /// Starts as a new DocumentFile, so a fresh object never holds null here.
        /// </summary>
        public DocumentFile DocumentFile { get; set; } = new DocumentFile();
    }

    public class DealDeadStageRequest
    {
        public int DealDeadStageReasonId { get; set; }
        public int DealDeadStageOutcomeId { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// Adds Id to the dead-stage request fields.
    /// </summary>
    public class DealDeadStageInformationDTO : DealDeadStageRequest
    {
        public int Id { get; set; }
    }

    public class DealHistoryDTO
    {
        /// <summary>
        /// Nullable, so a history entry can carry no user.
        /// </summary>
        public int? UserId { get; set; }
        public DateTime ChangeDate { get; set; }
        public string FieldName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }

    public class DealsViewingStatsDTO
    {
        public int Viewings { get; set; }
        public int Upcoming { get; set; }
    }

    public class DealStageCountDTO
    {
        /// <summary>
        /// Keyed by the stage enum, so each count belongs to one of its six values.
        /// </summary>
        public DealStagesDTO Stage { get; set; }
        public int Count { get; set; }
    }

    public class DealsStagesStatsDTO
    {
        public IEnumerable<DealStageCountDTO> Stages { get; set; }
    }

    public class DealActivitiesStatsItemDTO
    {
        /// <summary>
        /// A string, so its format is whatever the producer writes.
        /// </summary>
        public string Date { get; set; }
        public int Count { get; set; }
    }

    public class DealLookupDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class DealStageDTO : DealLookupDTO
    {
    }

    public class DealTypeDTO : DealLookupDTO
    {
    }

    public class DealDeadStageOutcomeDTO : DealLookupDTO
    {
    }

    public class DealDeadStageReasonDTO : DealLookupDTO
    {
    }

    public class DealCommentRequest
    {
        public int DealId { get; set; }
        [Required]
        public string Text { get; set; }
    }

    /// <summary>
    /// Reuses the request's DealId and required Text, adding Id, author and creation time.
    /// </summary>
    public class DealCommentDTO : DealCommentRequest
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class SetDealStageRequest
    {
        /// <summary>
        /// Typed as the enum despite the name; an enum can hold any int, so values outside 1 to 6
        /// are not ruled out by the type.
        /// </summary>
        public DealStagesDTO DealStageId { get; set; }
    }

    public enum DealStagesDTO
    {
        /// <summary>
        /// Numbering starts at 1, so default(DealStagesDTO), which is 0, is none of the named
        /// stages.
        /// </summary>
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
        /// <summary>
        /// Not nullable, so unset means false.
        /// </summary>
        public bool IsDead { get; set; }
        public DealStagesDTO[] Stages { get; set; }
        /// <summary>
        /// Int bounds, while the deal's own AreaFrom and AreaTo are decimal.
        /// </summary>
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
