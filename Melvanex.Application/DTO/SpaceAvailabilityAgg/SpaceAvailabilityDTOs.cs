/*
 * Space stats per asset, with its Id and name, and a request narrowing by assets, cities and
 * markets.
 */
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.DTO.SpaceAvailabilityAgg
{
    public class SpaceAvailabilityStatsDTO : SpaceStatsDTO
    {
        public int AssetId { get; set; }
        public string AssetName { get; set; }
    }

    public class SpaceAvailabilitySearchRequest
    {
        public int[] Assets { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }
}
