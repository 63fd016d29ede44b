/*
 * Exposes client records over HTTP: create, list with an optional broker filter, read in normal
 * and full forms, full or basic-data update, and search by name. Actions that take a body check it
 * first and then hand off to one call on the injected client service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.ClientAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Client;
using Melvanex.Application.Services.Representative;


namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class ClientController : ApiController
    {
        private readonly IClientService _clientService;
        private readonly IRepresentativeService _representativeService;

        public ClientController(IClientService clientService, IRepresentativeService representativeService)
        {
            _clientService = clientService;
            _representativeService = representativeService;
        }

        [HttpPost]
        [Route("api/clients")]
        public async Task<ClientShortDTO> CreateClient(CreateClientRequest request)
        {
            // A null request and an invalid model are reported separately, so validation failures
            // carry their messages joined with semicolons.
            if (request == null)
                throw new BadRequestException("None of required parameters specified");

            if (!ModelState.IsValid)
                throw new BadRequestException(
                    $"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            
            return await _clientService.CreateAsync(request);
        }

        [HttpGet]
        [Route("api/clients")]
        public async Task<IEnumerable<ClientShortDTO>> GetClients(int? brokerId = null)
        {
            // brokerId comes from the query string and is passed as null when absent.
            return await _clientService.GetAllAsync(brokerId);
        }


        [HttpPut]
        [Route("api/clients/{id}")]
        public async Task<ClientDTO> UpdateClient(int id, UpdateClientRequest request)
        {
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException();
            
            // The route id overwrites any Id in the body; the basic-data update below does the
            // same.
            request.Id = id;
            return await _clientService.UpdateAsync(request);
        }

        [HttpGet]
        [Route("api/clients/{id}")]
        public async Task<ClientDTO> GetClient(int id)
        {
            return await _clientService.GetAsync(id);
        }

        [HttpGet]
        [Route("api/clients/{id}/full")]
        public async Task<ClientFullDTO> GetClientFull(int id)
        {
            return await _clientService.GetFullClientAsync(id);
        }

        [HttpPut]
        [Route("api/clients/{id}/basic")]
        public async Task<ClientDTO> UpdateBasicClientData(int id, UpdateClientBasicDataRequest request)
        {
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException();

            request.Id = id;
            return await _clientService.UpdateBasicDataAsync(request);
        }

        /// <summary>
        /// Attribute routing ranks the literal segment search above the {id} parameter, so
        /// api/clients/search reaches this action rather than GetClient. name and maxResults are
        /// optional query values, null when absent.
        /// </summary>
        [HttpGet]
        [Route("api/clients/search")]
        public async Task<IEnumerable<ClientDTO>> SearchClients(string name = null, int? maxResults = null)
        {
            return await _clientService.SearchByName(name, maxResults);
        }
    }
}
