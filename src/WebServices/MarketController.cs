/*
 * Exposes HTTP endpoints to create, update, delete, list, fetch and search markets, each handing
 * off to the injected IMarketService and returning its result. Create and Update follow the same
 * guard order. A null body is rejected first, then model-state errors are joined into one
 * BadRequestException message, and only after that is the service called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.MarketAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Market;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class MarketController : ApiController
    {
        private readonly IMarketService _marketService;

        public MarketController(IMarketService marketService)
        {
            _marketService = marketService;
        }

        // POST api/markets
        [HttpPost, Route("api/markets")]
        public async Task<MarketDTO> Create([FromBody] MarketRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }

            if (!ModelState.IsValid)
            {
                // All validation messages from every field are flattened and joined with ';'. For
                // example, errors 'Name is required' and 'Code too long' produce 'Market create
                // failed. Name is required;Code too long'.
                throw new BadRequestException($"Market create failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            return await _marketService.CreateAsync(request);
        }

        // PUT api/markets/{id}
        [HttpPut, Route("api/markets/{id:int}")]
        public async Task<MarketDTO> Update(int id, [FromBody] MarketRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }

            if (!ModelState.IsValid)
            {
                throw new BadRequestException($"Market update failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // Set after validation so the route id always overrides any Id in the body: PUT
            // api/markets/7 with Id 3 in the body updates market 7.
            request.Id = id;

            return await _marketService.UpdateAsync(request);
        }

        // DELETE api/markets/{id}
        [HttpDelete, Route("api/markets/{id:int}")]
        public async Task<HttpResponseMessage> Delete(int id)
        {
            await _marketService.DeleteAsync(id);

            // The 200 response is built only after DeleteAsync completes; if it throws, the
            // exception propagates instead.
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        // GET api/markets
        [HttpGet, Route("api/markets")]
        public async Task<IEnumerable<MarketDTO>> GetAll()
        {
            return await _marketService.GetAllAsync();
        }

        // GET api/markets/{id}
        [HttpGet, Route("api/markets/{id:int}")]
        public async Task<MarketDTO> Get(int id)
        {
            return await _marketService.GetAsync(id);
        }

        // GET api/markets/search?params
        [HttpGet, Route("api/markets/search")]
        public async Task<IEnumerable<MarketDTO>> SearchMarkets(string name = null, int? maxResults = null)
        {
            // Both filters are optional query parameters and reach the service as null when
            // omitted.
            return await _marketService.Search(name, maxResults);
        }
    }
}
