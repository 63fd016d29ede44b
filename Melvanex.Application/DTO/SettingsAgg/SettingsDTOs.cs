/*
 * A user's settings: locale by Id and code, role, and optional broker.
 */
namespace Melvanex.Application.DTO.SettingsAgg
{
    public class UserSettingsDTO
    {
        public int LocaleId { get; set; }

        public string LocaleCode { get; set; }

        public int RoleId { get; set; }

        public int? BrokerId { get; set; }
    }
}
