/*
 * Checks activities against the role of the user in IUserContext, using the role lists in
 * Activities.
 */
using System.Collections.Generic;
using System.Linq;
using Melvanex.Application.Context;
using Melvanex.Application.Exceptions;

namespace Melvanex.Application.Security
{
    /// <summary>
    /// Checks the current user's role against the activities it may perform.
    /// </summary>
    public class SecurityService : ISecurityService
    {
        private readonly IUserContext<int> _userContext;

        public SecurityService(IUserContext<int> userContext)
        {
            _userContext = userContext;
        }

        public IEnumerable<Activity> GetAllowedUIActivities()
        {
            var user = _userContext.User;
            // With no current user nothing is allowed; otherwise each activity whose list contains
            // the user's RoleId.
            return user == null ? Enumerable.Empty<Activity>() : Activities.All.Where(a => a.IsAllowedFor(user.RoleId));
        }

        public bool CanDo(Activity activity)
        {
            var user = _userContext.User;
            // Never returns false: a missing user or a role outside the activity's list throws
            // AppSecurityException, so callers use it as a guard.
            if (user == null || !activity.IsAllowedFor(user.RoleId))
                throw new AppSecurityException("Access denied");

            return true;
        }
    }
}
