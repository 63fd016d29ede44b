using Melvanex.Domain.Aggregates.RepresentativeAgg;

namespace Melvanex.DataAccess.Repositories.RepresentativeAgg
{
    public interface IRepresentativeRepository : IRepository<Representative>
    {
    }

    public class RepresentativeRepository : Repository<Representative>, IRepresentativeRepository
    {
        public RepresentativeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
