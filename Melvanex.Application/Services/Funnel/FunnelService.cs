/*
 * Builds deal funnel statistics from one repository call. The asset, market and city filters are
 * passed as an object with the properties AssetIds, Markets and Cities, and the per-stage counts
 * it returns are placed in the DTO's Stages.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.FunnelAgg;
using Melvanex.DataAccess.Repositories.FunnelAgg;

namespace Melvanex.Application.Services.Funnel
{
    public class FunnelService : IFunnelService
    {
        private readonly IFunnelRepository _funnel;

        public FunnelService(IFunnelRepository funnel)
        {
            _funnel = funnel;
        }

        public async Task<FunnelDealStatsDTO> GetDealStats(int[] assetIds, int[] markets, string[] cities) => new FunnelDealStatsDTO
        {
            Stages = await _funnel.CountByStageAsync<DealStageCountDTO>(new { AssetIds = assetIds, Markets = markets, Cities = cities })
        };
    }
}
