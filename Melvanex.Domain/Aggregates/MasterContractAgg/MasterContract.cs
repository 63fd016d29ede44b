using System;

namespace Melvanex.Domain.Aggregates.MasterContractAgg
{
    /// <summary>
    /// A tenant's contract over one or more spaces; DealId is the executed deal it came from.
    /// </summary>
    public class MasterContract
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public int? DealId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsArchived { get; set; }
    }

    public class MasterContractAttachment
    {
        public int Id { get; set; }

        public int MasterContractId { get; set; }

        public int? AttachmentTypeId { get; set; }

        public string Name { get; set; }

        public string ContentType { get; set; }

        public string BlobName { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
