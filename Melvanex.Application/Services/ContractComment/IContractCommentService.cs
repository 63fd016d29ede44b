/*
 * Declares creating a comment on a master contract and reading that contract's comments one page
 * at a time.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractCommentAgg;

namespace Melvanex.Application.Services.ContractComment
{
    public interface IContractCommentService
    {
        Task<ContractCommentDto> CreateAsync(ContractCommentRequest request);
        Task<IEnumerable<ContractCommentSearchItemDto>> FindByContractIdAsync(int contractId, int offset, int count);
    }
}
