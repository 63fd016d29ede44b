using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.AssetObjectAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.AssetObject;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Class AssetObjectsController.
    /// </summary>
    [CustomAuthorize]
    public class AssetObjectsController : ApiController
    {
        /// <summary>
        /// The  asset object service
        /// </summary>
        private readonly IAssetObjectService _assetObjectService;
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetObjectsController"/> class.
        /// </summary>
        /// <param name="assetObjectService">The asset object service.</param>
        public AssetObjectsController(IAssetObjectService assetObjectService)
        {
            _assetObjectService = assetObjectService;
        }
        /// <summary>
        /// Returns all objects for the current asset
        /// </summary>
        /// <returns>Collection of asset objects.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects")]
        public async Task<System.Collections.Generic.IEnumerable<AssetObjectDTO>> GetObjectsForAsset(int assetId, bool includeHiddenObjects = false)
        {
            // Hidden objects are excluded unless the caller sets includeHiddenObjects=true in the
            // query string.
            return await _assetObjectService.GetAssetObjectsForAssetAsync(assetId, includeHiddenObjects);
        }
        /// <summary>
        /// Returns asset object by identifier.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="id">The asset object identifier.</param>
        /// <returns>Task&lt;AssetObjectDTO&gt;.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{id:int}")]
        public async Task<AssetObjectDTO> GetObjectById(int assetId, int id)
        {
            // The argument order is id then assetId, the reverse of the route.
            return await _assetObjectService.GetAssetObjectByIdAsync(id, assetId);
        }

        /// <summary>
        /// Returns the full asset object by identifier.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="id">The asset object identifier.</param>
        /// <returns>Task&lt;FullAssetObjectDTO&gt;.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{id:int}/full")]
        public async Task<FullAssetObjectDTO> GetFullObjectById(int assetId, int id)
        {
            return await _assetObjectService.GetFullAssetObjectByIdAsync(id, assetId);
        }

        /// <summary>
        /// Creates the asset object.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="request">The request.</param>
        /// <returns>AssetObjectDTO.</returns>
        /// <exception cref="BadRequestException">Request should be setted.</exception>
        [HttpPost]
        [Route("api/assets/{assetId:int}/objects")]
        public async Task<AssetObjectDTO> CreateAssetObject(int assetId, CreateAssetObjectRequest request)
        {
            // A missing or empty body binds to null, and model validation does not reject that, so
            // the null case must be checked on its own before ModelState.
            if (request == null)
                throw new BadRequestException("Request should be setted.");

            // ModelState carries errors from binding and from data annotations on the request;
            // they are joined with ";" so one response lists every failed field, e.g. "Asset
            // object create failed. A;B".
            if (!ModelState.IsValid)
            {
                throw new BadRequestException(string.Format(
                    "Asset object create failed. {0}",
                    string.Join(";", ModelState.Values.SelectMany(v => v.Errors)
                        .Select(e => e.ErrorMessage))));
            }

            return await _assetObjectService.CreateAssetObjectAsync(assetId, request);
        }

        /// <summary>
        /// Updates the asset object.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="id">The asset object identifier.</param>
        /// <param name="request">The request.</param>
        /// <returns>Task&lt;AssetObjectDTO&gt;.</returns>
        /// <exception cref="BadRequestException">Request should be setted.</exception>
        [HttpPut]
        [Route("api/assets/{assetId:int}/objects/{id:int}")]
        public async Task<AssetObjectDTO> UpdateAssetObject(int assetId, int id, UpdateAssetObjectRequest request)
        {
            if (request == null)
                throw new BadRequestException("Request should be setted.");

            // The same validation rule as for create applies, with an update-specific message
            // prefix so the client can tell the two operations apart.
            if (!ModelState.IsValid)
            {
                throw new BadRequestException(string.Format(
                    "Asset object update failed. {0}",
                    string.Join(";", ModelState.Values.SelectMany(v => v.Errors)
                        .Select(e => e.ErrorMessage))));
            }

            // The object id comes first here, while the route lists assetId first; passing them in
            // route order compiles but updates the wrong object.
            return await _assetObjectService.UpdateAssetObjectAsync(id, assetId, request);
        }

        /// <summary>
        /// Deletes the asset object.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="id">The asset object identifier.</param>
        /// <returns>Task&lt;HttpResponseMessage&gt;.</returns>
        [HttpDelete]
        [Route("api/assets/{assetId:int}/objects/{id:int}")]
        public async Task<HttpResponseMessage> DeleteAssetObject(int assetId, int id)
        {
            await _assetObjectService.DeleteAssetObject(id, assetId);
            // The body is empty and the status is always 200; any failure from the service
            // surfaces as an exception, not as a different status code here.
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        /// <summary>
        /// Gets assets by market identifier.
        /// </summary>
        /// <param name="marketIds">The market identifiers.</param>
        /// <param name="unitTypeIds">The unit type identifiers.</param>
        /// <param name="areaFrom">The area from.</param>
        /// <param name="areaTo">The area to.</param>
        /// <param name="availability">The availability.</param>
        /// <returns>IEnumerable&lt;AssetObjectDealDTO&gt;.</returns>
        [HttpGet]
        [Route("api/deals/objects")]
        public async Task<System.Collections.Generic.IEnumerable<AssetObjectDealDTO>> GetAssetObjectsByMarket(
            [FromUri]int[] marketIds = null, [FromUri]int[] unitTypeIds = null,
            decimal? areaFrom = null, decimal? areaTo = null, SpaceSearchAvailabilities? availability = SpaceSearchAvailabilities.OnlyAvailable)
        {
            // The default only applies when the parameter is absent; an empty value binds to null
            // and falls back to the same default.
            return await _assetObjectService.GetAssetObjectByMarketsIdAsync(marketIds, unitTypeIds, areaFrom, areaTo, availability ?? SpaceSearchAvailabilities.OnlyAvailable);
        }

        /// <summary>
        /// Returns all asset objects.
        /// </summary>
        /// <param name="onlyAvailable">The only available.</param>
        /// <returns>IEnumerable&lt;FullAssetObjectDTO&gt;.</returns>
        [HttpGet]
        [Route("api/objects")]
        public async Task<System.Collections.Generic.IEnumerable<AssetObjectDTO>> GetObjects(bool onlyAvailable = false)
        {
            // Without the query flag, all objects are returned, not only the available ones.
            return await _assetObjectService.GetAssetObjectsAsync(onlyAvailable);
        }
    }
}
