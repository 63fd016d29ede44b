/*
 * Invitation history: a list of items, each holding only the date it was sent.
 */
using System;
using System.Collections.Generic;

namespace Melvanex.Application.DTO.UserInvitationHistoryAgg
{
    public class UserInvitationHistoryDTO
    {
        public IEnumerable<UserInvitationHistoryItemDTO> Items { get; set; }
    }

    public class UserInvitationHistoryItemDTO
    {
        public DateTime SentDate { get; set; }
    }
}
