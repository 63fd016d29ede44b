namespace Melvanex.Application.DTO.StackingPlanAgg
{
    public class StackingPlanDTO
    {
    }
}
