/*
 * Contract for listing the current user's activities and checking one.
 */
using System.Collections.Generic;

namespace Melvanex.Application.Security
{
    public interface ISecurityService
    {
        IEnumerable<Activity> GetAllowedUIActivities();

        bool CanDo(Activity activity);
    }
}
