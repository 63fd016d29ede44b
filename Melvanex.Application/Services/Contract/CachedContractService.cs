/*
 * Wraps ContractService so that the two single-contract reads are cached and everything else is
 * forwarded unchanged. GetAsync and GetFullAsync use separate keys, so contract 7 is stored as
 * "contract:7" and "contract-full:7", both in the "Contract" region. ContractServiceBase.Changed
 * publishes an EntityChangedEvent for that region after each saved contract or comment, and
 * CacheService clears it. Searches and statistics are not cached and always reach ContractService.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.IndustryStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Contract
{
    public class CachedContractService : IContractService
    {
        private readonly ContractService _contractService;
        private readonly IAppCacheProvider _cache;

        public CachedContractService(ContractService contractService, IAppCacheProvider cache)
        {
            _contractService = contractService;
            _cache = cache;
        }

        public Task<ContractSearchResultDTO> FindByCriteriaAsync(ContractSearchCriteriaDTO criteria) => _contractService.FindByCriteriaAsync(criteria);

        public Task<ContractDTO> GetAsync(int contractId) => _cache.GetOrAddAsync($"contract:{contractId}", "Contract", () => _contractService.GetAsync(contractId));

        public Task<ContractFullDTO> GetFullAsync(int contractId) =>
            _cache.GetOrAddAsync($"contract-full:{contractId}", "Contract", () => _contractService.GetFullAsync(contractId));

        public Task<ContractStatsDTO> GetStatsByCriteriaAsync(ContractSearchCriteriaDTO criteria) => _contractService.GetStatsByCriteriaAsync(criteria);

        public Task<ContractDTO> UpdateSpaceContractAsync(UpdateSpaceContractRequest request) => _contractService.UpdateSpaceContractAsync(request);

        /// <summary>
        /// Creation goes through ContractService, which publishes the region event once per saved
        /// space.
        /// </summary>
        public Task<MasterContractDTO> CreateAsync(CreateContractRequest request) => _contractService.CreateAsync(request);

        public Task<IndustryStatsDTO> GetStatsByIndustry(ContractSearchCriteriaDTO criteria) => _contractService.GetStatsByIndustry(criteria);
    }
}
