using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.SpaceType
{
    public class SpaceTypeService : ISpaceTypeService
    {
        public Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync() => throw new NotImplementedException();
    }
}
