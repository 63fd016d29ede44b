/*
 * Adds and pages comments on master contracts, reusing ContractServiceBase for the master lookup,
 * mapping and change events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.ContractCommentAgg;
using Melvanex.Application.Services.Contract;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.ContractAgg;
using Melvanex.DataAccess.Repositories.ContractCommentAgg;
using Melvanex.DataAccess.Repositories.MasterContractAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.ContractCommentAgg.ContractComment;

namespace Melvanex.Application.Services.ContractComment
{
    public class ContractCommentService : ContractServiceBase, IContractCommentService
    {
        private readonly IContractCommentRepository _comments;

        public ContractCommentService(IContractCommentRepository comments, IContractRepository contracts, IMasterContractRepository masters,
            IUserContext<int> userContext, ITypeAdapter adapter, IEventBus bus) : base(contracts, masters, userContext, adapter, bus)
        {
            _comments = comments;
        }

        public async Task<ContractCommentDto> CreateAsync(ContractCommentRequest request)
        {
            // Checks that the master exists first, so a bad id throws NotFoundException before any
            // row is written.
            await FindAsync(request.MasterContractId);
            var comment = Map<Entity>(request);
            // The author and UTC time are set here, overriding whatever the mapping produced.
            comment.UserId = _userContext.User.Id;
            comment.CreatedDate = DateTime.UtcNow;
            await _comments.InsertAsync(comment);
            // Publishes the "Contract" region event, which also drops cached comment pages, and
            // returns the mapped comment.
            return Changed<ContractCommentDto>(comment);
        }

        /// <summary>
        /// Orders newest first by descending Id, then pages: offset 20 with count 10 gives the 21st
        /// to 30th newest, and a count of zero or less gives an empty list.
        /// </summary>
        public async Task<IEnumerable<ContractCommentSearchItemDto>> FindByContractIdAsync(int contractId, int offset, int count) =>
            (await _contracts.GetByAsync<Entity>(new { MasterContractId = contractId })).OrderByDescending(c => c.Id).Skip(offset).Take(count)
            .Select(Map<ContractCommentSearchItemDto>).ToList();
    }
}
