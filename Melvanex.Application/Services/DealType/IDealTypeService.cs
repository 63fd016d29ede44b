/*
 * Contract for fetching deal types in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealType
{
    public interface IDealTypeService
    {
        Task<IEnumerable<DealTypeDTO>> GetLocalizedDealTypes();
    }
}
