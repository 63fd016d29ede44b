/*
 * Fetches renewal strategy DTOs for the current user's locale through the shared localized lookup
 * base, with the renewal strategy locale repository as the source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.DataAccess.Repositories.ContractAgg;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public class RenewalStrategyService : LocalizedLookupService<RenewalStrategyDTO>, IRenewalStrategyService
    {
        public RenewalStrategyService(IRenewalStrategyLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies() => GetAsync();
    }
}
