/*
 * Adds comments to deals and reads them back a page at a time through the deal repository.
 * ITypeAdapter maps request to entity and entity to DTO. CreateAsync stamps the author and time on
 * the server side. FindByDealIdAsync loads every comment of the deal and pages the list in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.DealComment
{
    using Melvanex.Domain.Aggregates.DealAgg;

    public class DealCommentService : IDealCommentService
    {
        private readonly IDealRepository _deals;
        private readonly ITypeAdapter _adapter;
        private readonly IUserContext<int> _userContext;

        public DealCommentService(IDealRepository deals, ITypeAdapter adapter, IUserContext<int> userContext)
        {
            _deals = deals;
            _adapter = adapter;
            _userContext = userContext;
        }

        public async Task<DealCommentDTO> CreateAsync(DealCommentRequest request)
        {
            var comment = _adapter.Create<DealCommentRequest, DealComment>(request);
            // The author comes from the current user context, not from the request.
            comment.UserId = _userContext.User.Id;
            comment.CreatedDate = DateTime.UtcNow;
            // The DTO is mapped only after AddAsync completes, so any values the repository writes
            // onto the entity during the insert are carried into the result.
            await _deals.AddAsync(comment);
            return _adapter.Create<DealComment, DealCommentDTO>(comment);
        }

        /// <summary>
        /// Reverse runs before Skip and Take, so paging counts from the end of the repository's
        /// order; with offset 10 and count 5 the result is the 11th to 15th items after reversal.
        /// LINQ returns an empty page for count 0 or less, and treats a negative offset as 0.
        /// </summary>
        public async Task<IEnumerable<DealCommentDTO>> FindByDealIdAsync(int dealId, int offset, int count) =>
            (await _deals.GetByAsync<DealComment>(new { DealId = dealId })).Reverse().Skip(offset).Take(count).Select(_adapter.Create<DealComment, DealCommentDTO>).ToList();
    }
}
