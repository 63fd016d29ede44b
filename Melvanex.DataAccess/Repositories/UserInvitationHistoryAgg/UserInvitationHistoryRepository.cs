/*
 * Reads the invitation-sending history of one user, returning every UserInvitationHistory row that
 * carries that user id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Domain.Aggregates.UserInvitationHistoryAgg;

namespace Melvanex.DataAccess.Repositories.UserInvitationHistoryAgg
{
    public interface IUserInvitationHistoryRepository : IRepository<UserInvitationHistory>
    {
        Task<IEnumerable<UserInvitationHistory>> GetByUserAsync(int userId);
    }

    public class UserInvitationHistoryRepository : Repository<UserInvitationHistory>, IUserInvitationHistoryRepository
    {
        public UserInvitationHistoryRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// Returns all matching rows, or an empty sequence when there are none. The order is
        /// whatever GetWhereAsync gives; nothing here sorts by SentDate.
        /// </summary>
        public Task<IEnumerable<UserInvitationHistory>> GetByUserAsync(int userId) => GetWhereAsync("UserId = @userId", new { userId });
    }
}
