/*
 * Drives the client and deal API from start to end as an admin. It builds a market, asset, tower,
 * floor and space, then two clients and a representative, and takes one deal through creation with
 * a file, stage, details, options, comments, being marked dead and deletion, checking searches,
 * stats and lookup lists on the way. Every request passes through Go, which turns a one-line step
 * into method, URL, expected status and a fragment the body must hold; Id and All build on it.
 * `_client` switches to a Spanish-locale user at the end, so the localized lookup has to stay
 * last.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Melvanex.Tests
{
    /// <summary>
    /// Classes in the "api" collection get the same ApiFixture instance, and xUnit runs them one
    /// after another rather than in parallel.
    /// </summary>
    [Collection("api")]
    public class DealTests
    {
        private readonly ApiFixture _api;
        /// <summary>
        /// Stays null until the first Go, which fills it with the admin client.
        /// </summary>
        private HttpClient _client;

        public DealTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task ClientsRepresentativesAndDeals_WithHistoryDashboardFunnelAndLookups()
        {
            // The broker id stays a string because `Sql` returns one; it is parsed for the request
            // body and spliced as-is into expected text.
            var (b, m) = (_api.Sql("INSERT INTO Broker (Name) VALUES ('B'); SELECT last_insert_rowid();"), await Id("api/markets", new { name = "M" }));
            var a = await Id("api/assets", Form(new { name = "A", city = "Cadiz", marketId = m }));
            var t = await Id($"api/assets/{a}/objects", new { name = "T" });
            // The floors endpoint returns an array, so Id reads the id of its first element.
            var f = await Id($"api/assets/{a}/objects/{t}/floors?count=1&autonumerate=true", null);
            var s = await Id($"api/assets/{a}/spaces", new { assetObjectId = t, floorId = f, spaceTypeId = 1, name = "S", area = 9 });
            // `x` is a second client that is used only to show that a body id or a foreign path is
            // ignored or refused.
            var (id, x) = (await Id("api/clients", new { name = "Acme", brokerId = int.Parse(b) }), await Id("api/clients", new { name = "X" }));
            var c = $"api/clients/{id}";
            var rep = await Id(c + "/representatives", new { name = "Rep" });
            var r = $"{c}/representatives/{rep}";
            await Go("POST api/clients 400 None of required parameters specified");
            await Go("POST api/clients 400 Errors:", new { email = "x" });
            // The body carries `id = x`, yet the reply must hold `id:{id}`, so the id in the path
            // wins. The broker is kept although it is not sent, and the email comes back null.
            await Go($"PUT {c}/basic brokerId:{b},industryId:2,email:null,phone:5,id:{id},name:Basic", new { id = x, name = "Basic", phone = "5", industryId = 2 });
            await Go($"PUT {r} Rep 2", new { name = "Rep 2" });
            // The search for "BAS" must match "Basic" regardless of case. The last step asks for
            // the representative under the other client and must get 404.
            await All($"GET api/clients?brokerId={b} [{{id:{id},name:Basic}}]", "GET api/clients/search?name=BAS&maxResults=1 Basic}]", $"GET {c}/full [{{clientId:{id},id:",
                $"GET {c}/representatives?search=2&maxResults=1 Rep 2", $"GET {r} Rep 2", $"GET {r.Replace(c, "api/clients/" + x)} 404");
            // This option is sent twice at 141, once with a viewing date of now, which gives the
            // `viewings:2` expected from viewingstat.
            var option = new { assetId = a, viewingDate = DateTime.UtcNow.AddDays(2), assetObjectIds = new[] { t }, spaceIds = new[] { s } };
            // The part named "f" is the file whose attachment entry has `uniqueId` "f"; an .exe
            // name is refused before the deal is saved.
            await Go("POST api/deals 400 Unsupported file extension", Form(new { clientId = id, attachments = new[] { new { uniqueId = "f", name = "x.exe" } } }, "f"));
            var deal = await Id("api/deals", Form(new { clientId = id, dealTypeId = 1, markets = new[] { m }, spaceTypes = new[] { 1 }, representatives = new[] { rep },
                options = new[] { option }, attachments = new[] { new { uniqueId = "f", name = "plan.PDF" } } }, "f"));
            var (d, q) = ($"api/deals/{deal}", $"mr={m}&ct=Cadiz&assetIds={a}");
            // Takes the first `url` value from the full deal JSON; `[rep]` checks the
            // representative list.
            var file = await _client.GetAsync(Regex.Match(await Go($"GET {d}/full [{rep}]"), "url\":\"([^\"]+)").Groups[1].Value);
            // The download must keep the upper-case name in X-File-Name and carry the single byte
            // 7 that Form writes.
            Assert.Equal("plan.PDF 7", $"{file.Headers.GetValues("X-File-Name").Single()} {(await file.Content.ReadAsByteArrayAsync()).Single()}");
            await Go($"POST {d}/comments dealId:{deal}", new { dealId = 0, text = "Hi" });
            // Moves the deal from stage 1 to 4; the history step later expects exactly that
            // old/new pair.
            await Go($"PUT {d}/stage 204", new { dealStageId = 4 });
            await Go($"PUT {d}/details leadUserId:1,dealTypeId:1,areaFrom:60", new { leadUserId = 1, dealTypeId = 1, areaFrom = 60, areaTo = 90, markets = new[] { m }, spaceTypes = new[] { 1 } });
            // PUT with an array replaces the options and returns them as an array; the first id is
            // deleted later in the steps.
            var o = await Id($"{d}/options", new[] { option, option with { viewingDate = DateTime.UtcNow } }, "PUT");
            await Go($"POST {d}/attachments?documentTypeId=1 attachments/", new MultipartFormDataContent { { new ByteArrayContent(new byte[1]) { Headers = { ContentType = new("text/plain") } }, "f", "a.txt" } });
            // A dead request with no reason is expected to fail with 500 and leave the deal alive,
            // as `isDead:false` below confirms.
            await Go($"PUT {d}/dead 500", new { });
            await All($"GET api/deals/search?st=4&agte=60&alte=90&{q}&ot=1&ind=2&dealTypes=1&leadUsers=1&srt=areaTo&ord=1&ps=5 markets:[{m}],spaceTypes:[1]}}],totalCount:1",
                $"GET {d}/full isDead:false", $"GET {c}/full markets:[{m}],spaceTypes:[1]", $"GET api/deals/viewingstat?{q} viewings:2",
                $"GET api/marketplace/dealstagesstats?{q} {{stage:4,count:1}}", "GET api/marketplace/topactives spaceTypes:[1]", "GET api/marketplace/topinquiries []", "GET api/marketplace/recentdeals name:Basic",
                "GET api/marketplace/activitystats count:", $"GET api/funnel/deal-stats?{q} {{stage:3,count:1}}", $"DELETE {d}/representatives/{rep} 204", $"POST {d}/representatives/{rep} 204",
                $"GET {d}/comments?offset=0&count=1 Hi", $"DELETE {d}/options/{o} 204", "GET api/deals/leadusers admin@", $"GET {d}/history userId:1",
                $"GET {d}/history DealStageId,oldValue:1,newValue:4", "GET api/dealtypes New lease", "GET api/dealstagereasons Price", "GET api/dealstageoutcomes Leased elsewhere");
            // With a reason and an outcome the deal is marked dead and the comment is echoed; the
            // search that follows finds it under `isDead=true`.
            await Go($"PUT {d}/dead Gone", new { dealDeadStageReasonId = 1, dealDeadStageOutcomeId = 2, comment = "Gone" });
            await All($"GET api/deals/search?isDead=true&{q} totalCount:1", $"DELETE {d} 204", $"DELETE {r} 204", $"GET {r} 404");
            await Go($"PUT {c} industryId:1,email:null,phone:null,id:{id},name:Acme", new { name = "Acme", industryId = 1 });
            await Go($"GET {c} Acme");
            var spanish = _api.AddUser(2);
            _api.Sql($"UPDATE [User] SET LocaleId = 2 WHERE Email = '{spanish}'");
            _client = _api.Client(await _api.TokenAsync(spanish));
            await Go("GET api/dealstages Nuevo");
        }

        private async Task All(params string[] steps)
        {
            foreach (var step in steps)
                await Go(step);
        }

        // "METHOD url [status] [text]": the response has the status (else 200) and, without quotes, holds the text.
        private async Task<string> Go(string step, object body = null)
        {
            // Example: "PUT x/stage 204" gives status 204 and an empty fragment, which any body
            // contains, while "GET x Rep 2" gives no status, so 200 is expected, and the fragment
            // "Rep 2". A fragment that starts with three digits would be read as a status.
            var p = Regex.Match(step, @"(\S+) (\S+) ?(\d{3}\b)? ?(.*)").Groups;
            _client ??= await _api.AdminClientAsync();
            // HttpContent is sent as it is, any other object as JSON, and null as no content.
            var response = await _client.SendAsync(new(new(p[1].Value), p[2].Value) { Content = body as HttpContent ?? (body == null ? null : JsonContent.Create(body)) });
            var text = await response.Content.ReadAsStringAsync();
            // Quotes are stripped, which lets expected fragments be written without them; the
            // failure message shows the step and the body.
            Assert.True($"{(int)response.StatusCode}" == (p[3].Value == "" ? "200" : p[3].Value) && text.Replace("\"", "").Contains(p[4].Value), $"{step}: {text}");
            return text;
        }

        private async Task<int> Id(string url, object body, string method = "POST")
        {
            var root = JsonDocument.Parse(await Go($"{method} {url}", body)).RootElement;
            // A reply that is an array yields its first element's id.
            return (root.ValueKind == JsonValueKind.Array ? root[0] : root).GetProperty("id").GetInt32();
        }

        private static MultipartFormDataContent Form(object model, string file = null)
        {
            // The model goes as JSON text in the "model" part; when `file` is set, a part with
            // that name and the file name "b" holds the one byte 7.
            var form = new MultipartFormDataContent { { new StringContent(JsonSerializer.Serialize(model)), "model" } };
            if (file != null)
                form.Add(new ByteArrayContent(new byte[] { 7 }), file, "b");
            return form;
        }
    }
}
