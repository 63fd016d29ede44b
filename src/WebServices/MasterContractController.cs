/*
 * Handles master contract attachments and lifecycle. It streams stored documents as downloads,
 * validates and uploads new files, deletes them, lists attachment types, updates dates, archives
 * and restores contracts, and returns global stats. The download route is named
 * GetMasterContractAttachment, and both this controller and ContractController build attachment
 * URLs from it, so renaming the route or its parameters breaks those links. All work is delegated
 * to IMasterContractService; the controller only parses HTTP input and shapes responses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO;
using Melvanex.Application.DTO.AttachmentTypeAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.MasterContract;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class MasterContractController : ApiController
    {
        private readonly IMasterContractService _contractService;

        public MasterContractController(IMasterContractService contractService)
        {
            _contractService = contractService;
        }

        [Route("api/contracts/{contractId}/attachments/{attachmentId}", Name = "GetMasterContractAttachment")]
        [HttpGet]
        public async Task<HttpResponseMessage> GetDocument(int contractId, int attachmentId)
        {
            var documentFile = await _contractService.GetDocument(contractId, attachmentId);

            // The whole file is held in memory as a byte array and wrapped in a stream for the
            // response body.
            var document = new System.IO.MemoryStream(documentFile.Data);

            var response = Request.CreateResponse(HttpStatusCode.OK);

            response.Content = new StreamContent(document);
            // The response is always sent as application/octet-stream; the stored content type is
            // not used here.
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            // The original name is sent both in a custom X-File-Name header and in the
            // Content-Disposition filename, and the attachment disposition tells browsers to save
            // the response under that name.
            response.Content.Headers.Add("X-File-Name", documentFile.OriginalFileName);
            response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
            response.Content.Headers.ContentDisposition.FileName = documentFile.OriginalFileName;

            return response;
        }

        [HttpPost]
        [Route("api/contracts/{contractId}/attachments")]
        public async Task<MasterContractAttachmentDTO> UploadDocument(int contractId, int documentTypeId)
        {
            // The archived state is checked first, before the body is read, so an upload to an
            // archived contract fails without parsing the multipart content.
            var contractDto = await _contractService.GetAsync(contractId);
            if (contractDto.IsArchived)
            {
                throw new BadRequestException("Unable to upload attachments to archived tenant");
            }
            if (!Request.Content.IsMimeMultipartContent())
            {
                throw new BadRequestException("Unsupported media type");
            }

            // Read the MIME multipart asynchronously 
            var provider = await Request.Content.ReadAsMultipartAsync(new InMemoryMultipartFormDataStreamProvider());

            // Extract the uploaded file
            var file = provider.Files.FirstOrDefault();
            // Only the first file part is used; any further files in the same request are ignored.
            if (file == null)
            {
                throw new BadRequestException("No file was provided");
            }

            // Quotes around the file name are stripped, then the extension is the text after the
            // last dot, lowercased: "Plan.Final.PDF" gives "pdf" and passes, while a name with no
            // dot, such as "readme", counts as its own extension and is rejected.
            var fileName = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty);
            var supportedExtensions = new[] { "png", "jpg", "txt", "rtf", "pdf", "doc", "docx", "xls", "xlsx"};
            var fileExtension = fileName.Split('.').Last().ToLower();
            if (!supportedExtensions.Contains(fileExtension))
            {
                throw new BadRequestException("Unsupported file extension");
            }

            var data = await file.ReadAsByteArrayAsync();
            // The stored content type comes from the part's own Content-Type header.
            var uploadingDocument = new DocumentFile
            {
                Data = data,
                OriginalFileName = fileName,
                ContentType = file.Headers.ContentType.MediaType
            };
            var result = await _contractService.UploadDocument(contractId, documentTypeId, uploadingDocument);
            // The returned DTO gets an absolute download URL for the new attachment id.
            result.URL = Url.Link("GetMasterContractAttachment",
                new { contractId = contractId, attachmentId = result.Id });
            return result;
        }

        [HttpDelete]
        [Route("api/contracts/{contractId}/attachments/{attachmentId}")]
        public async Task<HttpResponseMessage> DeleteDocument(int contractId, int attachmentId)
        {
            await _contractService.DeleteDocument(contractId, attachmentId);
            // A successful delete returns 200 with no body.
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("api/mastercontractfiletypes")]
        public async Task<IEnumerable<AttachmentTypeDTO>> GetFileTypes()
        {
            return await _contractService.GetAttachmentTypeLocalizations();
        }

        [HttpPut]
        [Route("api/contracts/{id:int}/dates")]
        public async Task<MasterContractDTO> UpdateContractDates(int id, UpdateMasterContractDatesRequest request)
        {
            if (request == null || !ModelState.IsValid)
            {
                throw new BadRequestException();
            }

            // The route id overwrites any id in the body.
            request.Id = id;
            return await _contractService.UpdateDatesAsync(request);
        }

        [HttpPut]
        [Route("api/contracts/{id:int}/archive")]
        public async Task<MasterContractDTO> ArchiveContract(int id)
        {
            // Archiving goes through Archive; an archived contract then refuses uploads, as
            // checked in UploadDocument.
            return await _contractService.Archive(id);
        }

        [HttpPut]
        [Route("api/contracts/{id:int}/restore")]
        public async Task<MasterContractDTO> RestoreContract(int id)
        {
            // Restoring goes through UnArchive, which reverses the archive step.
            return await _contractService.UnArchive(id);
        }

        [HttpGet]
        [Route("api/contracts/global-stats")]
        public async Task<TenantsGlobalStatsDTO> GetSpacesStatsByCriteria([FromUri]int[] assetIds = null,
            [FromUri]string[] cities = null, [FromUri]int[] marketIds = null)
        {
            // Any query array that is omitted stays null in the criteria.
            var criteria = new GlobalStatsCriteria
            {
                AssetIds = assetIds,
                MarketIds = marketIds,
                Cities = cities,
            };
            return await _contractService.GetGlobalStatsAsync(criteria);
        }
    }
}
