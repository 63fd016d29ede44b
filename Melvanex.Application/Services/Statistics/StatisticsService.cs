using System;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;

namespace Melvanex.Application.Services.Statistics
{
    public class StatisticsService : IStatisticsService
    {
        public Task<ActiveDealsGlobalStatsDTO> GetGlobalActiveDealsStats(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<ExecutedDealsGlobalStatsDTO> GetExecutedDealsStats(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<DeadDealsGlobalStatsDTO> GetDeadDealsStats(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<ActiveTenantsGlobalStatsDTO> GetActiveTenantsStats(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();
    }
}
