using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealDeadOutcome
{
    public class DealDeadOutcomeService : IDealDeadOutcomeService
    {
        public Task<IEnumerable<DealDeadStageOutcomeDTO>> GetLocalizedDealDeadStageOutcomes() => throw new NotImplementedException();
    }
}
