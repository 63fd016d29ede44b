/*
 * A landlord, optionally tied to a broker, plus AssetLandlord link rows that let an asset have
 * several landlords and a landlord several assets.
 */
namespace Melvanex.Domain.Aggregates.LandlordAgg
{
    public class Landlord
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int? BrokerId { get; set; }
    }

    public class AssetLandlord
    {
        public int Id { get; set; }

        public int AssetId { get; set; }

        public int LandlordId { get; set; }
    }
}
