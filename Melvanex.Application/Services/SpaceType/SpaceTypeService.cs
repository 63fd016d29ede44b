/*
 * Lists space types through the LocalizedLookupService base, which is built from the space type
 * locale repository and the user context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;

namespace Melvanex.Application.Services.SpaceType
{
    public class SpaceTypeService : LocalizedLookupService<SpaceTypeDTO>, ISpaceTypeService
    {
        public SpaceTypeService(ISpaceTypeLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync() => GetAsync();
    }
}
