/*
 * Manages deals and the rows linked to them through the deal repository: markets, space types,
 * representatives, options with their asset objects and spaces, attachments whose bytes live in
 * the "deals" blob container, and dead-stage records. Edits to the deal row itself go through
 * EditAsync, which stamps UpdatedDate, diffs every property against a snapshot and publishes an
 * EntityEditedEvent. GetHistoryAsync reads history for the entity name "Deal". Read paths build
 * DTOs and pass them through LinkAsync to attach market and space-type ids. Lookups by id throw
 * NotFoundException when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.DealAgg;
using Melvanex.DataAccess.Repositories.JournalAgg;
using Melvanex.DataAccess.ServiceAgents;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Domain.Aggregates.JournalAgg;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Application.Services.Deal
{
    using Melvanex.Domain.Aggregates.DealAgg;

    public class DealService : IDealService
    {
        private readonly IDealRepository _deals;
        private readonly IMultiChangeRepository _changes;
        private readonly IAzureBlobStorageServiceAgent _blobs;
        private readonly ITypeAdapter _adapter;
        private readonly IEventBus _bus;
        private readonly IUserContext<int> _userContext;

        public DealService(IDealRepository deals, IMultiChangeRepository changes, IAzureBlobStorageServiceAgent blobs,
            ITypeAdapter adapter, IEventBus bus, IUserContext<int> userContext)
        {
            _deals = deals;
            _changes = changes;
            _blobs = blobs;
            _adapter = adapter;
            _bus = bus;
            _userContext = userContext;
        }

        /// <summary>
        /// Dead deals are excluded, and the three filter arrays go to the repository as they are.
        /// </summary>
        public async Task<DealsStagesStatsDTO> GetDealStagesStats(int[] assets, int[] markets, string[] cities) => new DealsStagesStatsDTO
        {
            Stages = await _deals.CountByStageAsync<DealStageCountDTO>(new { AssetIds = assets, Markets = markets, Cities = cities, IsDead = false })
        };

        /// <summary>
        /// Returns the first page of ten live deals in the given stages, sorted by AreaTo; a null
        /// stages argument throws from ToArray.
        /// </summary>
        public Task<IEnumerable<DealSearchItemDTO>> GetTopDeals(IEnumerable<DealStages> stages) => TopAsync<DealSearchItemDTO>("AreaTo", stages.ToArray());

        public Task<IEnumerable<RecentDealItemDTO>> GetRecentDeals() => TopAsync<RecentDealItemDTO>("CreatedDate", null);

        public Task<IEnumerable<DealActivitiesStatsItemDTO>> GetActivityStats() => _deals.GetActivityAsync<DealActivitiesStatsItemDTO>();

        public async Task<DealDTO> CreateAsync(CreateDealRequest request)
        {
            // The stage is always New on creation, whatever the request says, and both timestamps
            // share one instant.
            var deal = Map<Deal>(request);
            deal.DealStageId = (int)DealStages.New;
            deal.CreatedDate = deal.UpdatedDate = DateTime.UtcNow;
            // The deal row is inserted first because every link row below is keyed by deal.Id.
            // Creation does not go through EditAsync, so no EntityEditedEvent is published for it.
            await _deals.InsertAsync(deal);
            await SetLinksAsync(request, deal.Id);
            foreach (var id in request.Representatives)
                await AddContact(deal.Id, id);
            await UpdateOptions(deal.Id, request.Options);
            // Attachments without data are skipped; each of the others is uploaded to blob storage
            // and recorded.
            foreach (var attachment in request.Attachments.Where(a => a.DocumentFile.Data != null))
                await AddDocumentAsync(deal.Id, attachment.AttachmentTypeId, attachment.Name, attachment.DocumentFile);
            return await GetFullAsync(deal.Id);
        }

        public async Task<IEnumerable<DealOptionDTO>> UpdateOptions(int dealId, IEnumerable<DealOptionDTO> options)
        {
            // Replaces all options: the deal lookup throws for an unknown id, then every existing
            // option row is removed, so an empty list leaves the deal with none.
            await _deals.RemoveAsync<DealOption>(new { DealId = (await FindAsync(dealId)).Id });
            foreach (var dto in options)
            {
                var option = Map<DealOption>(dto);
                option.DealId = dealId;
                // option.Id is read after AddAsync to key the asset-object and space rows.
                await _deals.AddAsync(option);
                foreach (var id in dto.AssetObjectIds)
                    await _deals.AddAsync(new DealOptionObject { DealOptionId = option.Id, AssetObjectId = id });
                foreach (var id in dto.SpaceIds)
                    await _deals.AddAsync(new DealOptionSpace { DealOptionId = option.Id, SpaceId = id });
            }
            return await GetOptionsAsync(dealId);
        }

        public async Task<DealFullDTO> UpdateAsync(UpdateDealDetailsRequest request)
        {
            // Only these four fields go through the diffed edit; markets and space types are
            // replaced afterwards and do not appear in the history.
            await EditAsync(request.Id, d =>
            {
                d.LeadUserId = request.LeadUserId;
                d.DealTypeId = request.DealTypeId;
                d.AreaFrom = request.AreaFrom;
                d.AreaTo = request.AreaTo;
            });
            await SetLinksAsync(request, request.Id);
            return await GetFullAsync(request.Id);
        }

        public async Task DeleteOption(int optionId, int dealId)
        {
            // Matching on both ids keeps an option of another deal from being removed; zero
            // removed rows means not found.
            if (await _deals.RemoveAsync<DealOption>(new { Id = optionId, DealId = dealId }) == 0)
                throw new NotFoundException("Option not found");
        }

        /// <summary>
        /// The lookup throws for an unknown deal before the link row is added; an existing
        /// identical link is not checked for here.
        /// </summary>
        public async Task AddContact(int dealId, int representativeId) =>
            await _deals.AddAsync(new DealRepresentative { DealId = (await FindAsync(dealId)).Id, RepresentativeId = representativeId });

        /// <summary>
        /// There is no lookup or row-count check, so removing a missing contact completes without
        /// error.
        /// </summary>
        public Task RemoveContact(int dealId, int representativeId) => _deals.RemoveAsync<DealRepresentative>(new { DealId = dealId, RepresentativeId = representativeId });

        public async Task<DealFullDTO> GetFullAsync(int id)
        {
            // Reuses the search query filtered by Id so the DTO gets its markets and space types
            // through LinkAsync; no match throws.
            var deal = (await LinkAsync(_deals, await _deals.FindAsync<DealFullDTO>(new { Id = id }))).FirstOrDefault() ?? throw new NotFoundException("Deal not found");
            var keys = new { DealId = id };
            deal.Representatives = (await _deals.GetByAsync<DealRepresentative>(keys)).Select(r => r.RepresentativeId).ToArray();
            deal.Options = await GetOptionsAsync(id);
            deal.Attachments = (await _deals.GetByAsync<DealAttachment>(keys)).Select(Map<DealAttachmentDTO>).ToList();
            return deal;
        }

        /// <summary>
        /// Items and TotalCount come from two separate queries on the same criteria.
        /// </summary>
        public async Task<DealSearchResponse> FindByCriteria(DealSearchCriteriaDTO criteria) =>
            new DealSearchResponse { Items = await LinkAsync(_deals, await _deals.FindAsync<DealSearchItemDTO>(criteria)), TotalCount = await _deals.CountAsync(criteria) };

        public async Task<DocumentFile> GetDocument(int dealId, int attachmentId)
        {
            // Matches on both ids, so an attachment of another deal gives "DealAttachment not
            // found".
            var attachment = await FindAsync<DealAttachment>(new { Id = attachmentId, DealId = dealId });
            return new DocumentFile { Data = await _blobs.DownloadAsync("deals", attachment.BlobName), OriginalFileName = attachment.Name, ContentType = attachment.ContentType };
        }

        public async Task<DealAttachmentDTO> UploadDocument(int dealId, int documentTypeId, DocumentFile document)
        {
            // Checks the deal first so that no blob is uploaded for an unknown deal.
            await FindAsync(dealId);
            return await AddDocumentAsync(dealId, documentTypeId, document.OriginalFileName, document);
        }

        /// <summary>
        /// Routed through EditAsync so the stage change is recorded as a DealStageId change.
        /// </summary>
        public Task SetStage(int dealId, int dealStageId) => EditAsync(dealId, d => d.DealStageId = dealStageId);

        public async Task<DealDeadStageInformationDTO> MakeDeadDeal(int dealId, DealDeadStageRequest request)
        {
            var information = Map<DealDeadStageInformation>(request);
            // The lookup throws for an unknown deal before anything is stored; the detail row is
            // added before the deal is flagged dead.
            information.DealId = (await FindAsync(dealId)).Id;
            information.CreatedDate = DateTime.UtcNow;
            await _deals.AddAsync(information);
            await EditAsync(dealId, d => d.IsDead = true);
            return Map<DealDeadStageInformationDTO>(information);
        }

        public async Task<IEnumerable<DealHistoryDTO>> GetHistoryAsync(int dealId) =>
            await _changes.GetHistoryAsync<DealHistoryDTO>("Deal", (await FindAsync(dealId)).Id);

        /// <summary>
        /// The argument order is markets, cities, then asset ids, unlike GetDealStagesStats.
        /// </summary>
        public Task<DealsViewingStatsDTO> GetDealsViewingStats(int[] markets, string[] cities, int[] assetIds) =>
            _deals.GetViewingStatsAsync<DealsViewingStatsDTO>(new { AssetIds = assetIds, Markets = markets, Cities = cities, IsDead = false });

        public async Task<IEnumerable<UserDTO>> GetDealLeadUsers() => (await _deals.GetLeadUsersAsync()).Select(Map<UserDTO>).ToList();

        public async Task DeleteAsync(int id) => await _deals.DeleteAsync(await FindAsync(id));

        /// <summary>
        /// Internal and static so ClientService can attach links to a client's deals too. ToList
        /// materialises the items once, so the ids set in the loop stay on the returned objects.
        /// Each deal costs two extra queries, so ten top deals mean twenty.
        /// </summary>
        internal static async Task<List<T>> LinkAsync<T>(IDealRepository deals, IEnumerable<T> items) where T : DealDTO
        {
            var list = items.ToList();
            foreach (var deal in list)
            {
                var keys = new { DealId = deal.Id };
                deal.Markets = (await deals.GetByAsync<DealMarket>(keys)).Select(m => m.MarketId).ToArray();
                deal.SpaceTypes = (await deals.GetByAsync<DealSpaceType>(keys)).Select(t => t.SpaceTypeId).ToArray();
            }
            return list;
        }

        private async Task<IEnumerable<T>> TopAsync<T>(string sortBy, DealStages[] stages) where T : DealDTO =>
            await LinkAsync(_deals, await _deals.FindAsync<T>(new { Stages = stages, IsDead = false, SortBy = sortBy, SortDirection = 1, PageSize = 10, PageNumber = 1 }));

        private async Task SetLinksAsync(UpdateDealDetailsRequest request, int dealId)
        {
            // Clears and rebuilds: existing market and space-type rows are removed first, so empty
            // request lists remove them all.
            var keys = new { DealId = dealId };
            await _deals.RemoveAsync<DealMarket>(keys);
            await _deals.RemoveAsync<DealSpaceType>(keys);
            foreach (var id in request.Markets)
                await _deals.AddAsync(new DealMarket { DealId = dealId, MarketId = id });
            foreach (var id in request.SpaceTypes)
                await _deals.AddAsync(new DealSpaceType { DealId = dealId, SpaceTypeId = id });
        }

        private async Task<List<DealOptionDTO>> GetOptionsAsync(int dealId)
        {
            var options = new List<DealOptionDTO>();
            // Makes two extra queries per option to collect its asset-object and space ids.
            foreach (var option in await _deals.GetByAsync<DealOption>(new { DealId = dealId }))
            {
                var dto = Map<DealOptionDTO>(option);
                var keys = new { DealOptionId = option.Id };
                dto.AssetObjectIds = (await _deals.GetByAsync<DealOptionObject>(keys)).Select(o => o.AssetObjectId).ToArray();
                dto.SpaceIds = (await _deals.GetByAsync<DealOptionSpace>(keys)).Select(s => s.SpaceId).ToArray();
                options.Add(dto);
            }
            return options;
        }

        private async Task<DealAttachmentDTO> AddDocumentAsync(int dealId, int? attachmentTypeId, string name, DocumentFile file)
        {
            var attachment = new DealAttachment { DealId = dealId, AttachmentTypeId = attachmentTypeId, Name = name, ContentType = file.ContentType, CreatedDate = DateTime.UtcNow };
            // The blob name is a fresh GUID string, assigned to the attachment inline and used as
            // the blob key. The upload happens before the row is added, so a failed upload stores
            // no row.
            await _blobs.UploadAsync("deals", attachment.BlobName = Guid.NewGuid().ToString(), file.Data, file.ContentType);
            await _deals.AddAsync(attachment);
            return Map<DealAttachmentDTO>(attachment);
        }

        private async Task EditAsync(int id, Action<Deal> edit)
        {
            var deal = await FindAsync(id);
            // UpdatedDate is stamped before old is mapped, so it holds the same value on both
            // sides and drops out of the diff while still dating the change.
            deal.UpdatedDate = DateTime.UtcNow;
            var old = Map<Deal>(deal);
            edit(deal);
            // The event is published only after the update call returns, so a failed update
            // publishes nothing.
            await _deals.UpdateAsync(deal);
            // Every public property of Deal is compared as interpolated text, so a null and an
            // empty string count as equal. For example, AreaTo going from 500 to 750 yields
            // FieldName "AreaTo", OldValue "500", NewValue "750". An edit with no differences
            // still publishes an event with an empty list.
            _bus.Publish(new EntityEditedEvent
            {
                Edit = new MultiChange { EntityName = "Deal", EntityId = id, UserId = _userContext.User.Id, ChangeDate = deal.UpdatedDate },
                Changes = typeof(Deal).GetProperties().Select(p => new Change { FieldName = p.Name, OldValue = $"{p.GetValue(old)}", NewValue = $"{p.GetValue(deal)}" })
                    .Where(c => c.OldValue != c.NewValue).ToList()
            });
        }

        private async Task<Deal> FindAsync(int id) => await _deals.GetAsync(id) ?? throw new NotFoundException("Deal not found");

        /// <summary>
        /// Returns the first row matching the key object; the error message names the requested
        /// type.
        /// </summary>
        private async Task<T> FindAsync<T>(object keys) where T : class =>
            (await _deals.GetByAsync<T>(keys)).FirstOrDefault() ?? throw new NotFoundException($"{typeof(T).Name} not found");

        private T Map<T>(object source) => _adapter.Create<object, T>(source);
    }
}
