using Melvanex.Domain.Aggregates.AssetAgg;

namespace Melvanex.DataAccess.Repositories.AssetAgg
{
    public interface IAssetRepository : IRepository<Asset>
    {
    }

    public class AssetRepository : Repository<Asset>, IAssetRepository
    {
        public AssetRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IAssetStatisticsRepository
    {
    }

    public class AssetStatisticsRepository : Repository<Asset>, IAssetStatisticsRepository
    {
        public AssetStatisticsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
