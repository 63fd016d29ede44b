/*
 * Builds a parameter object from the filters and asks the repository for rollover rows shaped as
 * RolloverDTO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.RolloverAgg;
using Melvanex.DataAccess.Repositories.RolloverAgg;

namespace Melvanex.Application.Services.Rollover
{
    public class RolloverService : IRolloverService
    {
        private readonly IRolloverRepository _rollover;

        public RolloverService(IRolloverRepository rollover)
        {
            _rollover = rollover;
        }

        /// <summary>
        /// Status is fixed to InPlace, so only contracts in that state are counted, whatever
        /// filters the caller sends.
        /// </summary>
        public Task<IEnumerable<RolloverDTO>> CalculateAsync(int[] assetIds, string[] cities, int[] markets) =>
            _rollover.CalculateAsync<RolloverDTO>(new { AssetIds = assetIds, Cities = cities, Markets = markets, Status = ContractSearchStatus.InPlace });
    }
}
