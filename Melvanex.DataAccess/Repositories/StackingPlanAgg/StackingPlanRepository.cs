/*
 * Repository over Floor rows; its interface declares no members, so callers holding the interface
 * reach nothing through it.
 */
using Melvanex.Domain.Aggregates.FloorAgg;

namespace Melvanex.DataAccess.Repositories.StackingPlanAgg
{
    public interface IStackingPlanRepository
    {
    }

    public class StackingPlanRepository : Repository<Floor>, IStackingPlanRepository
    {
        public StackingPlanRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
