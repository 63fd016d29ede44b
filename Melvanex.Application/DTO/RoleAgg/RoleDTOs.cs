/*
 * A role as an Id and a display name.
 */
namespace Melvanex.Application.DTO.RoleAgg
{
    public class RoleDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
