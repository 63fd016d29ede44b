using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketAgg;

namespace Melvanex.Application.Services.Market
{
    public class MarketService : IMarketService
    {
        public Task<MarketDTO> CreateAsync(MarketRequest request) => throw new NotImplementedException();

        public Task<MarketDTO> UpdateAsync(MarketRequest request) => throw new NotImplementedException();

        public Task DeleteAsync(int id) => throw new NotImplementedException();

        public Task<IEnumerable<MarketDTO>> GetAllAsync() => throw new NotImplementedException();

        public Task<MarketDTO> GetAsync(int id) => throw new NotImplementedException();

        public Task<IEnumerable<MarketDTO>> Search(string name, int? maxResults) => throw new NotImplementedException();
    }
}
