namespace Melvanex.Application.DTO.SpaceAvailabilityAgg
{
    public class SpaceAvailabilityStatsDTO
    {
    }

    public class SpaceAvailabilitySearchRequest
    {
        public int[] Assets { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }
}
