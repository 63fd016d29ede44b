namespace Melvanex.Application.DTO.FloorAgg
{
    public class FloorDTO
    {
    }

    public class FullFloorDTO
    {
    }

    public class UpdateFloorRequest
    {
    }
}
