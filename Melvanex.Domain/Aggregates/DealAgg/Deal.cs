/*
 * Models a leasing deal and the rows around it. Link tables tie a deal to markets, space types and
 * client representatives. Other rows hold the assets offered together with their buildings and
 * spaces, attachments, comments, and the reason and outcome recorded when a deal dies. There are
 * also names per locale for deal types, stages, dead-stage reasons and outcomes. Each child row
 * points back through a DealId or a DealOptionId, so one deal spans many tables.
 */
using System;

namespace Melvanex.Domain.Aggregates.DealAgg
{
    /// <summary>
    /// The stages of the leasing funnel; the values are the ids of the DealStage rows.
    /// </summary>
    public enum DealStages
    {
        New = 1,
        Viewing = 2,
        Proposal = 3,
        Negotiation = 4,
        LOI = 5,
        Executed = 6
    }

    /// <summary>
    /// A client's search for space.
    /// </summary>
    public class Deal
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public int? LeadUserId { get; set; }

        public int? DealTypeId { get; set; }

        /// <summary>
        /// Holds a DealStages value as an int, for example 3 for Proposal. It is not nullable, so
        /// every deal carries some stage.
        /// </summary>
        public int DealStageId { get; set; }

        /// <summary>
        /// Requested area range; AreaFrom and AreaTo may each be null.
        /// </summary>
        public decimal? AreaFrom { get; set; }

        public decimal? AreaTo { get; set; }

        /// <summary>
        /// A flag kept apart from DealStageId, so marking a deal dead does not by itself change its
        /// stage value; DealDeadStageInformation holds the reason.
        /// </summary>
        public bool IsDead { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }
    }

    /// <summary>
    /// One link row per market a deal targets, so a single deal can target several markets.
    /// </summary>
    public class DealMarket
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int MarketId { get; set; }
    }

    public class DealSpaceType
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int SpaceTypeId { get; set; }
    }

    public class DealRepresentative
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int RepresentativeId { get; set; }
    }

    /// <summary>
    /// An asset offered to the deal's client, with the objects and spaces offered in it.
    /// </summary>
    public class DealOption
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int AssetId { get; set; }

        /// <summary>
        /// Nullable, so an option can exist without a viewing date.
        /// </summary>
        public DateTime? ViewingDate { get; set; }
    }

    public class DealOptionObject
    {
        public int Id { get; set; }

        public int DealOptionId { get; set; }

        public int AssetObjectId { get; set; }
    }

    public class DealOptionSpace
    {
        public int Id { get; set; }

        public int DealOptionId { get; set; }

        public int SpaceId { get; set; }
    }

    public class DealAttachment
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int? AttachmentTypeId { get; set; }

        public string Name { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// Key of the blob that holds the file's bytes, kept apart from Name, which need not match
        /// it.
        /// </summary>
        public string BlobName { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    public class DealComment
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int UserId { get; set; }

        public string Text { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// Records why a deal died and how it ended, each as an id whose names per locale live in
    /// DealDeadStageReasonLocale and DealDeadStageOutcomeLocale.
    /// </summary>
    public class DealDeadStageInformation
    {
        public int Id { get; set; }

        public int DealId { get; set; }

        public int DealDeadStageReasonId { get; set; }

        public int DealDeadStageOutcomeId { get; set; }

        public string Comment { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// This and the locale classes after it follow one pattern: a translated Name for one parent id
    /// in one LocaleId.
    /// </summary>
    public class DealTypeLocale
    {
        public int Id { get; set; }

        public int DealTypeId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }

    public class DealStageLocale
    {
        public int Id { get; set; }

        public int DealStageId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }

    public class DealDeadStageReasonLocale
    {
        public int Id { get; set; }

        public int DealDeadStageReasonId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }

    public class DealDeadStageOutcomeLocale
    {
        public int Id { get; set; }

        public int DealDeadStageOutcomeId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
