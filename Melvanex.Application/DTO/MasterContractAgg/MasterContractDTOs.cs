/*
 * Master contract shapes: the contract with client, optional deal, dates and archive flag, its
 * attachments with optional type, and a request that changes only the dates.
 */
using System;

namespace Melvanex.Application.DTO.MasterContractAgg
{
    public class MasterContractDTO
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        /// <summary>
        /// Nullable, so a contract can exist without a deal.
        /// </summary>
        public int? DealId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsArchived { get; set; }
    }

    public class MasterContractAttachmentDTO
    {
        public int Id { get; set; }
        public int? AttachmentTypeId { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
    }

    public class UpdateMasterContractDatesRequest
    {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
