/*
 * Maps the Role entity to the Role table, with its columns taken from AutoMap.
 */
using DapperExtensions.Mapper;
using Melvanex.Domain.Aggregates.RoleAgg;

namespace Melvanex.DataAccess.Mappings
{
    public class RoleMapper : ClassMapper<Role>
    {
        public RoleMapper()
        {
            Table("Role");
            AutoMap();
        }
    }
}
