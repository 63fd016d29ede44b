/*
 * Contract for the localized list of space types, implemented by SpaceTypeService and
 * CachedSpaceTypeService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.SpaceType
{
    public interface ISpaceTypeService
    {
        Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync();
    }
}
