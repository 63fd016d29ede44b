/*
 * A comment a user wrote on a master contract, with its text and creation time.
 */
using System;

namespace Melvanex.Domain.Aggregates.ContractCommentAgg
{
    public class ContractComment
    {
        public int Id { get; set; }

        public int MasterContractId { get; set; }

        public int UserId { get; set; }

        public string Text { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
