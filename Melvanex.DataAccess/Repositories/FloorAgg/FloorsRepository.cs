/*
 * Gives floors the base CRUD from Repository over the named connection string.
 */
using Melvanex.Domain.Aggregates.FloorAgg;

namespace Melvanex.DataAccess.Repositories.FloorAgg
{
    public interface IFloorsRepository : IRepository<Floor>
    {
    }

    public class FloorsRepository : Repository<Floor>, IFloorsRepository
    {
        public FloorsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
