/*
 * Gives markets the base CRUD from Repository over the named connection string.
 */
using Melvanex.Domain.Aggregates.MarketAgg;

namespace Melvanex.DataAccess.Repositories.MarketAgg
{
    public interface IMarketRepository : IRepository<Market>
    {
    }

    public class MarketRepository : Repository<Market>, IMarketRepository
    {
        public MarketRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
