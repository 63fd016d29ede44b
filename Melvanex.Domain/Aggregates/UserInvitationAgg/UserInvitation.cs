/*
 * An invitation token issued to a user, with its creation time and a flag for whether it has been
 * used.
 */
using System;

namespace Melvanex.Domain.Aggregates.UserInvitationAgg
{
    public class UserInvitation
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public string Token { get; set; }

        public DateTime CreatedDate { get; set; }

        public bool IsUsed { get; set; }
    }
}
