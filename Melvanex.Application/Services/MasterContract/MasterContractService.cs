using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.AttachmentTypeAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.MasterContract
{
    public class MasterContractService : IMasterContractService
    {
        public Task<DocumentFile> GetDocument(int contractId, int attachmentId) => throw new NotImplementedException();

        public Task<MasterContractDTO> GetAsync(int contractId) => throw new NotImplementedException();

        public Task<MasterContractAttachmentDTO> UploadDocument(int contractId, int documentTypeId, DocumentFile document) => throw new NotImplementedException();

        public Task DeleteDocument(int contractId, int attachmentId) => throw new NotImplementedException();

        public Task<IEnumerable<AttachmentTypeDTO>> GetAttachmentTypeLocalizations() => throw new NotImplementedException();

        public Task<MasterContractDTO> UpdateDatesAsync(UpdateMasterContractDatesRequest request) => throw new NotImplementedException();

        public Task<MasterContractDTO> Archive(int id) => throw new NotImplementedException();

        public Task<MasterContractDTO> UnArchive(int id) => throw new NotImplementedException();

        public Task<TenantsGlobalStatsDTO> GetGlobalStatsAsync(GlobalStatsCriteria criteria) => throw new NotImplementedException();
    }
}
