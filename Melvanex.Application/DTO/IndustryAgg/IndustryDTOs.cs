namespace Melvanex.Application.DTO.IndustryAgg
{
    public class IndustryDTO
    {
    }
}
