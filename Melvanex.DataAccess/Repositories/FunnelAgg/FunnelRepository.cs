/*
 * Reuses DealRepository with ">=" as the stage comparison, so CountByStageAsync counts, for each
 * stage, the matching deals at that stage Id or a higher one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.DataAccess.Repositories.FunnelAgg
{
    public interface IFunnelRepository
    {
        Task<IEnumerable<T>> CountByStageAsync<T>(object criteria);
    }

    public class FunnelRepository : DealRepository, IFunnelRepository
    {
        public FunnelRepository(string connectionStringName) : base(connectionStringName, ">=")
        {
        }
    }
}
