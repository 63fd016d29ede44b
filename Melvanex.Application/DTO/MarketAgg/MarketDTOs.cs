/*
 * A market with an Id and required Name; the request form adds nothing.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvanex.Application.DTO.MarketAgg
{
    public class MarketDTO
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
    }

    public class MarketRequest : MarketDTO
    {
    }
}
