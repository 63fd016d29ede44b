/*
 * Floor shapes: a numbered, named floor in an asset object and asset; the full form adds its
 * spaces and update adds nothing.
 */
using System.Collections.Generic;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.DTO.FloorAgg
{
    public class FloorDTO
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        public int AssetObjectId { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
    }

    public class FullFloorDTO : FloorDTO
    {
        public IEnumerable<SpaceDTO> Spaces { get; set; }
    }

    public class UpdateFloorRequest : FloorDTO
    {
    }
}
