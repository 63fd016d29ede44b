using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;

namespace Melvanex.Application.Services.SpaceType
{
    public class SpaceTypeService : ISpaceTypeService
    {
        private readonly ISpaceTypeLocaleRepository _spaceTypeLocaleRepository;
        private readonly IUserContext<int> _userContext;

        public SpaceTypeService(ISpaceTypeLocaleRepository spaceTypeLocaleRepository, IUserContext<int> userContext)
        {
            _spaceTypeLocaleRepository = spaceTypeLocaleRepository;
            _userContext = userContext;
        }

        public async Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync() =>
            (await _spaceTypeLocaleRepository.GetByLocaleAsync(_userContext.User.LocaleId)).Select(t => new SpaceTypeDTO { Id = t.SpaceTypeId, Name = t.Name }).ToList();
    }
}
