using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.Space
{
    public class SpaceService : ISpaceService
    {
        public Task<SpaceSearchResponse> FindByCriteriaAsync(SpaceSearchCriteriaRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetAsync(int assetId) => throw new NotImplementedException();

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForAssetObjectAsync(int assetId, int assetObjectId) => throw new NotImplementedException();

        public Task<IEnumerable<SpaceBaseDTO>> GetSpacesForFloorAsync(int assetId, int assetObjectId, int floorId) => throw new NotImplementedException();

        public Task<SpaceDTO> GetByIdAsync(int id, int assetId) => throw new NotImplementedException();

        public Task<FullSpaceDTO> GetFullByIdAsync(int id, int assetId) => throw new NotImplementedException();

        public Task<SpaceBaseDTO> CreateAsync(int assetId, int assetObjectId, int floorId, CreateSpaceRequest request) => throw new NotImplementedException();

        public Task<SpaceBaseDTO> UpdateAsync(int id, int assetId, int assetObjectId, int floorId, UpdateSpaceRequest request) => throw new NotImplementedException();

        public Task DeleteAsync(int id, int assetId) => throw new NotImplementedException();

        public Task<SpaceBaseDTO> UpdateBasicDataAsync(UpdateSpaceBasicDataRequest request) => throw new NotImplementedException();

        public Task<SpaceStatsDTO> GetStatsByCriteriaAsync(SpaceSearchCriteriaRequest request) => throw new NotImplementedException();

        public Task<SpaceStatisticDTO> GetSpaceStatsAsync(SpaceSearchCriteriaRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<SpaceDTO>> GetAvailableSpaces(int assetId, int assetObjectId, int[] spaceTypes) => throw new NotImplementedException();

        public Task<SpaceBaseDTO> Archive(int assetId, int id) => throw new NotImplementedException();

        public Task<SpaceBaseDTO> UnArchive(int assetId, int id) => throw new NotImplementedException();

        public Task<SpaceRequirentsValidationResponse> CheckRequirementsForArchiving(int assetId, int id) => throw new NotImplementedException();
    }
}
