namespace Melvanex.API.WebServices
{
    using Application.Services.Space;
    using Application.DTO.SpaceAgg;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Web.Http;
    using Melvanex.API.Provider;
    using Application.Exceptions;
    using System;

    /// <summary>
    /// Every action here requires the custom authorization filter; none opts out.
    /// </summary>
    [CustomAuthorize]
    public class SpaceController : ApiController
    {
        private readonly ISpaceService _spaceService;

        public SpaceController(ISpaceService spaceService)
        {
            _spaceService = spaceService;
        }

        /// <summary>
        /// Search available spaces by criteria
        /// </summary>
        /// <param name="assets">Input assets criteria array</param>
        /// <param name="st">Input status criteria</param>
        /// <param name="av">Space search availability statuses</param>
        /// <param name="agte">Input area from range criteria</param>
        /// <param name="alte">Input area to range criteria</param>
        /// <param name="apgte">Input asking price from range criteria</param>
        /// <param name="aplte">Input asking price to range criteria</param>
        /// <param name="ipgte">Input in place price from range criteria</param>
        /// <param name="iplte">Input in place price to range criteria</param>
        /// <param name="expgte">Input contract expiration from range criteria</param>
        /// <param name="explte">Input contract expiration to range criteria</param>
        /// <param name="fgte">Input floor from range criteria</param>
        /// <param name="flte">Input floor to range criteria</param>
        /// <param name="twr">Input towers criteria</param>
        /// <param name="srt">Sort by criteria</param>
        /// <param name="ord">Sort direction criteria</param>
        /// <param name="ot">Input office type criteria</param>
        /// <param name="ct">Input city type criteria</param>
        /// <param name="mr">Input market type criteria</param>
        /// <param name="pg">Page number</param>
        /// <param name="ps">Page size</param>
        [HttpGet]
        [Route("api/spaces/search")]
        public async Task<SpaceSearchResponse> FindSpacesByCriteria([FromUri]int[] assets = null,
            SpaceSearchAvailabilities? av = SpaceSearchAvailabilities.Available, SpaceSearchStatuses? st = null, int? agte = null, int? alte = null,
            decimal? apgte = null, decimal? aplte = null, decimal? ipgte = null, decimal? iplte = null,
            DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null,
            [FromUri] int[] ot = null, [FromUri]string[] ct = null, [FromUri] int[] mr = null,
            string srt = "unit", int? ord = 0, int? pg = 1, int? ps = 10)
        {
            // Every query value maps one to one onto the criteria request. An empty ord, pg, ps
            // or av (for example "?pg=") binds to null and falls back to its default; the defaults
            // are sort "unit", direction 0, page 1, size 10 and availability Available.
            var request = new SpaceSearchCriteriaRequest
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
                PageNumber = pg ?? 1,
                Availability = av ?? SpaceSearchAvailabilities.Available,
                Status = st,
                AssetIds = assets,
                PageSize = ps ?? 10,
                Cities = ct,
                Markets = mr
            };
            return await _spaceService.FindByCriteriaAsync(request);
        }

        /// <summary>
        /// Get all spaces for specified asset
        /// </summary>
        /// <param name="assetId">Asset id</param>
        [HttpGet]
        [Route("api/assets/{assetId:int}/spaces")]
        public async Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAsset(int assetId)
        {
            return await _spaceService.GetSpacesForAssetAsync(assetId);
        }

        /// <summary>
        /// Get all spaces for specified asset object
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="assetObjectId">Asset object id</param>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/spaces")]
        public async Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetObject(int assetId, int assetObjectId)
        {
            return await _spaceService.GetSpacesForAssetObjectAsync(assetId, assetObjectId);
        }

        /// <summary>
        /// Get all spaces for specified floor
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="assetObjectId">Asset object id</param>
        /// <param name="floorId">Floor id</param>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors/{floorId:int}/spaces")]
        public async Task<IEnumerable<SpaceBaseDTO>> GetSpacesForFloor(int assetId, int assetObjectId, int floorId)
        {
            return await _spaceService.GetSpacesForFloorAsync(assetId, assetObjectId, floorId);
        }

        /// <summary>
        /// Get space by id
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="id">Space id</param>
        [HttpGet]
        [Route("api/assets/{assetId:int}/spaces/{id:int}")]
        public async Task<SpaceDTO> GetSpaceById(int assetId, int id)
        {
            // The service takes the space id before the asset id, the reverse of the route order.
            return await _spaceService.GetByIdAsync(id, assetId);
        }

        /// <summary>
        /// Get space by id with all layers
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="id">Space id</param>
        [HttpGet]
        [Route("api/assets/{assetId:int}/spaces/{id:int}/full")]
        public async Task<FullSpaceDTO> GetFullSpaceById(int assetId, int id)
        {
            return await _spaceService.GetFullByIdAsync(id, assetId);
        }

        /// <summary>
        /// Creates a new space
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="request">Space creation request</param>
        [HttpPost]
        [Route("api/assets/{assetId:int}/spaces")]
        public async Task<SpaceBaseDTO> CreateSpace(int assetId, CreateSpaceRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }

            // Validation errors are joined with ";" into a single message, e.g. two failed fields
            // give "Space create failed. A;B". A null body is rejected first, since ModelState can
            // be valid when no body was sent.
            if (!ModelState.IsValid)
            {
                throw new BadRequestException($"Space create failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // AssetObjectId and FloorId come from the body, while assetId comes from the route, so
            // the space's place below the asset is chosen by the client.
            return await _spaceService.CreateAsync(assetId, request.AssetObjectId, request.FloorId, request);
        }

        /// <summary>
        /// Update specified space
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="id">Space id</param>
        /// <param name="request">Space update request</param>
        [HttpPut]
        [Route("api/assets/{assetId:int}/spaces/{id:int}")]
        public async Task<SpaceBaseDTO> UpdateSpace(int assetId, int id, UpdateSpaceRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }

            // Same body checks as creation: a missing body gives its own message, and otherwise
            // all model errors are reported together, separated by ";".
            if (!ModelState.IsValid)
            {
                throw new BadRequestException($"Space update failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // The route id and assetId name the space; the object and floor it belongs to come
            // from the body, so an update can move the space to another object or floor.
            return await _spaceService.UpdateAsync(id, assetId, request.AssetObjectId, request.FloorId, request);
        }

        /// <summary>
        /// Delete specified space
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="id">Space id</param>
        [HttpDelete]
        [Route("api/assets/{assetId:int}/spaces/{id:int}")]
        public async Task<HttpResponseMessage> DeleteSpace(int assetId, int id)
        {
            // Nothing is returned but 200 OK; any failure has to surface as an exception from the
            // service.
            await _spaceService.DeleteAsync(id, assetId);
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        /// <summary>
        /// Update specified space simplified model
        /// </summary>
        /// <param name="assetId">Asset id</param>
        /// <param name="id">Space id</param>
        /// <param name="request">Space update request</param>
        [HttpPut]
        [Route("api/assets/{assetId:int}/spaces/{id:int}/basic")]
        public async Task<SpaceBaseDTO> UpdateSpaceBasicData(int assetId, int id, UpdateSpaceBasicDataRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }

            if (!ModelState.IsValid)
            {
                throw new BadRequestException($"Space update failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }
            
            // Route values overwrite any Id or AssetId sent in the body, so the URL alone decides
            // which space is updated; these assignments must stay after validation and before the
            // service call.
            request.Id = id;
            request.AssetId = assetId;
            return await _spaceService.UpdateBasicDataAsync(request);
        }
       
        /// <summary>
        /// Search space statistics by criteria
        /// </summary>
        /// <param name="assets">Input assets criteria array</param>
        /// <param name="av">Space search availability statuses</param>
        /// <param name="agte">Input area from range criteria</param>
        /// <param name="alte">Input area to range criteria</param>
        /// <param name="apgte">Input asking price from range criteria</param>
        /// <param name="aplte">Input asking price to range criteria</param>
        /// <param name="ipgte">Input in place price from range criteria</param>
        /// <param name="iplte">Input in place price to range criteria</param>
        /// <param name="expgte">Input contract expiration from range criteria</param>
        /// <param name="explte">Input contract expiration to range criteria</param>
        /// <param name="fgte">Input floor from range criteria</param>
        /// <param name="flte">Input floor to range criteria</param>
        /// <param name="twr">Input towers criteria</param>
        /// <param name="ot">Input office type criteria</param>
        [HttpGet]
        [Route("api/spaces/stats")]
        public async Task<SpaceStatsDTO> GetSpacesStatsByCriteria([FromUri]int[] assets = null, SpaceSearchAvailabilities? av = SpaceSearchAvailabilities.Available, int? agte = null, int? alte = null,
            int? apgte = null, int? aplte = null, int? ipgte = null, int? iplte = null,
            DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null,
            [FromUri] int[] ot = null)
        {
            // The stats route takes the price bounds as int, not decimal as search does, so a
            // fractional price such as 12.5 fails to bind; each value is widened to decimal here
            // and null stays null, so an absent bound stays unset. Sort and paging fields are not
            // set, so the service gets the request type's defaults for them.
            var request = new SpaceSearchCriteriaRequest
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
                Availability = av ?? SpaceSearchAvailabilities.Available,
                AssetIds = assets
            };
            return await _spaceService.GetStatsByCriteriaAsync(request);
        }
        /// <summary>
        /// Search space statistics by criteria
        /// </summary>
        /// <param name="assets">Input assets criteria array</param>
        /// <param name="st">Input status criteria</param>
        /// <param name="av">Space search availability statuses</param>
        /// <param name="agte">Input area from range criteria</param>
        /// <param name="alte">Input area to range criteria</param>
        /// <param name="apgte">Input asking price from range criteria</param>
        /// <param name="aplte">Input asking price to range criteria</param>
        /// <param name="ipgte">Input in place price from range criteria</param>
        /// <param name="iplte">Input in place price to range criteria</param>
        /// <param name="expgte">Input contract expiration from range criteria</param>
        /// <param name="explte">Input contract expiration to range criteria</param>
        /// <param name="fgte">Input floor from range criteria</param>
        /// <param name="flte">Input floor to range criteria</param>
        /// <param name="twr">Input towers criteria</param>
        /// <param name="ot">Input office type criteria</param>
        /// <param name="ct">Input city type criteria</param>
        /// <param name="mr">Input market type criteria</param>
        /// <param name="srt">Sort by criteria</param>
        /// <param name="ord">Sort direction criteria</param>
        /// <param name="pg">Page number</param>
        /// <param name="ps">Page size</param>
        [HttpGet]
        [Route("api/spaces/statsext")]
        public async Task<SpaceStatisticDTO> GetSpacesStatsByCriteria([FromUri]int[] assets = null,
            SpaceSearchAvailabilities? av = SpaceSearchAvailabilities.Available, SpaceSearchStatuses? st = null, int? agte = null, int? alte = null,
            int? apgte = null, int? aplte = null, int? ipgte = null, int? iplte = null,
            DateTime? expgte = null, DateTime? explte = null, int? fgte = null, int? flte = null, [FromUri] int[] twr = null,
            [FromUri] int[] ot = null, [FromUri]string[] ct = null, [FromUri] int[] mr = null,
            string srt = "unit", int? ord = 0, int? pg = 1, int? ps = 10)
        {
            // Built the same way as in FindSpacesByCriteria, except the four price bounds arrive
            // as int and are widened to decimal. A change to one criteria mapping usually has to
            // be made in all three actions.
            var request = new SpaceSearchCriteriaRequest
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
                PageNumber = pg ?? 1,
                Availability = av ?? SpaceSearchAvailabilities.Available,
                Status = st,
                AssetIds = assets,
                PageSize = ps ?? 10,
                Cities = ct,
                Markets = mr
            };
            return await _spaceService.GetSpaceStatsAsync(request);
        }

        /// <summary>
        /// Get available spaces for specified asset object
        /// </summary>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId}/spaces/available")]
        public async Task<IEnumerable<SpaceDTO>> GetAvailableSpaces(int assetId, int assetObjectId, [FromUri]int[] spaceTypes = null)
        {
            return await _spaceService.GetAvailableSpaces(assetId, assetObjectId, spaceTypes);
        }

        /// <summary>
        /// Archive unit
        /// </summary>
        [HttpPut]
        [Route("api/assets/{assetId:int}/spaces/{id:int}/archive")]
        public async Task<SpaceBaseDTO> ArchiveUnit(int assetId, int id)
        {
            return await _spaceService.Archive(assetId,id);
        }

        /// <summary>
        /// Restore unit
        /// </summary>
        [HttpPut]
        [Route("api/assets/{assetId:int}/spaces/{id:int}/restore")]
        public async Task<SpaceBaseDTO> RestoreUnit(int assetId, int id)
        {
            return await _spaceService.UnArchive(assetId, id);
        }

        /// <summary>
        /// Read-only check that reports whether the space meets the requirements for archiving,
        /// meant to be called before ArchiveUnit.
        /// </summary>
        [HttpGet]
        [Route("api/assets/{assetId:int}/spaces/{id:int}/requirements/archive")]
        public async Task<SpaceRequirentsValidationResponse> CheckRequirementsForArchiving(int assetId, int id)
        {
            return await _spaceService.CheckRequirementsForArchiving(assetId, id);
        }
    }
}
