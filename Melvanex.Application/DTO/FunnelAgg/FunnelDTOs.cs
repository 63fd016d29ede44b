/*
 * Funnel stats reuse the per-stage deal counts with no extra fields.
 */
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.DTO.FunnelAgg
{
    public class FunnelDealStatsDTO : DealsStagesStatsDTO
    {
    }
}
