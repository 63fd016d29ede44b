namespace Melvanex.Application.DTO.ContractCommentAgg
{
    public class ContractCommentDto
    {
    }

    public class ContractCommentSearchItemDto
    {
    }

    public class ContractCommentRequest
    {
        public int MasterContractId { get; set; }
    }
}
