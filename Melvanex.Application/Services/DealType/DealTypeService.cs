using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealType
{
    public class DealTypeService : IDealTypeService
    {
        public Task<IEnumerable<DealTypeDTO>> GetLocalizedDealTypes() => throw new NotImplementedException();
    }
}
