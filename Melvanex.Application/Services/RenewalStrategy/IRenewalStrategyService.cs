/*
 * Contract for the renewal strategies named in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public interface IRenewalStrategyService
    {
        Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies();
    }
}
