namespace Melvanex.Application.DTO.FunnelAgg
{
    public class FunnelDealStatsDTO
    {
    }
}
