/*
 * An asset record with its address and city, optional market and broker links, an image address
 * and an archive flag.
 */
namespace Melvanex.Domain.Aggregates.AssetAgg
{
    public class Asset
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public int? MarketId { get; set; }

        public int? BrokerId { get; set; }

        public string ImageUrl { get; set; }

        public bool IsArchived { get; set; }
    }
}
