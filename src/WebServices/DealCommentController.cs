/*
 * Lets clients add comments to a deal and page through them, passing each request to the injected
 * comment service. Create rejects a null body or a failed model validation with
 * BadRequestException. Only after both checks does it copy the route id into the request and call
 * the service.
 */
using Melvanex.API.Provider;
using Melvanex.Application.Exceptions;
using System.Linq;
using System.Web.Http;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.Services.DealComment;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class DealCommentController : ApiController
    {
        private readonly IDealCommentService _commentService;

        public DealCommentController(IDealCommentService dealCommentService)
        {
            _commentService = dealCommentService;
        }

        [Route("api/deals/{id:int}/comments")]
        [HttpPost]
        public async System.Threading.Tasks.Task<DealCommentDTO> Create(int id, DealCommentRequest request)
        {
            if (request == null)
            {
                throw new BadRequestException("None of required parameters specified");
            }

            if (!ModelState.IsValid)
            {
                // Joins all messages with ";", so the client sees every binding or validation
                // error in one response.
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // Runs after validation and overwrites any DealId sent in the body with the id from
            // the route.
            request.DealId = id;

            return await _commentService.CreateAsync(request);
        }

        [Route("api/deals/{id:int}/comments")]
        [HttpGet]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<DealCommentDTO>> GetComments(int id, int? offset = 0, int? count = 10)
        {
            // A query like offset= binds to null and falls back to the default; the defaults ask
            // for the first 10 comments.
            return await _commentService.FindByDealIdAsync(id, offset ?? 0, count ?? 10);
        }
    }
}
