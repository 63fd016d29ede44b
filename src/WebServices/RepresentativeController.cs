/*
 * Manages the representatives of one client over HTTP: read, create, search, update and delete,
 * each under a route that carries the client id. Request bodies are checked for null and then for
 * validation errors. The injected representative service then receives the client id alongside the
 * representative data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.RepresentativeAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Representative;


namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class RepresentativeController : ApiController
    {
        private readonly IRepresentativeService _representativeService;

        public RepresentativeController(IRepresentativeService representativeService)
        {
            _representativeService = representativeService;
        }

        [HttpGet]
        [Route("api/clients/{clientId}/representatives/{id}")]
        public async Task<RepresentativeDTO> GetRepresentative(int id, int clientId)
        {
            // The service takes clientId first and id second, the reverse of this method's
            // parameter order.
            return await _representativeService.GetByIdAndClientIdAsync(clientId, id);
        }

        [HttpPost]
        [Route("api/clients/{clientId:int}/representatives")]
        public async Task<RepresentativeDTO> CreateRepresentative(int clientId, ClientRepresentativeRequest request)
        {
            if (request == null)
                throw new BadRequestException("None or required parameters specified");

            if (!ModelState.IsValid)
                throw new BadRequestException(
                    $"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            // The client id is passed beside the request rather than stored in it.
            return await _representativeService.CreateAsync(request, clientId);
        }

        [HttpGet]
        [Route("api/clients/{clientId:int}/representatives")]
        public async Task<IEnumerable<RepresentativeDTO>> SearchRepresentatives(int clientId, string search = null, int? maxResults = null)
        {
            // search and maxResults are optional query values, null when absent.
            return await _representativeService.Search(clientId, search, maxResults);
        }

        
        [HttpPut]
        [Route("api/clients/{clientId:int}/representatives/{id:int}")]
        public async Task<RepresentativeDTO> UpdateRepresentative(int clientId, int id, ClientRepresentativeRequest request)
        {
            if (request == null)
                throw new BadRequestException("None or required parameters specified");

            if (!ModelState.IsValid)
                throw new BadRequestException(
                    $"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            // Only Id is copied from the route into the body; clientId goes to the service as its
            // own argument.
            request.Id = id;
            return await _representativeService.UpdateAsync(request, clientId);
        }

        [HttpDelete]
        [Route("api/clients/{clientId:int}/representatives/{id:int}")]
        public async Task DeleteRepresentative(int clientId, int id)
        {
            // DeleteAsync takes id first and clientId second, unlike GetByIdAndClientIdAsync
            // above.
            await _representativeService.DeleteAsync(id, clientId);
        }
    }
}
