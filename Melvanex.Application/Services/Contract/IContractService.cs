/*
 * Declares contract operations; in ContractService the int ids name master contracts, and
 * CreateAsync returns the new master after saving each space as a child contract.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.IndustryStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;

namespace Melvanex.Application.Services.Contract
{
    public interface IContractService
    {
        Task<ContractSearchResultDTO> FindByCriteriaAsync(ContractSearchCriteriaDTO criteria);
        Task<ContractDTO> GetAsync(int contractId);
        Task<ContractFullDTO> GetFullAsync(int contractId);
        /// <summary>
        /// FindByCriteriaAsync takes its TotalCount from this call's Count.
        /// </summary>
        Task<ContractStatsDTO> GetStatsByCriteriaAsync(ContractSearchCriteriaDTO criteria);
        Task<ContractDTO> UpdateSpaceContractAsync(UpdateSpaceContractRequest request);
        Task<MasterContractDTO> CreateAsync(CreateContractRequest request);
        Task<IndustryStatsDTO> GetStatsByIndustry(ContractSearchCriteriaDTO criteria);
    }
}
