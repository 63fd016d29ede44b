namespace Melvanex.Application.DTO.UserInvitationHistoryAgg
{
    public class UserInvitationHistoryDTO
    {
    }

    public class UserInvitationHistoryItemDTO
    {
    }
}
