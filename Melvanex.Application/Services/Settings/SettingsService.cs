/*
 * Combines the user context with a locale lookup to report the current user's locale, role and
 * broker.
 */
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.SettingsAgg;
using Melvanex.DataAccess.Repositories.LocaleAgg;

namespace Melvanex.Application.Services.Settings
{
    /// <summary>
    /// The signed-in user's settings.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private readonly IUserContext<int> _userContext;
        private readonly ILocaleRepository _localeRepository;

        public SettingsService(IUserContext<int> userContext, ILocaleRepository localeRepository)
        {
            _userContext = userContext;
            _localeRepository = localeRepository;
        }

        public async Task<UserSettingsDTO> GetSettingsAsync()
        {
            // User is read once, so every field comes from the same object.
            var user = _userContext.User;
            // A missing locale does not fail the call: LocaleCode is left null while LocaleId
            // still carries the user's value.
            var locale = await _localeRepository.GetAsync(user.LocaleId);
            return new UserSettingsDTO
            {
                LocaleId = user.LocaleId,
                LocaleCode = locale?.Code,
                RoleId = user.RoleId,
                BrokerId = user.BrokerId
            };
        }
    }
}
