namespace Melvanex.Application.DTO.AttachmentTypeAgg
{
    public class AttachmentTypeDTO
    {
    }
}
