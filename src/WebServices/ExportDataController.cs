/*
 * Provides HTTP GET endpoints that turn query-string filters into search-criteria objects, ask the
 * export service for a spreadsheet stream, and return that stream to the caller as a downloadable
 * .xlsx attachment. Every action follows the same path: bind the query parameters, copy them into
 * a deal, space, contract or marketplace-client criteria DTO, await one IExportDataService method,
 * then wrap the returned stream in an HttpResponseMessage with attachment headers and a fixed file
 * name. The only state the actions share is the injected service, and no action keeps anything
 * between requests. Within each of the four families the actions build identical criteria and
 * differ only in the service method called and the file name sent.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Services.ExportData;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Placed on the class, so this attribute applies to every export action below, and none of
    /// them adds its own authorization attribute.
    /// </summary>
    [Provider.CustomAuthorize]
    public class ExportDataController : ApiController
    {
        /// <summary>
        /// The only dependency. It is set once in the constructor and read by every action; the
        /// controller never replaces it.
        /// </summary>
        private readonly IExportDataService _exportDataService;

        /// <summary>
        /// The Web API dependency resolver supplies the service. The value is stored without a
        /// check, so a null service would only surface when an action first calls it.
        /// </summary>
        public ExportDataController(IExportDataService exportDataService)
        {
            _exportDataService = exportDataService;
        }

        /// <summary>
        /// Query keys bind by name, and a repeated key fills an array. For example,
        /// ?agte=100&amp;alte=500&amp;ot=2&amp;ot=5&amp;ord=1 gives agte 100, alte 500, ot [2, 5],
        /// srt "name" from its default, and ord 1.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/activedeals")]
        public async Task<HttpResponseMessage> ExportActiveDeals(int? agte = null, int? alte = null
            , [FromUri] int[] assetIds = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // Each query value is copied across unchanged. agte and alte become the area range, ot
            // becomes SpaceTypes and ind becomes Industries. Range and array filters that were
            // left out stay null here, so the service gets them as unset.
            var dealSearchCriteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                AssetIds = assetIds,
                Cities = ct,
                Markets = mr
            };

            // The stream is awaited before any response is built. If the service throws, no
            // HttpResponseMessage is created and the exception goes to the Web API pipeline.
            var stream = await _exportDataService.ExportActiveDealData(dealSearchCriteria);

            // StreamContent takes ownership of the stream, so disposing the response or its
            // content disposes the stream as well. The action never disposes it itself.
            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            // The "attachment" disposition tells browsers to save the body as a file rather than
            // show it inline.
            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            // Clients see this fixed name. The space in it means the header value has to carry the
            // name in quoted form.
            result.Content.Headers.ContentDisposition.FileName = "Active Deals.xlsx";
            // The generic binary type is used instead of a spreadsheet-specific type, so clients
            // go by the disposition and the .xlsx extension to decide how to open the file.
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            // Reading Length requires a seekable stream, and a non-seekable one throws
            // NotSupportedException here. StreamContent also sends from the stream's current
            // position, so the service must return the stream positioned at its start for this
            // length to match the bytes sent.
            result.Content.Headers.ContentLength = stream.Length;

            // The stream is still open at this point. Web API reads it while it writes the
            // response body.
            return result;
        }

        /// <summary>
        /// Takes the same parameters, with the same defaults, as the active-deals export.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/executeddeals")]
        public async Task<HttpResponseMessage> ExportExecutedDeals(int? agte = null, int? alte = null
            , [FromUri] int[] assetIds = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // This is the same mapping as the active-deals criteria, so a change to one deal
            // export has to be repeated in the other two to keep them alike.
            var dealSearchCriteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                AssetIds = assetIds,
                Cities = ct,
                Markets = mr
            };

            // The service call is the only thing that chooses which deals end up in this file. The
            // criteria object is identical across the three deal exports.
            var stream = await _exportDataService.ExportExecutedDealData(dealSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Executed Deals.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// The third deal export takes the same parameters and builds the same criteria. Only its
        /// service method and file name differ.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/deaddeals")]
        public async Task<HttpResponseMessage> ExportDeadDeals(int? agte = null, int? alte = null
            , [FromUri] int[] assetIds = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // ord has the same null-to-0 fallback as the other deal exports, so SortDirection
            // always holds a number.
            var dealSearchCriteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                AssetIds = assetIds,
                Cities = ct,
                Markets = mr
            };

            // Any filtering for dead deals is left to this service method. Nothing in the
            // controller adds it.
            var stream = await _exportDataService.ExportDeadDealData(dealSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Dead Deals.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// This is the widest signature in the controller. av defaults to 1, st defaults to null
        /// and srt defaults to "unit". The paired gte/lte parameters form inclusive-looking ranges
        /// for area, asking price, in-place price, expiration date and floor, and the controller
        /// does not check that either bound is below the other.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/allunits")]
        public async Task<HttpResponseMessage> ExportAllUnits([FromUri] int[] assets = null, int? av = 1, int? st = null, int? agte = null, int? alte = null, int? apgte = null, int? aplte = null, int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "unit", int? ord = 0)
        {
            // The casts turn plain integers into enum values without checking that the number
            // names a member, so any int reaches the service unchanged. Availability falls back to
            // Available only when av arrives null. Otherwise the default of 1 is used, cast to
            // SpaceSearchAvailabilities. Status stays null when st is left out.
            var spaceSearchCriteria = new SpaceSearchCriteriaRequest()
            {
                AreaFrom = agte,
                AreaTo = alte,
                AskingPriceFrom = apgte,
                AskingPriceTo = aplte,
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ContractExpirationDateFrom = expgte,
                ContractExpirationDateTo = explte,
                FloorFrom = fgte,
                FloorTo = flte,
                Towers = twr,
                OfficeTypes = ot,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Availability = (SpaceSearchAvailabilities?)av ?? SpaceSearchAvailabilities.Available,
                Status = (SpaceSearchStatuses?)st,
                AssetIds = assets,
                Cities = ct,
                Markets = mr
            };

            // This export uses the whole space criteria, including whatever availability av
            // selected.
            var stream = await _exportDataService.ExportAllUnitsData(spaceSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "All Units.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// Takes the same parameters and defaults as the all-units export. The criteria built here
        /// match it field for field.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/availableunits")]
        public async Task<HttpResponseMessage> ExportAvailableUnits([FromUri] int[] assets = null, int? av = 1, int? st = null, int? agte = null, int? alte = null, int? apgte = null, int? aplte = null, int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "unit", int? ord = 0)
        {
            // av is still honoured here, so a caller can send an availability value that differs
            // from what this endpoint's name suggests. Any narrowing is up to the service method.
            var spaceSearchCriteria = new SpaceSearchCriteriaRequest()
            {
                AreaFrom = agte,
                AreaTo = alte,
                AskingPriceFrom = apgte,
                AskingPriceTo = aplte,
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ContractExpirationDateFrom = expgte,
                ContractExpirationDateTo = explte,
                FloorFrom = fgte,
                FloorTo = flte,
                Towers = twr,
                OfficeTypes = ot,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Availability = (SpaceSearchAvailabilities?)av ?? SpaceSearchAvailabilities.Available,
                Status = (SpaceSearchStatuses?)st,
                AssetIds = assets,
                Cities = ct,
                Markets = mr
            };

            // Only this call tells this export apart from the all-units and unavailable-units
            // exports. They receive the same criteria object.
            var stream = await _exportDataService.ExportAvailabilitiesData(spaceSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Availabilities.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// Same signature as the other unit exports. Note that av still defaults to 1 on this
        /// unavailable-units route.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/unavailableunits")]
        public async Task<HttpResponseMessage> ExportUnAvailableUnits([FromUri] int[] assets = null, int? av = 1, int? st = null, int? agte = null, int? alte = null, int? apgte = null, int? aplte = null, int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "unit", int? ord = 0)
        {
            // This is the same mapping as the other two unit exports, so an unknown st or av
            // integer passes through as a raw enum value here too.
            var spaceSearchCriteria = new SpaceSearchCriteriaRequest()
            {
                AreaFrom = agte,
                AreaTo = alte,
                AskingPriceFrom = apgte,
                AskingPriceTo = aplte,
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ContractExpirationDateFrom = expgte,
                ContractExpirationDateTo = explte,
                FloorFrom = fgte,
                FloorTo = flte,
                Towers = twr,
                OfficeTypes = ot,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Availability = (SpaceSearchAvailabilities?)av ?? SpaceSearchAvailabilities.Available,
                Status = (SpaceSearchStatuses?)st,
                AssetIds = assets,
                Cities = ct,
                Markets = mr
            };

            // The selection of unavailable units rests wholly on this service method.
            var stream = await _exportDataService.ExportUnavailabilitiesData(spaceSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Unavailabilities.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// st defaults to 0 here, unlike the unit exports where it defaults to null. The string
        /// name filter exists only on the contract exports.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/inplacecontracts")]
        public async Task<HttpResponseMessage> ExportInPlaceContracts([FromUri] int[] assets = null, int? st = 0
            , int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, DateTime? stgte = null, DateTime? stlte = null, string name = null
            , [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // Unlike the unit exports, Status always receives a value, so a missing st becomes
            // InPlace.
            var contractSearchCriteria = new ContractSearchCriteriaDTO()
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name,
                Markets = mr,
                Cities = ct
            };

            // The contract criteria go to the in-place export. Whatever Status was set to, the
            // service decides how far it applies.
            var stream = await _exportDataService.ExportInPlaceContractsData(contractSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "InPlace Contracts.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// Same parameters and defaults as the in-place contracts export.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/incomingcontracts")]
        public async Task<HttpResponseMessage> ExportInComingContracts([FromUri] int[] assets = null, int? st = 0
            , int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, DateTime? stgte = null, DateTime? stlte = null, string name = null
            , [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // This mapping matches the in-place export exactly, including the InPlace fallback
            // used when st arrives null, even though this route serves incoming contracts.
            var contractSearchCriteria = new ContractSearchCriteriaDTO()
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name,
                Markets = mr,
                Cities = ct
            };

            // Only the service method and the file name make this export different from the other
            // contract exports.
            var stream = await _exportDataService.ExportInComingContractsData(contractSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "InComing Contracts.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }


        /// <summary>
        /// Same signature as the other contract exports. The stgte and stlte pair becomes the
        /// start-date range, and expgte and explte become the expiry range.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/expiredcontracts")]
        public async Task<HttpResponseMessage> ExportExpiredContracts([FromUri] int[] assets = null, int? st = 0
            , int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, DateTime? stgte = null, DateTime? stlte = null, string name = null
            , [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // Example: ?expgte and explte given with assets=4 and name=abc yield ExpiresFrom and
            // ExpiresTo from those dates, AssetIds [4], Name "abc", and the other ranges null.
            var contractSearchCriteria = new ContractSearchCriteriaDTO()
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name,
                Markets = mr,
                Cities = ct
            };

            // The expired-contract selection is done by this service method, not by the criteria
            // built above.
            var stream = await _exportDataService.ExportExpiredContractsData(contractSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Expired Contracts.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// This is the last of the four contract exports. It shares their parameters and defaults.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/archivedcontracts")]
        public async Task<HttpResponseMessage> ExportArchivedContracts([FromUri] int[] assets = null, int? st = 0
            , int? ipgte = null, int? iplte = null, DateTime? expgte = null, DateTime? explte = null, DateTime? stgte = null, DateTime? stlte = null, string name = null
            , [FromUri] int[] twr = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // Built identically to the other contract criteria. Industires is the DTO's own
            // property name, and ind is written to it.
            var contractSearchCriteria = new ContractSearchCriteriaDTO()
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name,
                Markets = mr,
                Cities = ct
            };

            // The archived-contract selection rests on this service method.
            var stream = await _exportDataService.ExportArchivedContractsData(contractSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Archived Contracts.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// The marketplace-client exports take only industry, asset, market, city and sort filters.
        /// Note that assets binds to Assets here rather than to AssetIds.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/marketplace/clients/active")]
        public async Task<HttpResponseMessage> ExportMarketplaceActiveClients([FromUri] int[] ind = null, [FromUri] int[] assets = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // An explicitly empty ord is mapped to 0, so the sort direction always gets a number,
            // even when the query string sends ord with no value.
            var marketplaceClientSearchCriteria = new MarketplaceClientSearchCriteriaDTO()
            {
                Industries = ind,
                Assets = assets,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };


            // The active-clients stream comes from this call, which receives the criteria built
            // above unchanged.
            var stream = await _exportDataService.ExportMarkertplaceActiveClientsData(marketplaceClientSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Marketplace - Active Clients.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// Same parameters and criteria as the active-clients export. Only the service method and
        /// the file name differ.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/marketplace/clients/past")]
        public async Task<HttpResponseMessage> ExportMarketplacePastClients([FromUri] int[] ind = null, [FromUri] int[] assets = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // This criteria object matches the active-clients one, so sorting and filtering behave
            // the same way across the three marketplace exports.
            var marketplaceClientSearchCriteria = new MarketplaceClientSearchCriteriaDTO()
            {
                Industries = ind,
                Assets = assets,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };


            // Past clients are selected by this service method alone.
            var stream = await _exportDataService.ExportMarkertplacePastClientsData(marketplaceClientSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Marketplace - Past Clients.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }

        /// <summary>
        /// This is the final marketplace export, with the same inputs as the active and past client
        /// exports.
        /// </summary>
        [HttpGet]
        [Route("api/exportdata/marketplace/clients/all")]
        public async Task<HttpResponseMessage> ExportMarketplaceAllClients([FromUri] int[] ind = null, [FromUri] int[] assets = null
            , [FromUri] int[] mr = null, [FromUri] string[] ct = null, string srt = "name", int? ord = 0)
        {
            // This is the same mapping again. Unset array filters are passed as null, so the
            // service is expected to treat them as no restriction.
            var marketplaceClientSearchCriteria = new MarketplaceClientSearchCriteriaDTO()
            {
                Industries = ind,
                Assets = assets,
                SortBy = srt,
                SortDirection = ord ?? 0,
                Cities = ct,
                Markets = mr
            };


            // The all-clients data comes from this call. No filter is added or removed before it.
            var stream = await _exportDataService.ExportMarkertplaceAllClientsData(marketplaceClientSearchCriteria);

            var result = new HttpResponseMessage
            {
                Content = new StreamContent(stream)
            };

            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = "Marketplace - All Clients.xlsx";
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            // As in every action, the response is built only after the stream exists, and its
            // Length is read for the Content-Length header.
            result.Content.Headers.ContentLength = stream.Length;

            return result;
        }
    }
}
