namespace Melvanex.Domain.Aggregates.LocaleAgg
{
    public class Locale
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// The name of locale TargetLocaleId written in locale LocaleId.
    /// </summary>
    public class LocalizedLocale
    {
        public int Id { get; set; }

        public int TargetLocaleId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
