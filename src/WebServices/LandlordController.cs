/*
 * Creates landlords and lists them, passing each request to the injected landlord service.
 * CreateLandlord rejects a null body and then a failed model validation with BadRequestException
 * before it calls the service. GetLandlords has no checks and hands its optional filter straight
 * to the service.
 */
using System.Linq;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.LandlordAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services;
using Melvanex.Application.Services.Landlord;


namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class LandlordController : ApiController
    {

        private readonly ILandlordService _landlordService;

        public LandlordController(ILandlordService landlordService)
        {
            _landlordService = landlordService;
        }

        [HttpPost]
        [Route("api/landlords")]
        public async System.Threading.Tasks.Task<LandlordShortDTO> CreateLandlord(CreateLandlordRequest request)
        {
            // A POST with no body binds the request to null, and this check runs before ModelState
            // is read.
            if (request == null)
            {
                throw new BadRequestException("None of required parameters specified");
            }

            if (!ModelState.IsValid)
            {
                // Joins every validation message with ";"; two errors "A" and "B" give "Errors:
                // A;B".
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            return await _landlordService.CreateAsync(request);
        }

        [HttpGet]
        [Route("api/landlords")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<LandlordShortDTO>> GetLandlords(int? brokerId = null)
        {
            // When brokerId is left out of the query, the service receives null as it is, not a
            // default id.
            return await _landlordService.GetAllAsync(brokerId);
        }
    }
}
