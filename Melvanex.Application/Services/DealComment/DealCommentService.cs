using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealComment
{
    public class DealCommentService : IDealCommentService
    {
        public Task<DealCommentDTO> CreateAsync(DealCommentRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<DealCommentDTO>> FindByDealIdAsync(int dealId, int offset, int count) => throw new NotImplementedException();
    }
}
