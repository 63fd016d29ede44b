/*
 * Contract for counting deals per stage, filtered by assets, markets and cities.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.FunnelAgg;

namespace Melvanex.Application.Services.Funnel
{
    public interface IFunnelService
    {
        Task<FunnelDealStatsDTO> GetDealStats(int[] assetIds, int[] markets, string[] cities);
    }
}
