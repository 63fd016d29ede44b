namespace Melvanex.Application.DTO.MarketplaceAgg
{
    public class MarketplaceClientDTO
    {
    }

    public class FullMarketplaceClientDTO
    {
    }

    public class MarketplaceClientSearchCriteriaDTO
    {
        public int[] Industries { get; set; }
        public int[] Assets { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public int SortDirection { get; set; }
        public string[] Cities { get; set; }
        public int[] Markets { get; set; }
    }
}
