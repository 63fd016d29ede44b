/*
 * Contract stats per industry; IndustryId is nullable, so an item may carry no industry.
 */
using System.Collections.Generic;
using Melvanex.Application.DTO.ContractAgg;

namespace Melvanex.Application.DTO.IndustryStatsAgg
{
    public class IndustryStatsDTO
    {
        public IEnumerable<IndustryStatsItemDTO> Items { get; set; }
    }

    public class IndustryStatsItemDTO : ContractStatsDTO
    {
        public int? IndustryId { get; set; }
    }
}
