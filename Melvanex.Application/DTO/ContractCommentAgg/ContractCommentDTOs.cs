/*
 * Contract comments: the stored shape with author and creation time, a search item with the same
 * fields, and a request with the contract and required text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvanex.Application.DTO.ContractCommentAgg
{
    public class ContractCommentDto
    {
        public int Id { get; set; }
        public int MasterContractId { get; set; }
        public int UserId { get; set; }
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ContractCommentSearchItemDto : ContractCommentDto
    {
    }

    public class ContractCommentRequest
    {
        public int MasterContractId { get; set; }
        [Required]
        public string Text { get; set; }
    }
}
