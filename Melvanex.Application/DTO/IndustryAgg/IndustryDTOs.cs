/*
 * An industry as an Id and a display name.
 */
namespace Melvanex.Application.DTO.IndustryAgg
{
    public class IndustryDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
