/*
 * A stacking plan as the floors, each with its spaces.
 */
using System.Collections.Generic;
using Melvanex.Application.DTO.FloorAgg;

namespace Melvanex.Application.DTO.StackingPlanAgg
{
    public class StackingPlanDTO
    {
        public IEnumerable<FullFloorDTO> Floors { get; set; }
    }
}
