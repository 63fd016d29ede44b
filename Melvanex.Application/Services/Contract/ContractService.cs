using System;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.IndustryStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;

namespace Melvanex.Application.Services.Contract
{
    public class ContractService : IContractService
    {
        public Task<ContractSearchResultDTO> FindByCriteriaAsync(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<ContractDTO> GetAsync(int contractId) => throw new NotImplementedException();

        public Task<ContractFullDTO> GetFullAsync(int contractId) => throw new NotImplementedException();

        public Task<ContractStatsDTO> GetStatsByCriteriaAsync(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<ContractDTO> UpdateSpaceContractAsync(UpdateSpaceContractRequest request) => throw new NotImplementedException();

        public Task<MasterContractDTO> CreateAsync(CreateContractRequest request) => throw new NotImplementedException();

        public Task<IndustryStatsDTO> GetStatsByIndustry(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();
    }
}
