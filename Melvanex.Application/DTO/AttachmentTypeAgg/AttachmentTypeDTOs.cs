/*
 * An attachment type as an Id and a display name.
 */
namespace Melvanex.Application.DTO.AttachmentTypeAgg
{
    public class AttachmentTypeDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
