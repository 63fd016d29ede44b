/*
 * An industry's name in one locale, keyed by industry id and locale id.
 */
namespace Melvanex.Domain.Aggregates.IndustryAgg
{
    public class IndustryLocale
    {
        public int Id { get; set; }

        public int IndustryId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
