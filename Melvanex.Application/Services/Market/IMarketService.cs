/*
 * Contract for creating, updating, deleting and reading markets, plus a name search capped by an
 * optional result count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketAgg;

namespace Melvanex.Application.Services.Market
{
    public interface IMarketService
    {
        Task<MarketDTO> CreateAsync(MarketRequest request);
        Task<MarketDTO> UpdateAsync(MarketRequest request);
        Task DeleteAsync(int id);
        Task<IEnumerable<MarketDTO>> GetAllAsync();
        Task<MarketDTO> GetAsync(int id);
        Task<IEnumerable<MarketDTO>> Search(string name, int? maxResults);
    }
}
