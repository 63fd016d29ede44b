using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.SpaceAgg;

namespace Melvanex.DataAccess.Repositories.SpaceAgg
{
    public interface ISpaceRepository : IRepository<Space>
    {
    }

    public class SpaceRepository : Repository<Space>, ISpaceRepository
    {
        public SpaceRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IFullSpaceRepository
    {
    }

    public class FullSpaceRepository : Repository<Space>, IFullSpaceRepository
    {
        public FullSpaceRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface ISpaceTypeLocaleRepository : IRepository<SpaceTypeLocale>
    {
        Task<IEnumerable<SpaceTypeLocale>> GetByLocaleAsync(int localeId);
    }

    public class SpaceTypeLocaleRepository : Repository<SpaceTypeLocale>, ISpaceTypeLocaleRepository
    {
        public SpaceTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<SpaceTypeLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }
}
