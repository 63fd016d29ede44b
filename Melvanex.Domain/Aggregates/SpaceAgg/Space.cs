/*
 * A leasable space on a floor of a building of an asset, with its area, an optional asking price
 * and flags for availability and archiving, plus space type names per locale.
 */
namespace Melvanex.Domain.Aggregates.SpaceAgg
{
    public class Space
    {
        public int Id { get; set; }

        public int AssetId { get; set; }

        public int AssetObjectId { get; set; }

        public int FloorId { get; set; }

        public int SpaceTypeId { get; set; }

        public string Name { get; set; }

        public decimal Area { get; set; }

        public decimal? AskingPrice { get; set; }

        /// <summary>
        /// Defaults to true, so a newly constructed space counts as available until it is set
        /// otherwise.
        /// </summary>
        public bool IsAvailable { get; set; } = true;

        public bool IsArchived { get; set; }
    }

    public class SpaceTypeLocale
    {
        public int Id { get; set; }

        public int SpaceTypeId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
