/*
 * A numbered, named floor inside one building (AssetObjectId) of an asset.
 */
namespace Melvanex.Domain.Aggregates.FloorAgg
{
    public class Floor
    {
        public int Id { get; set; }

        public int AssetId { get; set; }

        public int AssetObjectId { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }
    }
}
