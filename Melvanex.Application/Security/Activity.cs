using System;
using System.Linq;

namespace Melvanex.Application.Security
{
    /// <summary>
    /// A UI activity and the roles that may perform it.
    /// </summary>
    public class Activity
    {
        public Activity(string id, params int[] roleIds)
        {
            Id = new Guid(id);
            RoleIds = roleIds;
        }

        public Guid Id { get; }

        public int[] RoleIds { get; }

        public bool IsAllowedFor(int roleId) => RoleIds.Contains(roleId);
    }
}
