/*
 * Stores journal rows with base CRUD. MultiChange rows carry an EntityName and EntityId, and
 * Change rows point to them through MultiChangeId; GetHistoryAsync reads both together for one
 * entity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Domain.Aggregates.JournalAgg;

namespace Melvanex.DataAccess.Repositories.JournalAgg
{
    public interface IMultiChangeRepository : IRepository<MultiChange>
    {
        Task<IEnumerable<T>> GetHistoryAsync<T>(string entityName, int entityId);
    }

    public class MultiChangeRepository : Repository<MultiChange>, IMultiChangeRepository
    {
        public MultiChangeRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// Returns one row per Change of the entity, ordered by Change Id. A MultiChange that has
        /// no Change rows is dropped by the inner join.
        /// </summary>
        public Task<IEnumerable<T>> GetHistoryAsync<T>(string entityName, int entityId) => QueryAsync<T>("SELECT * FROM MultiChange m JOIN Change c ON c.MultiChangeId = m.Id " +
            "WHERE EntityName = @entityName AND EntityId = @entityId ORDER BY c.Id", new { entityName, entityId });
    }

    public interface IChangeRepository : IRepository<Change>
    {
    }

    public class ChangeRepository : Repository<Change>, IChangeRepository
    {
        public ChangeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
