/*
 * Contract for fetching the industry list in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.IndustryAgg;

namespace Melvanex.Application.Services.Industry
{
    public interface IIndustryService
    {
        Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations();
    }
}
