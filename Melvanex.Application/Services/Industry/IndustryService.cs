using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.IndustryAgg;
using Melvanex.DataAccess.Repositories.IndustryAgg;

namespace Melvanex.Application.Services.Industry
{
    public class IndustryService : IIndustryService
    {
        private readonly IIndustryLocaleRepository _industryLocaleRepository;
        private readonly IUserContext<int> _userContext;

        public IndustryService(IIndustryLocaleRepository industryLocaleRepository, IUserContext<int> userContext)
        {
            _industryLocaleRepository = industryLocaleRepository;
            _userContext = userContext;
        }

        public async Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations() =>
            (await _industryLocaleRepository.GetByLocaleAsync(_userContext.User.LocaleId)).Select(i => new IndustryDTO { Id = i.IndustryId, Name = i.Name }).ToList();
    }
}
