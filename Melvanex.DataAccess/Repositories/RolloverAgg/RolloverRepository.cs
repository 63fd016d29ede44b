using Melvanex.Domain.Aggregates.ContractAgg;

namespace Melvanex.DataAccess.Repositories.RolloverAgg
{
    public interface IRolloverRepository
    {
    }

    public class RolloverRepository : Repository<Contract>, IRolloverRepository
    {
        public RolloverRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
