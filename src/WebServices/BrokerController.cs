/*
 * Serves broker records over HTTP: listing, reading one by id, creating, updating, and setting or
 * clearing a broker's image. Creation and image upload read a multipart body into memory. Creation
 * expects a JSON form field named model plus an optional file, while the image upload needs only
 * the file. Each action ends in one call to the injected broker service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO;
using Melvanex.Application.DTO.BrokerAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Broker;
using Melvanex.DataAccess.ServiceAgents.File;
using Newtonsoft.Json;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class BrokerController : ApiController
    {
        private readonly IBrokerService _brokerService;

        public BrokerController(IBrokerService brokerService)
        {
            _brokerService = brokerService;
        }

        [HttpGet]
        [Route("api/brokers")]
        public async Task<IEnumerable<BrokerDTO>> GetBrokers()
        {
            return await _brokerService.GetAllAsync();
        }

        [HttpGet]
        [Route("api/brokers/{id}")]
        public async Task<BrokerDTO> GetBroker(int id)
        {
            return await _brokerService.GetAsync(id);
        }

        [HttpPost]
        [Route("api/brokers")]
        public async Task<BrokerDTO> CreateBroker()
        {
            // The body must be multipart before it is read; otherwise the request ends with 415
            // Unsupported Media Type.
            if (!Request.Content.IsMimeMultipartContent())
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            var provider = await Request.Content.ReadAsMultipartAsync(new InMemoryMultipartFormDataStreamProvider());
            if (provider.FormData["model"] == null)
                throw new BadRequestException("None or required parameters specified");
            
            // No parameter is bound here, so the model text is deserialized by hand. The JSON
            // literal null yields a null request and is rejected like a missing field.
            var request = JsonConvert.DeserializeObject<CreateBrokerRequest>(provider.FormData["model"]);
            if (request == null)
                throw new BadRequestException("None or required parameters specified");

            // Validate checks the deserialized request's validation attributes and adds failures
            // to ModelState, which would otherwise stay empty because nothing was bound.
            Validate(request);

            // Messages are joined with semicolons, so two failures give "Errors: Name is
            // required;Email is invalid".
            if (!ModelState.IsValid)
                throw new BadRequestException(
                    $"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            // Only the first file part is used and any further ones are ignored. With no file, the
            // broker is created without an image.
            var file = provider.Files.FirstOrDefault();
            
            if (file != null)
            {
                var fileBytes = await file.ReadAsByteArrayAsync();
                // The Content-Disposition file name often arrives in quotes, so they are stripped:
                // a quoted "logo.png" becomes logo.png.
                request.Image = new ImageFile
                {
                    Data = fileBytes,
                    OriginalFileName = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty),
                    ContentType = file.Headers.ContentType.MediaType
                };
            }

            return await _brokerService.CreateAsync(request);
        }

        [HttpPut]
        [Route("api/brokers/{id}")]
        public async Task<BrokerDTO> UpdateBroker(int id, UpdateBrokerRequest request)
        {
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException();
            
            // The id from the route overwrites any Id sent in the body.
            request.Id = id;
            return await _brokerService.UpdateAsync(request);
        }

        [HttpPost]
        [Route("api/brokers/{brokerId}/image")]
        public async Task<HttpResponseMessage> SetImage(int brokerId)
        {
            // Unlike CreateBroker, a non-multipart body here gets a returned 415 response rather
            // than a thrown exception.
            if (!Request.Content.IsMimeMultipartContent())
                return Request.CreateResponse(HttpStatusCode.UnsupportedMediaType);


            var provider = await Request.Content.ReadAsMultipartAsync(new InMemoryMultipartFormDataStreamProvider());
            var file = provider.Files.FirstOrDefault();

            // Form fields are ignored; an upload with no file part is rejected before the service
            // is called.
            if (file == null)
                throw new BadRequestException("No image file was provided");
                
            var fileBytes = await file.ReadAsByteArrayAsync();

            await _brokerService.SetImage(brokerId, new ImageFile
            {
                Data = fileBytes,
                OriginalFileName = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty),
                ContentType = file.Headers.ContentType.MediaType
            });

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpDelete]
        [Route("api/brokers/{brokerId}/image")]
        public async Task ResetImage(int brokerId)
        {
            await _brokerService.ResetImage(brokerId);
        }

    }   
}
