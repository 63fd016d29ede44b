using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.DataAccess.Repositories.ContractAgg;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public class RenewalStrategyService : IRenewalStrategyService
    {
        private readonly IRenewalStrategyLocaleRepository _strategies;
        private readonly IUserContext<int> _userContext;

        public RenewalStrategyService(IRenewalStrategyLocaleRepository strategies, IUserContext<int> userContext)
        {
            _strategies = strategies;
            _userContext = userContext;
        }

        public async Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies() => (await _strategies.GetByLocaleAsync(_userContext.User.LocaleId))
            .Select(s => new RenewalStrategyDTO { Id = s.RenewalStrategyId, Name = s.Name }).ToList();
    }
}
