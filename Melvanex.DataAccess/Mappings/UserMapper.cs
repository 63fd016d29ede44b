using DapperExtensions.Mapper;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.DataAccess.Mappings
{
    /// <summary>
    /// UserName is Email under another name, not a column.
    /// </summary>
    public class UserMapper : ClassMapper<User>
    {
        public UserMapper()
        {
            Table("User");
            Map(x => x.UserName).Ignore();
            AutoMap();
        }
    }
}
