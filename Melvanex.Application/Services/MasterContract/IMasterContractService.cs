/*
 * Contract for master contracts: reading one, managing documents attached as files, listing
 * localized attachment types, changing dates or archive state, and computing tenant statistics for
 * contracts in place. Each document operation takes both the contract id and the attachment or
 * document type id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AttachmentTypeAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.MasterContract
{
    public interface IMasterContractService
    {
        Task<DocumentFile> GetDocument(int contractId, int attachmentId);
        Task<MasterContractDTO> GetAsync(int contractId);
        Task<MasterContractAttachmentDTO> UploadDocument(int contractId, int documentTypeId, DocumentFile document);
        Task DeleteDocument(int contractId, int attachmentId);
        Task<IEnumerable<AttachmentTypeDTO>> GetAttachmentTypeLocalizations();
        Task<MasterContractDTO> UpdateDatesAsync(UpdateMasterContractDatesRequest request);
        Task<MasterContractDTO> Archive(int id);
        Task<MasterContractDTO> UnArchive(int id);
        Task<TenantsGlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria);
    }
}
