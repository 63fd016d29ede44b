/*
 * Gives SpecialSymbol rows the generic operations of Repository<T>, with no queries of its own,
 * using the named connection string.
 */
using Melvanex.Domain.Aggregates.SpecialSymbolAgg;

namespace Melvanex.DataAccess.Repositories.SpecialSymbolAgg
{
    public interface ISpecialSymbolRepository : IRepository<SpecialSymbol>
    {
    }

    public class SpecialSymbolRepository : Repository<SpecialSymbol>, ISpecialSymbolRepository
    {
        public SpecialSymbolRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
