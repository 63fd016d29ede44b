/*
 * Contract for reading the current user's settings.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.SettingsAgg;

namespace Melvanex.Application.Services.Settings
{
    public interface ISettingsService
    {
        Task<UserSettingsDTO> GetSettingsAsync();
    }
}
