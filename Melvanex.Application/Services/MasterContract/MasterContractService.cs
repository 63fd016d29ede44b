/*
 * Handles master contracts through the shared contract base class and keeps document bytes in the
 * "contracts" blob container, with attachment metadata in a repository. Uploads write the blob
 * under a fresh GUID name before inserting the row, and deletes remove the blob before the row.
 * Date and archive changes share one load, change and save path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.AttachmentTypeAgg;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Contract;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.ContractAgg;
using Melvanex.DataAccess.Repositories.MasterContractAgg;
using Melvanex.DataAccess.ServiceAgents;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Domain.Aggregates.AttachmentTypeAgg;
using Melvanex.Domain.Aggregates.MasterContractAgg;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Application.Services.MasterContract
{
    public class MasterContractService : ContractServiceBase, IMasterContractService
    {
        private readonly IMasterContractAttachmentRepository _attachments;
        private readonly IAzureBlobStorageServiceAgent _blobs;

        public MasterContractService(IContractRepository contracts, IMasterContractRepository masters, IMasterContractAttachmentRepository attachments,
            IAzureBlobStorageServiceAgent blobs, IUserContext<int> userContext, ITypeAdapter adapter, IEventBus bus) : base(contracts, masters, userContext, adapter, bus)
        {
            _attachments = attachments;
            _blobs = blobs;
        }

        public async Task<DocumentFile> GetDocument(int contractId, int attachmentId)
        {
            var attachment = await FindAttachmentAsync(contractId, attachmentId);
            // The blob is fetched by its stored GUID name, while the file name and content type
            // returned come from the attachment row.
            return new DocumentFile { Data = await _blobs.DownloadAsync("contracts", attachment.BlobName), OriginalFileName = attachment.Name, ContentType = attachment.ContentType };
        }

        public async Task<MasterContractDTO> GetAsync(int contractId) => Map<MasterContractDTO>(await FindAsync(contractId));

        public async Task<MasterContractAttachmentDTO> UploadDocument(int contractId, int documentTypeId, DocumentFile document)
        {
            // The contract is resolved before the upload, so a failed lookup stops the method
            // before any blob is written. A new GUID as BlobName keeps files that share an
            // original name apart.
            var attachment = new MasterContractAttachment
            {
                MasterContractId = (await FindAsync(contractId)).Id,
                AttachmentTypeId = documentTypeId,
                Name = document.OriginalFileName,
                ContentType = document.ContentType,
                BlobName = Guid.NewGuid().ToString(),
                CreatedDate = DateTime.UtcNow
            };
            // The bytes are stored before the row is inserted, so a row exists only once its blob
            // has been written.
            await _blobs.UploadAsync("contracts", attachment.BlobName, document.Data, document.ContentType);
            await _attachments.InsertAsync(attachment);
            return Changed<MasterContractAttachmentDTO>(attachment);
        }

        public async Task DeleteDocument(int contractId, int attachmentId)
        {
            var attachment = await FindAttachmentAsync(contractId, attachmentId);
            // The blob is removed before the row; if the blob delete throws, the row stays in
            // place.
            await _blobs.DeleteAsync("contracts", attachment.BlobName);
            await _attachments.DeleteAsync(attachment);
            Changed<MasterContractAttachmentDTO>(attachment);
        }

        /// <summary>
        /// Attachment type names are read in the signed-in user's locale, and each row yields an Id
        /// and Name pair.
        /// </summary>
        public async Task<IEnumerable<AttachmentTypeDTO>> GetAttachmentTypeLocalizations() =>
            (await _contracts.GetByAsync<AttachmentTypeLocale>(new { _userContext.User.LocaleId })).Select(t => new AttachmentTypeDTO { Id = t.AttachmentTypeId, Name = t.Name }).ToList();

        public Task<MasterContractDTO> UpdateDatesAsync(UpdateMasterContractDatesRequest request) => UpdateAsync(request.Id, m =>
        {
            m.StartDate = request.StartDate;
            m.EndDate = request.EndDate;
        });

        public Task<MasterContractDTO> Archive(int id) => UpdateAsync(id, m => m.IsArchived = true);

        public Task<MasterContractDTO> UnArchive(int id) => UpdateAsync(id, m => m.IsArchived = false);

        /// <summary>
        /// Statistics cover only InPlace contracts, filtered by the criteria's assets, cities and
        /// markets, with MarketIds passed under the name Markets. First throws if the query returns
        /// no row.
        /// </summary>
        public async Task<TenantsGlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria) => (await _contracts.GetStatsAsync<TenantsGlobalStatsDTO>(
            new { criteria.AssetIds, criteria.Cities, Markets = criteria.MarketIds, Status = ContractSearchStatus.InPlace })).First();

        /// <summary>
        /// Shared path for date and archive updates: change mutates the loaded entity in place,
        /// then the masters repository saves it.
        /// </summary>
        private async Task<MasterContractDTO> UpdateAsync(int id, Action<Domain.Aggregates.MasterContractAgg.MasterContract> change)
        {
            var master = await FindAsync(id);
            change(master);
            await _masters.UpdateAsync(master);
            return Changed<MasterContractDTO>(master);
        }

        /// <summary>
        /// Matching on both Id and MasterContractId means an attachment that belongs to another
        /// contract is reported as not found.
        /// </summary>
        private async Task<MasterContractAttachment> FindAttachmentAsync(int contractId, int attachmentId) =>
            (await _contracts.GetByAsync<MasterContractAttachment>(new { Id = attachmentId, MasterContractId = contractId })).FirstOrDefault()
            ?? throw new NotFoundException("Attachment not found");
    }
}
