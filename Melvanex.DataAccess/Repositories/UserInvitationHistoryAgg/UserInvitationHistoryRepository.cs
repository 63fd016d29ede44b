using Melvanex.Domain.Aggregates.UserInvitationHistoryAgg;

namespace Melvanex.DataAccess.Repositories.UserInvitationHistoryAgg
{
    public interface IUserInvitationHistoryRepository : IRepository<UserInvitationHistory>
    {
    }

    public class UserInvitationHistoryRepository : Repository<UserInvitationHistory>, IUserInvitationHistoryRepository
    {
        public UserInvitationHistoryRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
