/*
 * Repository for AssetObject rows that adds nothing to the generic Repository base, which is built
 * from a connection string name.
 */
using Melvanex.Domain.Aggregates.AssetObjectAgg;

namespace Melvanex.DataAccess.Repositories.AssetObjectAgg
{
    public interface IAssetObjectRepository : IRepository<AssetObject>
    {
    }

    public class AssetObjectRepository : Repository<AssetObject>, IAssetObjectRepository
    {
        public AssetObjectRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
