/*
 * Implements IDealCommentService by passing both operations straight to DealCommentService.
 * Nothing is stored between calls here, so a comment created through CreateAsync appears in the
 * next FindByDealIdAsync page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.DealComment
{
    public class CachedDealCommentService : IDealCommentService
    {
        private readonly DealCommentService _dealCommentService;
        private readonly IAppCacheProvider _cache;

        /// <summary>
        /// Takes the concrete DealCommentService rather than the interface, so the wrapped instance
        /// is the repository-backed implementation and not another wrapper.
        /// </summary>
        public CachedDealCommentService(DealCommentService dealCommentService, IAppCacheProvider cache)
        {
            _dealCommentService = dealCommentService;
            _cache = cache;
        }

        public Task<DealCommentDTO> CreateAsync(DealCommentRequest request) => _dealCommentService.CreateAsync(request);

        public Task<IEnumerable<DealCommentDTO>> FindByDealIdAsync(int dealId, int offset, int count) => _dealCommentService.FindByDealIdAsync(dealId, offset, count);
    }
}
