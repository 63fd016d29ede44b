using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.IndustryAgg;

namespace Melvanex.Application.Services.Industry
{
    public class IndustryService : IIndustryService
    {
        public Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations() => throw new NotImplementedException();
    }
}
