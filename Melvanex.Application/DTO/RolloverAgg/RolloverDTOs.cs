/*
 * Contract stats tagged with the year they belong to.
 */
using Melvanex.Application.DTO.ContractAgg;

namespace Melvanex.Application.DTO.RolloverAgg
{
    public class RolloverDTO : ContractStatsDTO
    {
        public int Year { get; set; }
    }
}
