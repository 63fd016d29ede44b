/*
 * Gives roles the base CRUD and gives role names per locale: RoleLocaleRepository's
 * GetByLocaleAsync reads RoleId AS Id and Name from RoleLocale for one LocaleId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.RoleAgg;

namespace Melvanex.DataAccess.Repositories.RoleAgg
{
    public interface IRoleRepository : IRepository<Role>, IDisposable
    {
    }

    public class RoleRepository : Repository<Role>, IRoleRepository
    {
        public RoleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IRoleLocaleRepository : IRepository<RoleLocale>, ILocalizedRepository
    {
    }

    public class RoleLocaleRepository : LocalizedRepository<RoleLocale>, IRoleLocaleRepository
    {
        public RoleLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
