using Melvanex.Domain.Aggregates.JournalAgg;

namespace Melvanex.DataAccess.Repositories.JournalAgg
{
    public interface IMultiChangeRepository : IRepository<MultiChange>
    {
    }

    public class MultiChangeRepository : Repository<MultiChange>, IMultiChangeRepository
    {
        public MultiChangeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IChangeRepository : IRepository<Change>
    {
    }

    public class ChangeRepository : Repository<Change>, IChangeRepository
    {
        public ChangeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
