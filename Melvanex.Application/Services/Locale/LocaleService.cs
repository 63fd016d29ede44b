/*
 * Reads every locale from the repository and maps each one to a LocaleDTO; CachedLocaleService
 * calls this on a cache miss.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LocaleAgg;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.LocaleAgg;

namespace Melvanex.Application.Services.Locale
{
    public class LocaleService : ILocaleService
    {
        private readonly ILocaleRepository _localeRepository;
        private readonly ITypeAdapter _typeAdapter;

        public LocaleService(ILocaleRepository localeRepository, ITypeAdapter typeAdapter)
        {
            _localeRepository = localeRepository;
            _typeAdapter = typeAdapter;
        }

        public async Task<IEnumerable<LocaleDTO>> GetLocalesAsync()
        {
            var locales = await _localeRepository.GetAllAsync();
            // ToList runs the mapping once, so the result can be cached and enumerated repeatedly
            // without calling the adapter again.
            return locales.Select(_typeAdapter.Create<Domain.Aggregates.LocaleAgg.Locale, LocaleDTO>).ToList();
        }
    }
}
