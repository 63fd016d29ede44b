using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealStage
{
    public class DealStageService : IDealStageService
    {
        public Task<IEnumerable<DealStageDTO>> GetLocalizedDealStages() => throw new NotImplementedException();
    }
}
