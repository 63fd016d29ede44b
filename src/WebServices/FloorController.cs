using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.FloorAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Floor;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Class FloorController.
    /// </summary>
    [CustomAuthorize]
    public class FloorController : ApiController
    {
        /// <summary>
        /// The floor service
        /// </summary>
        private readonly IFloorService _floorService;
        /// <summary>
        /// Initializes a new instance of the <see cref="FloorController"/> class.
        /// </summary>
        /// <param name="floorService">The floor service.</param>
        public FloorController(IFloorService floorService)
        {
            _floorService = floorService;
        }
        /// <summary>
        /// Returns all floors for the current asset
        /// </summary>
        /// <returns>Collection of floors.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/floors")]
        public async Task<System.Collections.Generic.IEnumerable<FloorDTO>> GetFloorsForAsset(int assetId)
        {
            // The route requires an integer assetId, so a non-numeric segment never reaches this
            // action.
            return await _floorService.GetObjectsForAssetAsync(assetId);
        }
        /// <summary>
        /// Returns all floors for the current asset object
        /// </summary>
        /// <returns>Collection of floors.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors")]
        public async Task<System.Collections.Generic.IEnumerable<FloorDTO>> GetFloorsForAssetObject(int assetId, int assetObjectId)
        {
            return await _floorService.GetObjectsForAssetObjectAsync(assetId, assetObjectId);
        }
        /// <summary>
        /// Returns floor by identifier for the asset and asset object.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="assetObjectId">The asset object identifier.</param>
        /// <param name="id">The floor identifier.</param>
        /// <returns>Task&lt;FloorDTO&gt;.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors/{id:int}")]
        public async Task<FloorDTO> GetFloorById(int assetId, int assetObjectId, int id)
        {
            // The argument order is id, assetId, assetObjectId, unlike the route, so swapping them
            // compiles without error and looks up the wrong floor.
            return await _floorService.GetByIdAsync(id, assetId, assetObjectId);
        }

        /// <summary>
        /// Gets the full floor by unique identifier.
        /// </summary>
        /// <param name="assetId">The asset id.</param>
        /// <param name="assetObjectId">The asset object id.</param>
        /// <param name="id">The unique identifier.</param>
        /// <returns>Task&lt;FullFloorDTO&gt;.</returns>
        [HttpGet]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors/{id:int}/full")]
        public async Task<FullFloorDTO> GetFullFloorById(int assetId, int assetObjectId, int id)
        {
            return await _floorService.GetFullObjectByIdAsync(id, assetId, assetObjectId);
        }

        /// <summary>
        /// Creates the floor.
        /// </summary>
        /// <param name="assetId">The asset id.</param>
        ///<param name="assetObjectId">The asset object identifier.</param>
        /// <param name="count">The count.</param>
        /// <param name="autonumerate">if set to <c>true</c> [autonumerate].</param>
        /// <returns>Task&lt;IEnumerable&lt;FloorDTO&gt;&gt;.</returns>
        [HttpPost]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors")]
        public async Task<System.Collections.Generic.IEnumerable<FloorDTO>> CreateFloorSet(int assetId, int assetObjectId, int count, bool autonumerate)
        {
            // count and autonumerate are not route parameters, so Web API binds them from the
            // query string; a request without them does not match this action.
            return await _floorService.CreateRangeAsync(assetId, assetObjectId, count, autonumerate);
        }

        /// <summary>
        /// Updates the floor.
        /// </summary>
        /// <param name="assetId">The asset id.</param>
        ///<param name="assetObjectId">The asset object identifier.</param>
        /// <param name="id">The unique identifier.</param>
        /// <param name="request">The request.</param>
        /// <returns>Task&lt;FloorDTO&gt;.</returns>
        [HttpPut]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors/{id:int}")]
        public async Task<FloorDTO> UpdateFloor(int assetId, int assetObjectId, int id, UpdateFloorRequest request)
        {
            // A missing or empty body binds to null, and model validation does not reject that, so
            // the null case must be checked on its own before ModelState.
            if (request == null)
                throw new BadRequestException("Request should be setted.");

            // Binding errors from route values and the body are joined with ";" into one message,
            // so the client sees every failed field at once, e.g. "Floor update failed. A;B".
            if (!ModelState.IsValid)
            {
                throw new Melvanex.Application.Exceptions.BadRequestException(string.Format(
                    "Floor update failed. {0}",
                    string.Join(";", ModelState.Values.SelectMany(v => v.Errors)
                        .Select(e => e.ErrorMessage))));
            }

            // The floor id comes first here, while the route lists assetId first; the same order
            // applies to every floor service call below.
            return await _floorService.UpdateAsync(id, assetId, assetObjectId, request);
        }

        /// <summary>
        /// Deletes the floor.
        /// </summary>
        /// <param name="assetId">The asset id.</param>
        ///<param name="assetObjectId">The asset object identifier.</param>
        /// <param name="id">The unique identifier.</param>
        /// <returns>Task&lt;HttpResponseMessage&gt;.</returns>
        [HttpDelete]
        [Route("api/assets/{assetId:int}/objects/{assetObjectId:int}/floors/{id:int}")]
        public async Task<HttpResponseMessage> DeleteFloor(int assetId, int assetObjectId, int id)
        {
            await _floorService.DeleteAsync(id, assetId, assetObjectId);
            // The body is empty and the status is always 200; any failure from the service
            // surfaces as an exception, not as a different status code here.
            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
