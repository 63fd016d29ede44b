namespace Melvanex.Application.DTO.LandlordAgg
{
    public class LandlordShortDTO
    {
    }

    public class CreateLandlordRequest
    {
    }
}
