using System;
using System.Threading.Tasks;
using Melvanex.Application.DTO.FunnelAgg;

namespace Melvanex.Application.Services.Funnel
{
    public class FunnelService : IFunnelService
    {
        public Task<FunnelDealStatsDTO> GetDealStats(int[] assetIds, int[] markets, string[] cities) => throw new NotImplementedException();
    }
}
