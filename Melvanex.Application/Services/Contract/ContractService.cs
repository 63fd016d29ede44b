/*
 * Reads and writes master contracts and the per-space contracts under them. A master is loaded
 * with FindAsync, mapped to a DTO and given its child contracts; the full view also adds the
 * master's attachments. Writes go through SaveAsync, which fills in missing dates from the master,
 * inserts or updates the child row, and calls Changed to publish an EntityChangedEvent for the
 * "Contract" region. ContractServiceBase holds the repositories, mapping, lookup and publishing
 * that ContractCommentService also uses.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.IndustryStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.ContractAgg;
using Melvanex.DataAccess.Repositories.MasterContractAgg;
using Melvanex.Domain.Aggregates.MasterContractAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Entity = Melvanex.Domain.Aggregates.ContractAgg.Contract;
using Master = Melvanex.Domain.Aggregates.MasterContractAgg.MasterContract;

namespace Melvanex.Application.Services.Contract
{
    public class ContractService : ContractServiceBase, IContractService
    {
        public ContractService(IContractRepository contracts, IMasterContractRepository masters, IUserContext<int> userContext, ITypeAdapter adapter, IEventBus bus)
            : base(contracts, masters, userContext, adapter, bus)
        {
        }

        /// <summary>
        /// Runs two queries: one for the page of items, and one for the statistics whose Count
        /// becomes TotalCount for the same criteria.
        /// </summary>
        public async Task<ContractSearchResultDTO> FindByCriteriaAsync(ContractSearchCriteriaDTO criteria) => new ContractSearchResultDTO
        {
            Items = await _contracts.FindAsync<ContractSearchItemDTO>(criteria),
            TotalCount = (await GetStatsByCriteriaAsync(criteria)).Count
        };

        /// <summary>
        /// contractId here is a master contract id; LoadAsync looks it up in the master repository.
        /// </summary>
        public Task<ContractDTO> GetAsync(int contractId) => LoadAsync<ContractDTO>(contractId);

        public async Task<ContractFullDTO> GetFullAsync(int contractId)
        {
            var contract = await LoadAsync<ContractFullDTO>(contractId);
            contract.Attachments = (await _contracts.GetByAsync<MasterContractAttachment>(new { MasterContractId = contractId })).Select(Map<MasterContractAttachmentDTO>).ToList();
            return contract;
        }

        /// <summary>
        /// First throws InvalidOperationException if the statistics query returns no row.
        /// </summary>
        public async Task<ContractStatsDTO> GetStatsByCriteriaAsync(ContractSearchCriteriaDTO criteria) => (await _contracts.GetStatsAsync<ContractStatsDTO>(criteria)).First();

        public async Task<ContractDTO> UpdateSpaceContractAsync(UpdateSpaceContractRequest request)
        {
            // The child contract is found by master id and space id; a missing pair throws before
            // the master is checked.
            var contract = (await _contracts.GetByAsync<Entity>(new { request.MasterContractId, request.SpaceId })).FirstOrDefault()
                ?? throw new NotFoundException("Contract not found");
            await SaveAsync(request, await FindAsync(request.MasterContractId), contract.Id);
            return await GetAsync(request.MasterContractId);
        }

        public async Task<MasterContractDTO> CreateAsync(CreateContractRequest request)
        {
            var master = Map<Master>(request);
            await _masters.InsertAsync(master);
            // Each space becomes its own child row and publishes its own region event; with no
            // spaces, only the master is inserted and nothing is published.
            foreach (var space in request.Spaces)
                await SaveAsync(space, master);
            return Map<MasterContractDTO>(master);
        }

        public async Task<IndustryStatsDTO> GetStatsByIndustry(ContractSearchCriteriaDTO criteria) =>
            new IndustryStatsDTO { Items = await _contracts.GetStatsAsync<IndustryStatsItemDTO>(criteria, "IndustryId") };

        private async Task<T> LoadAsync<T>(int id) where T : ContractDTO
        {
            var contract = Map<T>(await FindAsync(id));
            contract.Contracts = (await _contracts.GetByAsync<Entity>(new { MasterContractId = id })).Select(Map<ContractItemDTO>).ToList();
            return contract;
        }

        /// <summary>
        /// id 0 means a new row, so CreateAsync inserts, while UpdateSpaceContractAsync passes the
        /// existing id to update. A null StartDate or EndDate takes the master's value, so a space
        /// saved without dates gets the master's dates.
        /// </summary>
        private async Task SaveAsync(UpdateSpaceContractRequest request, Master master, int id = 0)
        {
            var contract = Map<Entity>(request);
            contract.Id = id;
            contract.MasterContractId = master.Id;
            contract.StartDate = request.StartDate ?? master.StartDate;
            contract.EndDate = request.EndDate ?? master.EndDate;
            // The cast gives both branches of the conditional a common Task type so either call
            // can be awaited.
            await (id == 0 ? (Task)_contracts.InsertAsync(contract) : _contracts.UpdateAsync(contract));
            Changed<Entity>(contract);
        }
    }

    public abstract class ContractServiceBase
    {
        protected readonly IContractRepository _contracts;
        protected readonly IMasterContractRepository _masters;
        protected readonly IUserContext<int> _userContext;
        private readonly ITypeAdapter _adapter;
        private readonly IEventBus _bus;

        protected ContractServiceBase(IContractRepository contracts, IMasterContractRepository masters, IUserContext<int> userContext, ITypeAdapter adapter, IEventBus bus)
        {
            _contracts = contracts;
            _masters = masters;
            _userContext = userContext;
            _adapter = adapter;
            _bus = bus;
        }

        /// <summary>
        /// Shared lookup: a missing master throws NotFoundException naming the id, e.g. "Contract
        /// 12 not found".
        /// </summary>
        protected async Task<Master> FindAsync(int id) => await _masters.GetAsync(id) ?? throw new NotFoundException($"Contract {id} not found");

        protected T Map<T>(object source) => _adapter.Create<object, T>(source);

        /// <summary>
        /// The event names only the "Contract" region, so CacheService clears that whole region,
        /// including cached comment pages, rather than this entity's keys alone.
        /// </summary>
        protected T Changed<T>(object entity)
        {
            _bus.Publish(new EntityChangedEvent("Contract"));
            return Map<T>(entity);
        }
    }
}
