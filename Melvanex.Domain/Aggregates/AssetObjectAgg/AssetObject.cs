namespace Melvanex.Domain.Aggregates.AssetObjectAgg
{
    /// <summary>
    /// A building or tower of an asset.
    /// </summary>
    public class AssetObject
    {
        public int Id { get; set; }

        public int AssetId { get; set; }

        public string Name { get; set; }

        public bool IsHidden { get; set; }
    }
}
