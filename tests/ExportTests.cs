/*
 * Seeds one asset straight into the database with an available and an unavailable space, two
 * clients whose contracts fall in different time states, and three deals. It then downloads each
 * export for that asset and counts the rows of the first worksheet. Each InlineData names the
 * route, the expected file name and the number of data rows, and the header adds one row. A second
 * request for asset 0 must return the header alone.
 */
using System.IO.Compression;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class ExportTests
    {
        private readonly ApiFixture _api;

        public ExportTests(ApiFixture api) => _api = api;

        [Theory]
        [InlineData("activedeals", "Active Deals", 1), InlineData("executeddeals", "Executed Deals", 1), InlineData("deaddeals", "Dead Deals", 1)]
        [InlineData("allunits", "All Units", 2), InlineData("availableunits", "Availabilities", 1), InlineData("unavailableunits", "Unavailabilities", 1)]
        [InlineData("inplacecontracts", "InPlace Contracts", 1), InlineData("incomingcontracts", "InComing Contracts", 1)]
        [InlineData("expiredcontracts", "Expired Contracts", 1), InlineData("archivedcontracts", "Archived Contracts", 1)]
        [InlineData("marketplace/clients/active", "Marketplace - Active Clients", 1), InlineData("marketplace/clients/past", "Marketplace - Past Clients", 1)]
        [InlineData("marketplace/clients/all", "Marketplace - All Clients", 2)]
        public async Task Export_HoldsTheRecordsItsFiltersSelect_UnderAHeader(string export, string file, int rows)
        {
            // Each later statement finds the new asset through this subquery, so the batch depends
            // on no other asset being inserted between its statements.
            const string asset = "(SELECT MAX(Id) FROM Asset)";
            // Trace: both new clients get a master contract, with IsArchived taken from a name
            // comparison that matches neither, and the earlier client ("Active") gets a third,
            // archived one. With M3 as the newest master, the join maps n=0 (running) and n=1
            // (future) to M3−2 (Active), n=2 (ended) to M3−1 ("Past") and n=3 to the archived M3.
            // The newest client gets three deals: stage 1 and stage 6 alive, stage 2 dead. Each
            // deal gets space type 4.
            _api.Sql("INSERT INTO Asset (Name, IsArchived) VALUES ('Export', 0); " +
                $"INSERT INTO AssetObject (AssetId, Name, IsHidden) VALUES ({asset}, 'T', 0); " +
                $"INSERT INTO Floor (AssetId, AssetObjectId, Number) VALUES ({asset}, (SELECT MAX(Id) FROM AssetObject), 1); " +
                $"INSERT INTO Space (AssetId, AssetObjectId, FloorId, SpaceTypeId, Name, Area, IsAvailable, IsArchived) SELECT {asset}, MAX(AssetObjectId), MAX(Id), 1, 'S', 10, 1, 0 FROM Floor; " +
                $"INSERT INTO Space (AssetId, AssetObjectId, FloorId, SpaceTypeId, Name, Area, IsAvailable, IsArchived) SELECT AssetId, AssetObjectId, FloorId, 1, 'U', 20, 0, 0 FROM Space WHERE Id = (SELECT MAX(Id) FROM Space); " +
                "INSERT INTO Client (Name) VALUES ('Active'), ('Past'); " +
                "INSERT INTO MasterContract (ClientId, StartDate, EndDate, IsArchived) SELECT Id, '2010-01-01', '2099-01-01', Name = 'Archive' FROM Client WHERE Id > (SELECT MAX(Id) - 2 FROM Client); " +
                "INSERT INTO MasterContract (ClientId, StartDate, EndDate, IsArchived) SELECT MAX(Id) - 1, '2010-01-01', '2099-01-01', 1 FROM Client; " +
                "INSERT INTO Contract (MasterContractId, SpaceId, StartDate, EndDate, Price) SELECT m.Id, (SELECT MAX(Id) FROM Space), s, e, 5 FROM MasterContract m " +
                "JOIN (SELECT 0 AS n, '2020-01-01' AS s, '2099-01-01' AS e UNION SELECT 1, '2090-01-01', '2095-01-01' UNION SELECT 2, '2010-01-01', '2015-01-01' UNION SELECT 3, '2020-01-01', '2099-01-01') " +
                "ON m.Id = (SELECT MAX(Id) FROM MasterContract) - CASE n WHEN 2 THEN 1 WHEN 3 THEN 0 ELSE 2 END; " +
                "INSERT INTO Deal (ClientId, DealStageId, IsDead, CreatedDate, UpdatedDate) SELECT (SELECT MAX(Id) FROM Client), s, d, '2024-01-01', '2024-01-01' FROM (SELECT 1 AS s, 0 AS d UNION SELECT 6, 0 UNION SELECT 2, 1); " +
                $"INSERT INTO DealOption (DealId, AssetId) SELECT Id, {asset} FROM Deal ORDER BY Id DESC LIMIT 3; " +
                "INSERT INTO DealSpaceType (DealId, SpaceTypeId) SELECT Id, 4 FROM Deal ORDER BY Id DESC LIMIT 3");
            var assetId = _api.Sql("SELECT MAX(Id) FROM Asset");

            var client = await _api.AdminClientAsync();
            // The asset id goes under both `assets` and `assetIds`, and `ord`, `av` and `st` are
            // sent empty.
            var response = await client.GetAsync($"api/exportdata/{export}?assets={assetId}&assetIds={assetId}&ord=&av=&st=");
            var body = await response.Content.ReadAsByteArrayAsync();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The header value may be quoted, so quotes are trimmed before the name is compared.
            Assert.Equal($"{file}.xlsx", response.Content.Headers.ContentDisposition.FileName.Trim('"'));
            Assert.Equal(body.Length, response.Content.Headers.ContentLength);
            // One header row plus the rows this export's filter selects from the seed.
            Assert.Equal(1 + rows, Rows(body));
            // Deal exports must list space type 4, which the sheet stores as a shared string.
            if (export.EndsWith("deals"))
                Assert.Contains("<t>4</t>", new StreamReader(new ZipArchive(new MemoryStream(body)).GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd());

            // Asset 0 matches none of the seed, so the sheet holds only its header.
            Assert.Equal(1, Rows(await client.GetByteArrayAsync($"api/exportdata/{export}?assets=0&assetIds=0")));
        }

        private static int Rows(byte[] xlsx)
        {
            using var zip = new ZipArchive(new MemoryStream(xlsx));
            // Counts elements whose local name is "row" in the first worksheet, whatever their
            // namespace.
            return XDocument.Load(zip.GetEntry("xl/worksheets/sheet1.xml").Open()).Descendants().Count(e => e.Name.LocalName == "row");
        }
    }
}
