/*
 * Dashboard totals reuse other shapes: space stats, contract stats and a single deal count that
 * executed and dead deals share. The criteria narrow by assets, markets and cities.
 */
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.DTO.GlobalStatsAgg
{
    public class GlobalStatsDTO : SpaceStatsDTO
    {
    }

    public class TenantsGlobalStatsDTO : ContractStatsDTO
    {
    }

    public class ActiveDealsGlobalStatsDTO
    {
        public int Count { get; set; }
    }

    public class ExecutedDealsGlobalStatsDTO : ActiveDealsGlobalStatsDTO
    {
    }

    public class DeadDealsGlobalStatsDTO : ActiveDealsGlobalStatsDTO
    {
    }

    public class ActiveTenantsGlobalStatsDTO : ContractStatsDTO
    {
    }

    public class GlobalStatsCriteria
    {
        public int[] AssetIds { get; set; }
        public int[] MarketIds { get; set; }
        public string[] Cities { get; set; }
    }
}
