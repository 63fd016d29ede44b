/*
 * Asset object shapes on one base with a required Name and a hidden flag: one form adds floors
 * with their spaces, one adds spaces directly, and create and update add no fields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.Application.DTO.FloorAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.DTO.AssetObjectAgg
{
    public class AssetObjectDTO
    {
        public int Id { get; set; }
        public int AssetId { get; set; }
        [Required]
        public string Name { get; set; }
        public bool IsHidden { get; set; }
    }

    public class FullAssetObjectDTO : AssetObjectDTO
    {
        /// <summary>
        /// Each floor carries its own spaces.
        /// </summary>
        public IEnumerable<FullFloorDTO> Floors { get; set; }
    }

    public class AssetObjectDealDTO : AssetObjectDTO
    {
        public IEnumerable<SpaceDTO> Spaces { get; set; }
    }

    public class CreateAssetObjectRequest : AssetObjectDTO
    {
    }

    public class UpdateAssetObjectRequest : AssetObjectDTO
    {
    }
}
