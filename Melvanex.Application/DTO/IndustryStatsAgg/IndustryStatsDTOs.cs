namespace Melvanex.Application.DTO.IndustryStatsAgg
{
    public class IndustryStatsDTO
    {
    }
}
