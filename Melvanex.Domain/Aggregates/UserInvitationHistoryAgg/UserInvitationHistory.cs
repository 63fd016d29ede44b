/*
 * Records that an invitation was sent to a user at SentDate.
 */
using System;

namespace Melvanex.Domain.Aggregates.UserInvitationHistoryAgg
{
    public class UserInvitationHistory
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public DateTime SentDate { get; set; }
    }
}
