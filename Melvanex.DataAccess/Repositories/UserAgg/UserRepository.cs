/*
 * Looks up users by email and searches them by name or email text, optionally within one broker,
 * on top of the generic Repository<User> queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.DataAccess.Repositories.UserAgg
{
    public interface IUserRepository : IRepository<User>, IDisposable
    {
        Task<User> FindByEmailAsync(string email);
        Task<IEnumerable<User>> SearchAsync(string name, int? brokerId);
    }

    public class UserRepository : Repository<User>, IUserRepository
    {
        public UserRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// COLLATE NOCASE makes the match ignore case. With several matches the first is returned;
        /// with none, null.
        /// </summary>
        public async Task<User> FindByEmailAsync(string email) =>
            (await GetWhereAsync("Email = @email COLLATE NOCASE", new { email })).FirstOrDefault();

        /// <summary>
        /// A null brokerId turns the broker filter off. For example, name "ann" matches "Joanna" in
        /// either column. A null or empty name gives "%%", which matches every non-null value.
        /// </summary>
        public Task<IEnumerable<User>> SearchAsync(string name, int? brokerId) =>
            GetWhereAsync("(DisplayName LIKE @like OR Email LIKE @like) AND (@brokerId IS NULL OR BrokerId = @brokerId)", new { like = $"%{name}%", brokerId });
    }
}
