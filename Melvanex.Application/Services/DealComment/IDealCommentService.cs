/*
 * Contract for adding a comment to a deal and reading a deal's comments by offset and count.
 * DealCommentService implements it, and CachedDealCommentService forwards to that.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealComment
{
    public interface IDealCommentService
    {
        Task<DealCommentDTO> CreateAsync(DealCommentRequest request);
        Task<IEnumerable<DealCommentDTO>> FindByDealIdAsync(int dealId, int offset, int count);
    }
}
