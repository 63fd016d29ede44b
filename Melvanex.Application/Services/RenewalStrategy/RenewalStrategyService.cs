using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;

namespace Melvanex.Application.Services.RenewalStrategy
{
    public class RenewalStrategyService : IRenewalStrategyService
    {
        public Task<IEnumerable<RenewalStrategyDTO>> GetLocalizedRenewalStrategies() => throw new NotImplementedException();
    }
}
