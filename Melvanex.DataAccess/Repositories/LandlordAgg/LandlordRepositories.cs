/*
 * Gives landlords and asset-landlord rows the base CRUD from Repository; each repository only
 * passes its connection string name to the base constructor.
 */
using Melvanex.Domain.Aggregates.LandlordAgg;

namespace Melvanex.DataAccess.Repositories.LandlordAgg
{
    public interface ILandlordRepository : IRepository<Landlord>
    {
    }

    public class LandlordRepository : Repository<Landlord>, ILandlordRepository
    {
        public LandlordRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IAssetLandlordRepository : IRepository<AssetLandlord>
    {
    }

    public class AssetLandlordRepository : Repository<AssetLandlord>, IAssetLandlordRepository
    {
        public AssetLandlordRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
