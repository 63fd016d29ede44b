/*
 * Exposes deal operations as authorized HTTP endpoints, and each action hands its work to the
 * injected deal service. Before that call, actions reject null bodies and invalid ModelState by
 * throwing BadRequestException. Files arrive in two ways. CreateDeal reads a multipart form whose
 * JSON "model" field describes the deal, and it matches each file part to an attachment by part
 * name. UploadDocument takes a single file part. GetFull and UploadDocument build download links
 * through the route named "GetDealAttachment", which GetDocument serves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;

using Newtonsoft.Json;

using Melvanex.Application;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Extensions;
using Melvanex.Application.Services.Deal;
using Melvanex.API.Provider;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.UserAgg;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// The attribute is on the class, so it applies to every action below.
    /// </summary>
    [CustomAuthorize]
    public class DealController : ApiController
    {
        /// <summary>
        /// This is set once by the constructor, and every action awaits it.
        /// </summary>
        private readonly IDealService _dealService;

        public DealController(IDealService dealService)
        {
            _dealService = dealService;
        }

        [HttpPost]
        [Route("api/deals")]
        public async Task<DealDTO> CreateDeal()
        {
            if (!Request.Content.IsMimeMultipartContent())
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);

            // The provider splits the multipart body, and text fields are then read from FormData
            // and file parts from Files.
            var result = await Request.Content.ReadAsMultipartAsync<InMemoryMultipartFormDataStreamProvider>(new InMemoryMultipartFormDataStreamProvider());

            // The "model" form field must carry the CreateDealRequest as JSON text.
            if (result.FormData["model"] == null)
                throw new BadRequestException("None or required parameters specified");

            // JSON text such as "null" deserializes to null, which the next check catches.
            var request = JsonConvert.DeserializeObject<CreateDealRequest>(result.FormData["model"]);

            if (request == null)
                throw new BadRequestException("None or required parameters specified");

            // The model came from a form field rather than from model binding, so Validate runs
            // the annotation checks and fills ModelState by hand.
            Validate(request);

            // Messages are joined with semicolons, so two errors "A" and "B" give "Errors: A;B".
            if (!ModelState.IsValid)
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            var files = result.Files.ToList();

            if (files != null && files.Count > 0)
            {
                // The lowercased final segment after a dot is compared with this list.
                // "Report.PDF" gives "pdf", which is accepted. "readme" has no dot, so the whole
                // name is the last segment and it is rejected.
                var allowedExtensions = new[] { "png", "jpg", "txt", "rtf", "pdf", "doc", "docx", "xls", "xlsx" };

                foreach (var file in files)
                {
                    // The part name arrives quoted in the header, so the quotes are stripped
                    // before it is matched against an attachment's UniqueId. Clients must
                    // therefore name each file part after its attachment.
                    var id = file.Headers.ContentDisposition.Name.Replace("\"", string.Empty);

                    var attachment = request.Attachments.FirstOrDefault(a => a.UniqueId == id);

                    // The extension comes from the attachment's Name in the JSON model, not from
                    // the uploaded part's file name.
                    var extention = attachment.Name.Split('.').Last().ToLower();

                    // The first disallowed extension throws before any later parts are read and
                    // before the service is called.
                    if (!allowedExtensions.Contains(extention))
                        throw new BadRequestException("Unsupported file extension");

                    var data = await file.ReadAsByteArrayAsync();

                    // The bytes are stored on the attachment itself, so the request object carries
                    // the file data into CreateAsync.
                    attachment.DocumentFile.Data = data;
                }
            }

            return await _dealService.CreateAsync(request);
        }

        [HttpPut]
        [Route("api/deals/{dealId:int}/options")]
        public async Task<IEnumerable<DealOptionDTO>> UpdateOptions(int dealId, IEnumerable<DealOptionDTO> options)
        {
            // This is null when the body is missing or cannot be bound to the list.
            if (options == null)
                throw new BadRequestException("None of required parameters specified");
            
            if (!ModelState.IsValid)
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            return await _dealService.UpdateOptions(dealId, options);
        }

        [HttpPut]
        [Route("api/deals/{id}/details")]
        public async Task<DealFullDTO> UpdateDealDetails(int id, UpdateDealDetailsRequest request)
        {
            if (request == null)
                throw new BadRequestException("None of required parameters specified");

            if (!ModelState.IsValid)
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            // The route id overwrites any Id sent in the body, so the URL decides which deal is
            // updated.
            request.Id = id;
            return await _dealService.UpdateAsync(request);
        }

        [HttpDelete]
        [Route("api/deals/{dealId:int}/options/{id:int}")]
        public async Task DeleteOption(int dealId, int id)
        {
            // Both values are route integers, and the :int constraints keep non-numeric segments
            // from matching this route.
            if (!ModelState.IsValid)
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");

            // The option id is passed before the deal id here, which is the reverse of the route
            // order.
            await _dealService.DeleteOption(id, dealId);
        }

        [HttpPost]
        [Route("api/deals/{dealId}/representatives/{representativeId}")]
        public async Task AddContact(int dealId, int representativeId)
        {
            await _dealService.AddContact(dealId, representativeId);
        }

        [HttpDelete]
        [Route("api/deals/{dealId}/representatives/{representativeId}")]
        public async Task RemoveContact(int dealId, int representativeId)
        {
            await _dealService.RemoveContact(dealId, representativeId);
        }

        [HttpGet]
        [Route("api/deals/{id}/full")]
        public async Task<DealFullDTO> GetFull(int id)
        {
            var deal = await _dealService.GetFullAsync(id);

            foreach (var attachment in deal.Attachments)
            {
                // Each link is built from the named route with the deal id and the attachment id,
                // so it points at GetDocument.
                attachment.URL = Url.Link("GetDealAttachment", new {id, attachmentId = attachment.Id});
            }

            return deal;
        }

        [HttpGet]
        [Route("api/deals/search")]
        public async Task<DealSearchResponse> FindByCriteria([FromUri] int[] st = null, int? agte = null, int? alte = null, [FromUri] int[] assetIds = null, [FromUri] int[] ot = null, [FromUri] int[] ind = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null, [FromUri] int[] leadUsers = null, [FromUri] int[] dealTypes = null, bool isDead = false, int pg = 1, int ps = 10, string srt = "name", int? ord = 0)
        {
            // This stays null when st is absent or empty, so the criteria then carry no stage
            // filter.
            DealStagesDTO[] stages = null;

            if (st != null && st.Length > 0)
            {
                // Each integer is cast straight to the enum. For example, st=1&st=3 becomes two
                // stage values, and C# casts do not reject numbers without a named member.
                stages = st.Select(s => (DealStagesDTO)s).ToArray();
            }

            // Omitted paging and sorting values fall back to page 1, size 10, sort by "name" and
            // direction 0. An explicit null ord also becomes 0, while omitted array filters stay
            // null.
            var criteria = new DealSearchCriteriaDTO()
            {
                PageNumber = pg,
                PageSize = ps,
                SortBy = srt,
                SortDirection = ord ?? 0,
                AssetIds = assetIds,
                IsDead = isDead,
                Stages = stages,
                AreaFrom = agte,
                AreaTo = alte,
                Cities = ct,
                Markets = mr,
                SpaceTypes = ot,
                Industries = ind,
                LeadUsers = leadUsers,
                DealTypes = dealTypes
            };

            return await _dealService.FindByCriteria(criteria);
        }
        
        [HttpGet]
        [Route("api/deals/{id}/attachments/{attachmentId}", Name = "GetDealAttachment")]
        public async Task<HttpResponseMessage> GetDocument(int id, int attachmentId)
        {
            var document = await _dealService.GetDocument(id, attachmentId);

            // The stream wraps the stored bytes, and the response content reads from it.
            var stream = new MemoryStream(document.Data);

            var result = Request.CreateResponse(HttpStatusCode.OK);
            result.Content = new StreamContent(stream);
            // The type is always application/octet-stream whatever was stored. The original file
            // name is sent both in X-File-Name and in the attachment Content-Disposition.
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            result.Content.Headers.Add("X-File-Name", document.OriginalFileName);
            result.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            result.Content.Headers.ContentDisposition.FileName = document.OriginalFileName;

            return result;
        }

        [HttpPost]
        [Route("api/deals/{id}/attachments")]
        public async Task<DealAttachmentDTO> UploadDocument(int id, int documentTypeId)
        {
            // This endpoint reports a non-multipart body as a bad request, whereas CreateDeal
            // answers 415 for the same case.
            if (!Request.Content.IsMimeMultipartContent())
                throw new BadRequestException("Unsupported media type");

            // Only the first file part is used, and any further parts are ignored.
            var result = await Request.Content.ReadAsMultipartAsync<InMemoryMultipartFormDataStreamProvider>(new InMemoryMultipartFormDataStreamProvider());
            var file = result.Files.FirstOrDefault();

            if (file == null)
                throw new BadRequestException("No file was provided");

            // Unlike CreateDeal, the name checked here is the file name in the part's own
            // Content-Disposition, with quotes stripped.
            var filename = file.Headers.ContentDisposition.FileName.Replace("\"", string.Empty);
            var allowedExtensions = new[] {"png", "jpg", "txt", "rtf", "pdf", "doc", "docx", "xls", "xlsx"};
            var extention = filename.Split('.').Last().ToLower();

            if (!allowedExtensions.Contains(extention))
                throw new BadRequestException("Unsupported file extension");

            var data = await file.ReadAsByteArrayAsync();

            // The stored content type is taken from the part's Content-Type header.
            var dealDocument = await _dealService.UploadDocument(id, documentTypeId, new DocumentFile
            {
                Data = data,
                OriginalFileName = filename,
                ContentType = file.Headers.ContentType.MediaType
            });

            // The returned attachment gets the same download link that GetFull would give it.
            dealDocument.URL = Url.Link("GetDealAttachment", new { id, attachmentId = dealDocument.Id });

            return dealDocument;
        }

        [HttpPut]
        [Route("api/deals/{dealId}/stage")]
        public async Task SetStage(int dealId, [FromBody] SetDealStageRequest setDealStageRequest)
        {
            if (setDealStageRequest == null)
            {
                // nameof puts the parameter name into the message, which here is
                // "setDealStageRequest should be setted.".
                throw new BadRequestException($"{nameof(setDealStageRequest)} should be setted.");

            }
            // The stage id is converted to int before it is handed to the service.
            await _dealService.SetStage(dealId, (int)setDealStageRequest.DealStageId);
        }
        
        [HttpPut]
        [Route("api/deals/{dealId}/dead")]
        public async Task<DealDeadStageInformationDTO> MakeDead(int dealId, [FromBody] DealDeadStageRequest dealDeadStageInfoRequest)
        {
            if (dealDeadStageInfoRequest == null)
            {
                throw new BadRequestException($"{nameof(dealDeadStageInfoRequest)} should be setted.");

            }
            return await _dealService.MakeDeadDeal(dealId, dealDeadStageInfoRequest);
        }

        [HttpGet]
        [Route("api/deals/{dealId}/history")]
        public async Task<IEnumerable<DealHistoryDTO>> GetHistory(int dealId)
        {
            return await _dealService.GetHistoryAsync(dealId);
        }

        [HttpGet]
        [Route("api/deals/viewingstat")]
        public async Task<DealsViewingStatsDTO> GetDealsViewingStats([FromUri] int[] assetIds = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null)
        {
            // Absent filters become empty arrays, so the service never receives null. The
            // arguments are passed as markets, cities and then assets, which differs from the
            // query parameter order.
            return await _dealService.GetDealsViewingStats(mr ?? new int[0], ct ?? new string[0], assetIds ?? new int[0]);
        }

        [HttpGet]
        [Route("api/deals/leadusers")]
        public async Task<IEnumerable<UserDTO>> GetDealLeadUsers()
        {
            return await _dealService.GetDealLeadUsers();
        }

        [HttpDelete]
        [Route("api/deals/{id:int}")]
        public async Task Delete(int id)
        {
            // The id is the only input, and it is handed to the service without further checks.
            await _dealService.DeleteAsync(id);
        }
    }
}
