/*
 * Roles by name, plus RoleLocale rows that give a role a translated name for each locale id.
 */
namespace Melvanex.Domain.Aggregates.RoleAgg
{
    public class Role
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    public class RoleLocale
    {
        public int Id { get; set; }

        public int RoleId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
