namespace Melvanex.Application.DTO.RolloverAgg
{
    public class RolloverDTO
    {
    }
}
