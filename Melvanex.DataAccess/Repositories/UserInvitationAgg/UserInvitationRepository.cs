using Melvanex.Domain.Aggregates.UserInvitationAgg;

namespace Melvanex.DataAccess.Repositories.UserInvitationAgg
{
    public interface IUserInvitationRepository : IRepository<UserInvitation>
    {
    }

    public class UserInvitationRepository : Repository<UserInvitation>, IUserInvitationRepository
    {
        public UserInvitationRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
