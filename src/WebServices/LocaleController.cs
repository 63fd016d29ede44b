/*
 * Exposes the list of locales over a GET endpoint, returning whatever the locale service yields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.LocaleAgg;
using Melvanex.Application.Services.Locale;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// The class-level attribute puts every action here behind the bearer-token and invalidation
    /// check.
    /// </summary>
    [CustomAuthorize]
    public class LocaleController : ApiController
    {
        private readonly ILocaleService _localeService;

        public LocaleController(ILocaleService localeService)
        {
            _localeService = localeService;
        }

        [HttpGet]
        [Route("api/locales")]
        public async Task<IEnumerable<LocaleDTO>> GetLocales()
        {
            return await _localeService.GetLocalesAsync();
        }
    }
}
