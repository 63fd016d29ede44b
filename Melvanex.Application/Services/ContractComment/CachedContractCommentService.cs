/*
 * Caches comment pages for a master contract and forwards comment creation to
 * ContractCommentService. The key includes offset and count, so each page is cached separately:
 * contract 5 read from offset 0 with count 20 is "contract-comments:5:0:20". These entries share
 * the "Contract" region, so the event published when a comment is created clears them along with
 * the cached contracts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractCommentAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.ContractComment
{
    public class CachedContractCommentService : IContractCommentService
    {
        private readonly ContractCommentService _contractCommentService;
        private readonly IAppCacheProvider _cache;

        public CachedContractCommentService(ContractCommentService contractCommentService, IAppCacheProvider cache)
        {
            _contractCommentService = contractCommentService;
            _cache = cache;
        }

        public Task<ContractCommentDto> CreateAsync(ContractCommentRequest request) => _contractCommentService.CreateAsync(request);

        public Task<IEnumerable<ContractCommentSearchItemDto>> FindByContractIdAsync(int contractId, int offset, int count) =>
            _cache.GetOrAddAsync($"contract-comments:{contractId}:{offset}:{count}", "Contract", () => _contractCommentService.FindByContractIdAsync(contractId, offset, count));
    }
}
