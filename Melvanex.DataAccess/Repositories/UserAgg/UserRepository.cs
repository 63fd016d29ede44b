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
    }

    public class UserRepository : Repository<User>, IUserRepository
    {
        public UserRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public async Task<User> FindByEmailAsync(string email) =>
            (await GetWhereAsync("Email = @email COLLATE NOCASE", new { email })).FirstOrDefault();
    }
}
