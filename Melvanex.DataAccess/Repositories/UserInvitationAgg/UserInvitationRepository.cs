/*
 * Finds a user invitation by its token, adding this one query to the generic repository.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Domain.Aggregates.UserInvitationAgg;

namespace Melvanex.DataAccess.Repositories.UserInvitationAgg
{
    public interface IUserInvitationRepository : IRepository<UserInvitation>
    {
        Task<UserInvitation> GetByTokenAsync(string token);
    }

    public class UserInvitationRepository : Repository<UserInvitation>, IUserInvitationRepository
    {
        public UserInvitationRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// Returns null when no row has the token; if several rows share it, the first one
        /// GetWhereAsync yields is taken.
        /// </summary>
        public async Task<UserInvitation> GetByTokenAsync(string token) =>
            (await GetWhereAsync("Token = @token", new { token })).FirstOrDefault();
    }
}
