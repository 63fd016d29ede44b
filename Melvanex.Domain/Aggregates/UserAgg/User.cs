/*
 * An ASP.NET Identity user keyed by int, carrying its role, broker, locale and lockout state.
 */
using System;
using Microsoft.AspNet.Identity;

namespace Melvanex.Domain.Aggregates.UserAgg
{
    public class User : IUser<int>
    {
        public int Id { get; set; }

        /// <summary>
        /// UserName and Email are one field: setting either sets both, so Identity's user-name
        /// lookups work on the email.
        /// </summary>
        public string UserName { get { return Email; } set { Email = value; } }

        public string Email { get; set; }

        public string PasswordHash { get; set; }

        public string SecurityStamp { get; set; }

        public string DisplayName { get; set; }

        public int RoleId { get; set; }

        public int? BrokerId { get; set; }

        public int LocaleId { get; set; } = 1;

        public bool IsActive { get; set; }

        public bool LockoutEnabled { get; set; }

        public DateTime? LockoutEndDateUtc { get; set; }

        public int AccessFailedCount { get; set; }

        public DateTime? InvalidateTokenTimestamp { get; set; }

        /// <summary>
        /// Locked only while LockoutEndDateUtc is in the future; an end a minute ago, or null,
        /// means unlocked. LockoutEnabled is not checked here.
        /// </summary>
        public bool IsLocked() => LockoutEndDateUtc.HasValue && LockoutEndDateUtc.Value > DateTime.UtcNow;
    }
}
