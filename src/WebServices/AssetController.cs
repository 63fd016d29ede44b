/*
 * Exposes asset operations over HTTP under routes beginning with api/assets, each action turning
 * route, query or body input into one awaited call on the injected asset service and returning its
 * result. Filter arrays from the query string are packed into request objects before that call.
 * Creating an asset and setting its image both read multipart bodies into memory: creation needs a
 * JSON form field named "model" and takes an optional file, while the image action needs a file.
 * Input errors surface as BadRequestException, with model-state messages joined into the text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;
using Melvanex.API.Provider;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Asset;
using Melvanex.Application.Services.AssetObject;
using Melvanex.Application.Services.Floor;
using Melvanex.Application.Services.Space;
using Melvanex.Application.DTO.AssetAgg;
using System.Linq;

namespace Melvanex.API.WebServices {

    [CustomAuthorize]
    public class AssetController : ApiController {

        #region Contructors & Init

        readonly IAssetService _assetService;
        readonly ISpaceService _spaceService;
        readonly IAssetObjectService _assetObjectService;
        readonly IFloorService _floorService;

        /// <summary>
        /// Each service comes from whatever builds the controller and is kept in a readonly field
        /// for the life of this controller instance.
        /// </summary>
        public AssetController(IAssetService assetService, ISpaceService spaceService, 
			IAssetObjectService assetObjectService, IFloorService floorService)
        {
            _assetService = assetService;
            _spaceService = spaceService;
            _assetObjectService = assetObjectService;
            _floorService = floorService;
        }
        #endregion Contructors & Init

        #region Actions

        [HttpGet]
		[Route("api/assets")]
        public async Task<IEnumerable<AssetDTO>> GetAssetsAsync(int? brokerId = null) 
		{
			return await _assetService.GetAssetsAsync(brokerId);
		}

		/// <summary>
		/// Repeated query keys bind to arrays, so ?mr=1&amp;mr=2&amp;ct=Oslo gives Markets [1,2]
		/// and Cities ["Oslo"]. Any array not supplied stays null in the request.
		/// </summary>
		[HttpGet]
		[Route("api/assets/filtered")]
		public async Task<IEnumerable<AssetDTO>> GetAssetsAsync(
			[FromUri] int[] assets = null,
			[FromUri] int[] mr = null,
			[FromUri] string[] ct = null,
			[FromUri] int[] assetStates = null,
			int? brokerId = null) {
			return await _assetService.GetAssetsAsync(
				new AssetsSearchRequest()
				{
					Cities = ct,
					BrokerId = brokerId,
					Assets = assets,
					Markets = mr,
					AssetStates = assetStates
				});
		}

		[HttpGet]
		[Route("api/assets/{id}")]
        public async Task<AssetDTO> GetAsset(int id) {
			return await _assetService.GetAsync(id);
		}

        [HttpGet]
        [Route("api/assets/{id}/full")]
        public async Task<FullAssetDTO> GetFullAsset(int id)
        {
	        return await _assetService.GetFullAsync(id);
        }

		[HttpPost]
		[Route("api/assets")]
        public async Task<AssetDTO> CreateAsset()
        {
            // Checking the content type before reading the body means a non-multipart request gets
            // 415 instead of failing inside ReadAsMultipartAsync.
            if (!Request.Content.IsMimeMultipartContent())
            {
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }
            InMemoryMultipartFormDataStreamProvider provider = await Request.Content.ReadAsMultipartAsync(new InMemoryMultipartFormDataStreamProvider());
            // The asset fields arrive as a JSON string in the "model" form field, because a
            // multipart body is not bound to CreateAssetRequest automatically.
            if (provider.FormData["model"] == null)
                throw new BadRequestException("None or required parameters specified");

            var request = JsonConvert.DeserializeObject<CreateAssetRequest>(provider.FormData["model"]);
            // Deserializing the text "null" yields a null object without throwing, so a second
            // check is needed after the field check.
            if(request == null)
                throw new BadRequestException("None or required parameters specified");
            // Validate runs attribute validation on the hand-built object and fills ModelState,
            // the step that automatic binding performs for UpdateAsset. For example, two failures
            // with the messages "A" and "B" produce "Errors: A;B".
            Validate(request);
            if (!ModelState.IsValid)
            {
                var errors = string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                throw new BadRequestException($"Errors: {errors}");
            }


            // Only the first file part is used and any others are ignored. With no file, Image
            // stays unset and the asset is created without one.
            var file = provider.Files.FirstOrDefault();
            if (file != null)
            {
                byte[] data = await file.ReadAsByteArrayAsync();
                request.Image = new DataAccess.ServiceAgents.File.ImageFile
                {
                    Data = data,
                    OriginalFileName = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty),
                    ContentType = file.Headers.ContentType.MediaType,
                };
            }


            return await _assetService.CreateAsync(request);
		}

		[HttpPut]
		[Route("api/assets/{id}")]
		public async Task<AssetDTO> UpdateAsset(int id, UpdateAssetRequest request) {
            if (request == null)
                throw new BadRequestException("None or required parameters specified");
            // Here ModelState reflects the automatic binding of the request body, so no Validate
            // call is needed.
            if (!ModelState.IsValid)
            {
                var errors = string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                throw new BadRequestException($"Errors: {errors}");
            }
            // The route id overwrites any Id sent in the body, so the body cannot redirect the
            // update to a different asset.
            request.Id = id;
            return await _assetService.UpdateAsync(id, request);
		}

        /// <summary>
        /// The DELETE verb is served by MoveToArchiveAsync, and the AssetDTO it returns is sent
        /// back to the client.
        /// </summary>
        [HttpDelete]
        [Route("api/assets/{id}")]
        public async Task<AssetDTO> MoveToArchiveAsset(int id)
        {
            return await _assetService.MoveToArchiveAsync(id);
        }

        [HttpPost]
        [Route("api/assets/{assetId}/image")]
        public async Task<HttpResponseMessage> SetImage(int assetId)
        {
            if (!Request.Content.IsMimeMultipartContent())
            {
                // Unlike CreateAsset, this action returns the 415 response instead of throwing it.
                // The client sees the same status either way.
                return Request.CreateResponse(HttpStatusCode.UnsupportedMediaType);
            }
            var provider = await Request.Content.ReadAsMultipartAsync(new InMemoryMultipartFormDataStreamProvider());
            
            // Only the first file part is used. A request with form fields but no file is rejected
            // with BadRequestException.
            var file = provider.Files.FirstOrDefault();
            if (file == null) {
                throw new BadRequestException("No image file was provided");
            }

            byte[] data = await file.ReadAsByteArrayAsync();

            await _assetService.SetImage(assetId, new DataAccess.ServiceAgents.File.ImageFile
            {
                Data = data,
                OriginalFileName = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty),
                ContentType = file.Headers.ContentType.MediaType,
            });
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpDelete]
        [Route("api/assets/{assetId}/image")]
        public async Task ResetImage(int assetId)
        {
            // A Task action with no result is answered by Web API with 204 No Content.
            await _assetService.ResetImage(assetId);
        }

        [HttpGet]
        [Route("api/assets/{assetId}/ranges")]
        public async Task<AssetRangesDTO> GetAssetRanges(int assetId)
        {
	        return await _assetService.GetAssetRanges(assetId);
        }

		[HttpGet]
		[Route("api/assets/search")]
        public async Task<AssetSearchResponse> FindByCriteria(
			[FromUri]int[] markets = null,
			string assetFilter = null,
			[FromUri]string[] cities = null,
			[FromUri]int[] assets = null,
			string srt = "name",
			int? ord = 0,
			int pg = 1, int ps = 10) {

			// The single assetFilter text is copied into both AssetName and AssetAddress. The
			// defaults are page 1, size 10, sort "name", and an explicit null ord falls back to 0.
			// For example, ?assetFilter=Main&pg=2 gives PageNumber 2 and PageSize 10.
			var request = new AssetSearchCriteriaDTO
            {
                Markets = markets,
                AssetName = assetFilter,
                AssetAddress = assetFilter,
                Cities = cities,
                AssetIds = assets,
                PageNumber = pg,
                PageSize = ps,
                SortBy = srt,
                SortDirection = ord ?? 0
            };
			return await _assetService.FindByCriteria(request);
		}

        [HttpGet]
        [Route("api/assets/statistics")]
        public async Task<AssetExtendedStatisticsDTO> GetStatistics(int? assetId = null) {
			// A missing assetId is passed on as null, leaving the scope of the statistics to the
			// service.
			return await _assetService.GetStatisticsAsync(assetId);
		}

        [HttpGet]
        [Route("api/assets/cities")]
        public async Task<IEnumerable<string>> GetCities()
        {
	        return await _assetService.GetCities();
        }

		[HttpGet]
		[Route("api/assets/global-stats")]
		public async Task<Application.DTO.GlobalStatsAgg.GlobalStatsDTO> GetSpacesStatsByCriteria(
			[FromUri] int[] assetIds = null,
			[FromUri] string[] cities = null,
			[FromUri] int[] marketIds = null)
		{
			// The three optional arrays pass straight into the criteria, and any that are absent
			// stay null.
			var request = new Application.DTO.GlobalStatsAgg.GlobalStatsCriteria
			{
				AssetIds = assetIds,
				MarketIds = marketIds,
				Cities = cities
			};
			return await _assetService.GetGlobalStatsAsync(request);
		}

		[HttpGet]
		[Route("api/assets/markets")]
        public async Task<IEnumerable<Application.DTO.MarketAgg.MarketDTO>> GetMarkets()
        {
	        return await _assetService.GetMarketsAsync();
        }

        [HttpGet]
        [Route("api/assets/{id}/requirements/archive")]
        public async Task<AssetRequirentsValidationResponse> CheckRequirementsForArchiving(int id)
        {
	        return await _assetService.CheckRequirementsForArchiving(id);
        }

        [HttpGet]
        [Route("api/assets/{id}/requirements/brokerchanging")]
        public async Task<AssetRequirentsValidationResponse> CheckRequirementsForBrokerChanging(int id)
        {
        	return await _assetService.CheckRequirementsForArchiving(id);
        }

        #endregion Actions
    }
}
