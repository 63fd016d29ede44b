namespace Melvanex.Application.DTO.MarketAgg
{
    public class MarketDTO
    {
    }

    public class MarketRequest
    {
        public int Id { get; set; }
    }
}
