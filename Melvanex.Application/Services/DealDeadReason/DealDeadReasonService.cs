using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealDeadReason
{
    public class DealDeadReasonService : IDealDeadReasonService
    {
        public Task<IEnumerable<DealDeadStageReasonDTO>> GetLocalizedDealDeadStageReasons() => throw new NotImplementedException();
    }
}
