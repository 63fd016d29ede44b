using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractCommentAgg;

namespace Melvanex.Application.Services.ContractComment
{
    public class ContractCommentService : IContractCommentService
    {
        public Task<ContractCommentDto> CreateAsync(ContractCommentRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<ContractCommentSearchItemDto>> FindByContractIdAsync(int contractId, int offset, int count) => throw new NotImplementedException();
    }
}
