using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.DTO.GlobalStatsAgg
{
    public class GlobalStatsDTO : SpaceStatsDTO
    {
    }

    public class TenantsGlobalStatsDTO
    {
    }

    public class ActiveDealsGlobalStatsDTO
    {
    }

    public class ExecutedDealsGlobalStatsDTO
    {
    }

    public class DeadDealsGlobalStatsDTO
    {
    }

    public class ActiveTenantsGlobalStatsDTO
    {
    }

    public class GlobalStatsCriteria
    {
        public int[] AssetIds { get; set; }
        public int[] MarketIds { get; set; }
        public string[] Cities { get; set; }
    }
}
