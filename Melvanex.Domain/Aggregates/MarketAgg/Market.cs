/*
 * A market, holding only an id and a name.
 */
namespace Melvanex.Domain.Aggregates.MarketAgg
{
    public class Market
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
