/*
 * Contract for reading all available locales as DTOs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LocaleAgg;

namespace Melvanex.Application.Services.Locale
{
    public interface ILocaleService
    {
        Task<IEnumerable<LocaleDTO>> GetLocalesAsync();
    }
}
