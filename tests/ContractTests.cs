using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class ContractTests
    {
        private static readonly byte[] Doc = { 1, 2 };
        private readonly ApiFixture _api;
        private HttpClient _client;

        public ContractTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Contracts_Documents_Comments_AndStats()
        {
            var market = await IdAsync("api/markets", new { name = "CM" });
            var asset = await IdAsync("api/assets", new MultipartFormDataContent { { JsonContent.Create(new { name = "CA", city = "Lugo", marketId = market }), "model" } });
            var (at, tower) = ($"api/assets/{asset}/", await IdAsync($"api/assets/{asset}/objects", new { name = "T" }));
            var space = new { assetObjectId = tower, floorId = (await SendAsync("POST", $"{at}objects/{tower}/floors?count=1&autonumerate=true"))[0].GetProperty("id").GetInt32(),
                spaceTypeId = 1, name = "S1", area = 100 };
            var s = new[] { await IdAsync(at + "spaces", space), await IdAsync(at + "spaces", space with { name = "S2", area = 50 }) };
            var b = int.Parse(_api.Sql("INSERT INTO Client (Name, IndustryId) VALUES ('TA', 1), ('TB', 2); SELECT last_insert_rowid();"));
            var a = b - 1;
            var c = $"api/contracts/{await CreateAsync(a, new { spaceId = s[0], price = 10 }, new { spaceId = s[1], price = 20, endDate = "2030-06-30" })}";
            await CreateAsync(b, new { spaceId = s[1], startDate = "2010-01-01", endDate = "2015-01-01" });
            var q = $"assets={asset}";
            await StepsAsync(new { masterContractId = 0, spaceId = 0, price = 12 }, $"PUT {c}/spaces/{s[0]} spaceId:{s[0]},startDate:2020", $"GET {c} price:12.0",
                "POST api/contracts 400 Request should be setted.", $"GET api/contracts/search?{q}&st=0&ipgte=5&iplte=25&expgte=2029-01-01&explte=2100-01-01&stgte=2019-01-01" +
                $"&stlte=2021-01-01&name=ta&twr={tower}&ot=1&ind=1&ct=Lugo&mr={market}&srt=price&ord=1&ps=1 clientName:TA,area:50.0",
                $"GET api/contracts/search?{q}&st=2 totalCount:1}}", $"GET api/contracts/stats?{q} {{count:2,tenantCount:1,area:150.0,rent:2200.0}}",
                $"GET api/contracts/industrystats?{q}&ct=Lugo&mr={market} [{{industryId:1,count:2,", $"GET api/statistics/global/tenants/active?{q}&ind=1 tenantCount:1,",
                $"GET api/contracts/global-stats?assetIds={asset}&marketIds={market} rent:2200.0", $"GET api/space-availability/stats?{q}&mr={market} assetCount:1,count:2,totalArea:150.0,occupiedArea:150.0",
                $"GET api/rollover?assetIds={asset}&ct=Lugo [{{year:2030,count:1,tenantCount:1,area:50.0,",
                $"GET api/marketplace/clients/active?{q}&ind=1 [{{id:{a},name:TA,", $"GET api/marketplace/clients/all?{q}&ord=1&pg=2&ps=1 [{{id:{a},",
                $"GET api/marketplace/clients/past?{q} [{{id:{b},name:TB,",
                $"GET api/marketplace/clients/{b}/full contracts:[{{clientName:TB");

            var d = $"{c}/attachments?documentTypeId=1";
            var url = (await SendAsync("POST", d, Upload("a.pdf"))).GetProperty("url").GetString();
            Assert.Equal(Doc, await _client.GetByteArrayAsync(url));
            await StepsAsync(Upload("a.exe"), $"POST {d} 400 Unsupported file extension", new { masterContractId = 0, text = "Hi" }, $"POST {c}/comments masterContractId:{c[14..]}",
                new { text = "Yo" }, $"POST {c}/comments Yo", $"GET {c}/comments?offset=1&count=1 text:Hi,", new { startDate = "2021-01-01", endDate = "2098-01-01" },
                $"PUT {c}/dates startDate:2021-01-01T00:00:00", $"GET {c}/full {url}", $"DELETE {url} ", $"GET {url} 404", $"PUT {c}/archive isArchived:true",
                Upload("b.pdf"), $"POST {d} 400 Unable to upload attachments to archived tenant", $"PUT {c}/restore isArchived:false",
                "GET api/mastercontractfiletypes Lease agreement", "GET api/renewalstrategies Renew");

            _api.Sql("INSERT INTO Deal (ClientId, DealStageId, IsDead, AreaFrom, AreaTo, CreatedDate, UpdatedDate) VALUES (1, 2, 0, 10, 20, 0, 0), (1, 6, 0, 5, 5, 0, 0), " +
                $"(1, 3, 1, 1, 1, 0, 0); INSERT INTO DealOption (DealId, AssetId) SELECT Id, {asset} FROM Deal ORDER BY Id DESC LIMIT 3");
            d = "GET api/statistics/global/deals/{0}?" + q;
            await StepsAsync(string.Format(d, "active") + "&agte=10&alte=20 {count:1}", string.Format(d, "executed") + " {count:1}", string.Format(d, "dead") + " {count:1}");
            var spanish = _api.AddUser(2);
            _api.Sql($"UPDATE [User] SET LocaleId = 2 WHERE Email = '{spanish}'");
            _client = _api.Client(await _api.TokenAsync(spanish));
            await StepsAsync("GET api/renewalstrategies Renovar", "GET api/mastercontractfiletypes Contrato de arrendamiento");
        }

        private static MultipartFormDataContent Upload(string name) => new() { { new ByteArrayContent(Doc) { Headers = { ContentType = new("application/pdf") } }, "f", name } };

        private Task<int> CreateAsync(int clientId, params object[] spaces) =>
            IdAsync("api/contracts", new { clientId, startDate = "2020-01-01", endDate = "2099-01-01", spaces });

        private async Task<int> IdAsync(string url, object body) => (await SendAsync("POST", url, body)).GetProperty("id").GetInt32();

        // Steps "METHOD url expected" (status or text), each sent with the object before it as body.
        private async Task StepsAsync(params object[] steps)
        {
            object body = null;
            foreach (var step in steps)
            {
                if (step is not string text)
                {
                    body = step;
                    continue;
                }
                var p = text.Split(' ', 3);
                var coded = int.TryParse(p[2].Split(' ')[0], out var code);
                Assert.Contains(coded ? p[2][3..].Trim() : p[2], (await SendAsync(p[0], p[1], body, coded ? (HttpStatusCode)code : HttpStatusCode.OK)).ToString().Replace("\"", ""));
                body = null;
            }
        }

        private async Task<JsonElement> SendAsync(string method, string url, object body = null, HttpStatusCode status = HttpStatusCode.OK)
        {
            _client ??= await _api.AdminClientAsync();
            var response = await _client.SendAsync(new(new(method), url) { Content = body as HttpContent ?? (body == null ? null : JsonContent.Create(body)) });
            Assert.Equal(status, response.StatusCode);
            var text = await response.Content.ReadAsStringAsync();
            return text.StartsWith('{') || text.StartsWith('[') ? JsonDocument.Parse(text).RootElement : default;
        }
    }
}
