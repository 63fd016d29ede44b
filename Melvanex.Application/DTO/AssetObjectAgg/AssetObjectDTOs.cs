namespace Melvanex.Application.DTO.AssetObjectAgg
{
    public class AssetObjectDTO
    {
    }

    public class FullAssetObjectDTO
    {
    }

    public class AssetObjectDealDTO
    {
    }

    public class CreateAssetObjectRequest
    {
    }

    public class UpdateAssetObjectRequest
    {
    }
}
