/*
 * Lets clients add comments to a contract and page through them, passing each request to the
 * injected comment service. Create checks the request in a fixed order: a missing body first, then
 * model validation, and only then does it set the contract id. Both checks throw
 * BadRequestException, so the service is called only for a non-null, valid request.
 */
using Melvanex.API.Provider;
using Melvanex.Application.Exceptions;
using System.Linq;
using System.Web.Http;
using Melvanex.Application.DTO.ContractCommentAgg;
using Melvanex.Application.Services.ContractComment;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class ContractCommentController : ApiController
    {
        private readonly IContractCommentService _commentService;

        public ContractCommentController(IContractCommentService contractCommentService)
        {
            _commentService = contractCommentService;
        }

        [Route("api/contracts/{id:int}/comments")]
        [HttpPost]
        public async System.Threading.Tasks.Task<ContractCommentDto> Create(int id, ContractCommentRequest request)
        {
            // A POST with no body binds the request to null, so this check runs before any
            // property is read.
            if (request == null)
            {
                throw new BadRequestException("None of required parameters specified");
            }

            if (!ModelState.IsValid)
            {
                // Joins every validation message into one text; two errors "A" and "B" become
                // "Errors: A;B".
                throw new BadRequestException($"Errors: {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // Replaces any contract id sent in the body, so the comment always belongs to the
            // contract in the URL.
            request.MasterContractId = id;

            return await _commentService.CreateAsync(request);
        }

        [Route("api/contracts/{id:int}/comments")]
        [HttpGet]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ContractCommentSearchItemDto>> GetComments(int id, int? offset = 0, int? count = 10)
        {
            // offset and count default to 0 and 10, also when a client sends them empty, such as
            // count=.
            return await _commentService.FindByContractIdAsync(id, offset ?? 0, count ?? 10);
        }
    }
}
