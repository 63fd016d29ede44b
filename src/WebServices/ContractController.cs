/*
 * Maps contract REST routes onto IContractService. Query-string filters are packed into a
 * ContractSearchCriteriaDTO for search, stats and industry stats. Create and update requests are
 * checked for a body and a valid model before they are forwarded. Route values override ids in
 * update bodies. Full contract results get download links for their attachments, built from the
 * route named GetMasterContractAttachment, which MasterContractController declares. Every action
 * is async and returns the service result as the response body.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.IndustryStatsAgg;
using Melvanex.Application.DTO.MasterContractAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.Contract;

namespace Melvanex.API.WebServices
{
    /// <summary>
    ///     Rest api methods for retrieving contracts data
    /// </summary>
    [CustomAuthorize]
    public class ContractController : ApiController
    {
        /// <summary>
        /// Injected service that does all lookups and changes; this controller only shapes input
        /// and output.
        /// </summary>
        private readonly IContractService _contractService;

        public ContractController(IContractService contractService)
        {
            _contractService = contractService;
        }

        /// <summary>
        ///     Get Contracts by criteria endpoint.
        /// </summary>
        /// <param name="assets"></param>
        /// <param name="st"></param>
        /// <param name="ipgte"></param>
        /// <param name="iplte"></param>
        /// <param name="expgte"></param>
        /// <param name="explte"></param>
        /// <param name="stgte"></param>
        /// <param name="stlte"></param>
        /// <param name="name"></param>
        /// <param name="twr"></param>
        /// <param name="ot"></param>
        /// <param name="ind"></param>
        /// <param name="srt"></param>
        /// <param name="ord"></param>
        /// <param name="pg"></param>
        /// <param name="ps"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/contracts/search")]
        public async Task<ContractSearchResultDTO> FindContractsByCriteria([FromUri] int[] assets = null,
            int? st = 0,
            int? ipgte = null, int? iplte = null, System.DateTime? expgte = null,
            System.DateTime? explte = null, System.DateTime? stgte = null, System.DateTime? stlte = null,
            string name = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null,
            [FromUri] int[] ind = null, [FromUri] string[] ct = null,
            [FromUri] int[] mr = null, string srt = "name", int? ord = 0, int? pg = 1,
            int? ps = 10)
        {
            // The defaults mean that with no query string the search returns page 1 with 10 items,
            // sorted by name in direction 0 and status 0. An empty value, such as "?pg=", binds to
            // null and falls back to the same default.
            var criteria = new ContractSearchCriteriaDTO
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                SortBy = srt,
                SortDirection = ord ?? 0,
                PageNumber = pg ?? 1,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                PageSize = ps ?? 10,
                Name = name,
                Cities = ct,
                Markets = mr
            };

            // Paging and sort values are passed as bound, with no range check in this method.
            // Status falls back to InPlace only when st is null; any other integer is cast to the
            // enum as is, so an undefined value such as 99 is passed through.
            return await _contractService.FindByCriteriaAsync(criteria);
        }

        /// <summary>
        /// Get contract brief data by id
        /// </summary>
        /// <param name="contractId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/contracts/{contractId:int}")]
        public async Task<ContractDTO> GetContract(int contractId)
        {
            return await _contractService.GetAsync(contractId);
        }

        /// <summary>
        /// Get contract complete data by id
        /// </summary>
        /// <param name="contractId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/contracts/{contractId:int}/full")]
        public async Task<ContractFullDTO> GetFullContract(int contractId)
        {
            // The full contract is enriched with attachment links before it is returned.
            var contract = await _contractService.GetFullAsync(contractId);

            // Each attachment gets an absolute URL on the current host from the named attachment
            // route; for contract 7 and attachment 3 the link points at
            // api/contracts/7/attachments/3.
            foreach (var contractAttachment in contract.Attachments)
            {
               contractAttachment.URL = Url.Link("GetMasterContractAttachment", new { contractId, attachmentId = contractAttachment.Id });
            }
            return contract;
        }

        /// <summary>
        /// Uses the same filters as search, except that sorting, paging, cities and markets are not
        /// accepted, so those criteria properties keep their defaults.
        /// </summary>
        [HttpGet]
        [Route("api/contracts/stats")]
        public async Task<ContractStatsDTO> GetContractsStatsByCriteria([FromUri] int[] assets = null,
            int? st = 0,
            int? ipgte = null, int? iplte = null, System.DateTime? expgte = null,
            System.DateTime? explte = null, System.DateTime? stgte = null, System.DateTime? stlte = null,
            string name = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null,
            [FromUri] int[] ind = null)
        {
            var criteria = new ContractSearchCriteriaDTO
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name
            };
            return await _contractService.GetStatsByCriteriaAsync(criteria);
        }

        [HttpPut]
        [Route("api/contracts/{contractId:int}/spaces/{spaceId:int}")]
        public async Task<ContractDTO> UpdateSpaceContract(int contractId, int spaceId,
            UpdateSpaceContractRequest request)
        {
            // The null-body check must come first, because a missing body would otherwise reach
            // the service.
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }
            if (!ModelState.IsValid)
            {
                // Every model error is joined with ";"; errors "A" and "B" give "Update contract
                // failed. A;B".
                throw new BadRequestException(
                    $"Update contract failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            // Ids from the route overwrite any ids in the body, so the URL decides which master
            // contract and space are changed.
            request.MasterContractId = contractId;
            request.SpaceId = spaceId;
            return await _contractService.UpdateSpaceContractAsync(request);
        }

        [HttpPost]
        [Route("api/contracts")]
        public async Task<MasterContractDTO> CreateContract(CreateContractRequest request)
        {
            // Uses the same two checks and message format as the space update, with the prefix
            // "Create contract failed.".
            if (request == null)
            {
                throw new BadRequestException("Request should be setted.");
            }
            if (!ModelState.IsValid)
            {
                throw new BadRequestException(
                    $"Create contract failed. {string.Join(";", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage))}");
            }

            return await _contractService.CreateAsync(request);
        }

        [HttpGet]
        [Route("api/contracts/industrystats")]
        public async Task<IndustryStatsDTO> GetContractsStatsByIndustry
            ([FromUri] int[] assets = null, [FromUri] string[] ct = null,
            [FromUri] int[] mr = null)
        {
            // Only asset, city and market filters apply here; status and all other criteria keep
            // their defaults.
            var criteria = new ContractSearchCriteriaDTO
            {
                AssetIds = assets,
                Cities = ct,
                Markets = mr
            };

            return await _contractService.GetStatsByIndustry(criteria);
        }
    }
}
