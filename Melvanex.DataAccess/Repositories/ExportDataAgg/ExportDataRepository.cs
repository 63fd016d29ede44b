/*
 * A repository over deals with only the base CRUD; its interface declares no members.
 */
using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.ExportDataAgg
{
    public interface IExportDataRepository
    {
    }

    public class ExportDataRepository : Repository<Deal>, IExportDataRepository
    {
        public ExportDataRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
