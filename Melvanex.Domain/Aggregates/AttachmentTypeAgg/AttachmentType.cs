/*
 * Attachment type names, with AttachmentTypeLocale holding a translated name for each type and
 * locale id.
 */
namespace Melvanex.Domain.Aggregates.AttachmentTypeAgg
{
    public class AttachmentType
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    public class AttachmentTypeLocale
    {
        public int Id { get; set; }

        public int AttachmentTypeId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
