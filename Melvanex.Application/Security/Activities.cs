using System.Collections.Generic;

namespace Melvanex.Application.Security
{
    /// <summary>
    /// Every UI activity, grouped by area, with the roles allowed to perform it.
    /// </summary>
    public static class Activities
    {
        private const int AdministratorRole = 1;

        public static class Administrative
        {
            public static readonly Activity ReadCacheStats = new Activity("6f1c2a9e-3b7d-4e52-9a0c-1d8e4f7b2c31", AdministratorRole);
        }

        public static IEnumerable<Activity> All => new[] { Administrative.ReadCacheStats };
    }
}
