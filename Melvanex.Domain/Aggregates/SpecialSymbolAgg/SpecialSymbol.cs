namespace Melvanex.Domain.Aggregates.SpecialSymbolAgg
{
    /// <summary>
    /// A display symbol looked up by code, e.g. the currency or the area unit.
    /// </summary>
    public class SpecialSymbol
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Symbol { get; set; }
    }
}
