/*
 * Serves marketplace client searches for active, past and all clients, plus one client's full
 * record. The three search actions take the same short query names and build the same
 * MarketplaceClientSearchCriteriaDTO. Each one differs only in the service method it calls. Paging
 * and sort defaults are set in the action signatures, so the service always gets a page number, a
 * page size, a sort field and a sort direction.
 */
using System;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.Services;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.Services.Marketplace;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class MarketplaceClientController : ApiController
    {
        private readonly IMarketplaceClientService _marketplaceService;

        public MarketplaceClientController(IMarketplaceClientService marketplaceService)
        {
            _marketplaceService = marketplaceService;
        }

        [HttpGet]
        [Route("api/marketplace/clients/active")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<MarketplaceClientDTO>> GetMarketplaceActiveClients(
            [FromUri] int[] ind = null
            , [FromUri] int[] assets = null
            , [FromUri] int[] mr = null
            , [FromUri] string[] ct = null
            , int pg = 1, int ps = 10
            , string srt = "name", int? ord = 0)
        {
            // Maps the short query names to criteria fields: ind to Industries, assets to Assets,
            // mr to Markets, ct to Cities, pg to PageNumber, ps to PageSize and srt to SortBy.
            // Array filters stay null when left out. An empty ord binds to null and becomes
            // direction 0. With no query at all, the criteria ask for page 1 of 10, sorted by
            // "name" with direction 0.
            var searchCriteria = new MarketplaceClientSearchCriteriaDTO
            {
                Industries = ind,
                Assets = assets,
                PageNumber = pg,
                PageSize = ps,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };
            return await _marketplaceService.GetMarketplaceActiveClients(searchCriteria);
        }
        
        [HttpGet]
        [Route("api/marketplace/clients/past")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<MarketplaceClientDTO>> GetMarketplacePastClients(
            [FromUri] int[] ind = null
            , [FromUri] int[] assets = null
            , [FromUri] int[] mr = null
            , [FromUri] string[] ct = null
            , int pg = 1, int ps = 10
            , string srt = "name", int? ord = 0)
        {
            // Builds the same criteria as the active search, so any change to the query mapping
            // has to be made in all three search actions.
            var searchCriteria = new MarketplaceClientSearchCriteriaDTO
            {
                Industries = ind,
                Assets = assets,
                PageNumber = pg,
                PageSize = ps,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };
            // Only this call differs from the active search, so past clients come from the same
            // filters and paging.
            return await _marketplaceService.GetMarketplacePastClients(searchCriteria);
        }

        [HttpGet]
        [Route("api/marketplace/clients/all")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<MarketplaceClientDTO>> GetMarketplaceAllClients(
            [FromUri] int[] ind = null
            , [FromUri] int[] assets = null, [FromUri] int[] mr = null
            , [FromUri] string[] ct = null, int pg = 1
            , int ps = 10, string srt = "name", int? ord = 0)
        {
            // Same mapping again; pg and ps keep their defaults of 1 and 10 when left out.
            var searchCriteria = new MarketplaceClientSearchCriteriaDTO
            {
                Industries = ind,
                Assets = assets,
                PageNumber = pg,
                PageSize = ps,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };
            return await _marketplaceService.GetMarketplaceAllClients(searchCriteria);
        }
        
        [HttpGet]
        [Route("api/marketplace/clients/{clientId:int}/full")]
        public async System.Threading.Tasks.Task<FullMarketplaceClientDTO> GetFullMarketplaceClient(int clientId)
        {
            // The route accepts only an integer clientId; other values do not match this route.
            // The service decides what is returned for an unknown id.
            return await _marketplaceService.GetMarketplaceClientById(clientId);
        }

    }
}
