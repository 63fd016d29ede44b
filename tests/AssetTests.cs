/*
 * Drives the market, landlord, lookup, asset, object, floor and space endpoints of the shared
 * program, mostly through a step script. Each script line gives a method, a URL, an optional JSON
 * body, an optional status and text the reply must contain. Ids come from the replies to POSTs,
 * and assets are created by multipart posts that carry a small image. Brokers, contracts and deals
 * are written straight into the database. All requests in a test go through one client, made on
 * first use with an admin token and swapped for another user's client where a test goes on as that
 * user.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Xunit;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class AssetTests
    {
        private readonly ApiFixture _api;
        /// <summary>
        /// Null until the first request, then an admin client; xUnit makes a new instance for each
        /// test, so no client carries over from one test to the next.
        /// </summary>
        private HttpClient _client;

        public AssetTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Markets_Landlords_AndLocalizedLookups()
        {
            // Bodies here use unquoted names and single quotes and are sent exactly as written.
            var m = $"api/markets/{await IdAsync("api/markets", "{name:'North'}")}";
            var broker = Broker();
            var landlord = await IdAsync("api/landlords", $"{{name:'Lord',brokerId:{broker}}}");
            // Error lines put the status before the expected message text, as with 400 for a
            // body-less POST to api/markets; a search with maxResults=1 must still return an
            // array.
            await StepsAsync($$"""
PUT {{m}} {name:'South'} South
GET {{m}} South
GET api/markets South
GET api/markets/search?name=SOU&maxResults=1 [{id:
DELETE {{m}}
GET {{m}} 404
POST api/markets 400 Request should be setted.
GET api/landlords?brokerId={{broker}} [{id:{{landlord}},
GET api/landlords Lord
POST api/landlords 400 None of required parameters specified
GET api/industries Technology
""");
            // A role-2 user moved to locale 2 gets lookup names in that locale, so lists are
            // checked again with its client.
            var spanish = _api.AddUser(2);
            _api.Sql($"UPDATE [User] SET LocaleId = 2 WHERE Email = '{spanish}'");
            _client = _api.Client(await _api.TokenAsync(spanish));
            await StepsAsync("GET api/spacetypes Oficina\nGET api/industries Tecnología");
        }

        [Fact]
        public async Task Assets_AreCreatedWithImage_Updated_Listed_Searched_AndArchived()
        {
            var (broker, market) = (Broker(), await IdAsync("api/markets", "{name:'M'}"));
            var asset = await CreateAssetAsync(new { name = "A", city = "Sevilla", marketId = market, brokerId = broker });
            // id is the fragment "id:N," as it reads once quotes are stripped, and image is the
            // URL given at creation, which later steps compare and fetch.
            var (a, id, image) = ($"api/assets/{asset.GetProperty("id")}", $"id:{asset.GetProperty("id")},", asset.GetProperty("imageUrl").GetString());
            await CreateAssetAsync(new { name = "C", marketId = market });
            // After this one-byte JPEG upload succeeds, the next steps expect the asset to still
            // show its first image URL.
            var file = new ByteArrayContent(new byte[] { 1 }) { Headers = { ContentType = new("image/jpeg") } };
            Assert.True((await _client.PostAsync($"{a}/image", new MultipartFormDataContent { { file, "f", "b.jpg" } })).IsSuccessStatusCode);
            // The PUT body carries id 0, yet the reply must show the URL's id. Page 2 of size 1
            // must hold this asset, and the market search counts both assets. After its image is
            // deleted, the old image URL gives 404. DELETE on the asset archives it instead of
            // removing it, and deleting its market leaves the asset with marketId null.
            await StepsAsync($$"""
PUT {{a}} {id:0,name:'B',address:'GranVia',city:'Sevilla',marketId:{{market}},brokerId:{{broker}}} {{id}}name:B
GET {{a}} {{image}}
GET api/assets/0 404
GET api/assets {{id}}
GET api/assets?brokerId={{broker}} {{id}}
GET api/assets/filtered?mr={{market}}&ct=Sevilla&assetStates=0 {{id}}
GET api/assets/search?assetFilter=granv {{id}}
GET api/assets/search?markets={{market}}&ord=1&pg=2&ps=1 {{id}}
GET api/assets/search?markets={{market}} totalCount:2
GET api/assets/cities Sevilla
GET api/assets/markets {id:{{market}},
DELETE {{a}}/image 204
GET {{a}} imageUrl:null,isArchived:false
GET {{image}} 404
DELETE {{a}} isArchived:true
GET api/assets/filtered?assetStates=1 {{id}}
GET {{a}} marketId:{{market}}
DELETE api/markets/{{market}}
GET {{a}} marketId:null
""");
        }

        [Fact]
        public async Task ObjectsFloorsAndSpaces_WithSearchStatsAndArchivingRequirements()
        {
            var market = await IdAsync("api/markets", "{name:'Stats'}");
            // other is a second asset, used to check that objects, floors and spaces are reached
            // only through their own asset and give 404 through any other.
            var asset = (await CreateAssetAsync(new { name = "S", city = "Vigo", marketId = market })).GetProperty("id").GetInt32();
            var (a, other) = ($"api/assets/{asset}", $"api/assets/{(await CreateAssetAsync(new { name = "O" })).GetProperty("id")}");
            var tower = await IdAsync($"{a}/objects", "{name:'T1'}");
            var (t, hidden) = ($"{a}/objects/{tower}", $"{a}/objects/{await IdAsync($"{a}/objects", "{name:'T2',isHidden:true}")}");
            var floors = await SendAsync("POST", $"{t}/floors?count=2&autonumerate=true");
            var floor = floors[1].GetProperty("id").GetInt32();
            // space is a body prefix ending in a comma and completed by each space's own fields;
            // U100, U50 and U30 are created in that order, so ids[0] is U100 and ids[1] is U50.
            var (f, space) = ($"{t}/floors/{floor}", $"{{assetObjectId:{tower},floorId:{floor},askingPrice:9,");
            var ids = new List<int>();
            foreach (var body in new[] { "spaceTypeId:1,name:'U100',area:100}", "spaceTypeId:2,name:'U50',area:50}", "spaceTypeId:1,name:'U30',area:30}" })
                ids.Add(await IdAsync($"{a}/spaces", space + body));
            var s = $"{a}/spaces/{ids[1]}";
            // Adds through SQL what the API has no call for: a contract on U100 from 2020 to 2099
            // at price 12, and a deal option on this asset, each row taking the previous row's id
            // through last_insert_rowid().
            _api.Sql("INSERT INTO Client (Name) VALUES ('C'); INSERT INTO MasterContract (ClientId, StartDate, EndDate) VALUES (last_insert_rowid(), '2020-01-01', '2099-01-01'); " +
                $"INSERT INTO Contract (MasterContractId, SpaceId, StartDate, EndDate, Price) VALUES (last_insert_rowid(), {ids[0]}, '2020-01-01', '2099-01-01', 12); " +
                $"INSERT INTO Deal (ClientId, CreatedDate, UpdatedDate) VALUES (1, '2024-01-01', '2024-01-01'); INSERT INTO DealOption (DealId, AssetId) VALUES (last_insert_rowid(), {asset})");
            var q = $"assets={asset}&ct=Vigo&mr={market}&twr={tower}&av=0";
            // The spaces total 180 area (100+50+30), of which U100's 100 is under contract,
            // leaving 80 available. After the PUT sets U50's asking price to 20, the filtered
            // search with page size 1 and area sort must yield U100. The income and expiry ranges
            // match only the one contract. The archive requirements report that contract and the
            // deal and give isValid false.
            await StepsAsync($$"""
GET {{a}}/objects T1,isHidden:false}]
PUT {{hidden}} {name:'T3',isHidden:true} T3
GET {{hidden}} T3
GET {{hidden.Replace(a, other)}} 404
DELETE {{hidden}}
GET {{a}}/objects?includeHiddenObjects=true T1,isHidden:false}]
POST {{t}}/floors?count=1&autonumerate=false number:0
PUT {{f}} {number:5,name:'Top'} Top
GET {{f}} number:5
DELETE {{t}}/floors/{{floors[0].GetProperty("id")}}
GET {{a}}/floors Top
GET {{t}}/floors Top
GET {{f.Replace(a, other)}} 404
POST {{other}}/spaces {{space}}spaceTypeId:1,name:'X'} 404
PUT {{s}} {{space}}spaceTypeId:2,name:'U50',area:50,askingPrice:20} askingPrice:20.0
PUT {{s}}/basic {assetId:0,spaceTypeId:2,name:'U5',area:50} assetObjectId:{{tower}},floorId:{{floor}}
GET {{s}} U5
GET {{s.Replace(a, other)}} 404
GET {{s}}/full assetObjectName:T1,floorNumber:5
GET {{a}}/spaces U5
GET {{t}}/spaces U5
GET {{f}}/spaces U5
GET {{f}}/full U5
GET {{t}}/full U5
GET {{a}}/full U5
GET {{t}}/spaces/available?spaceTypes=1 U30
GET api/spaces/search?{{q}}&st=0&ot=1&agte=20&alte=200&apgte=1&aplte=20&fgte=5&flte=5&srt=area&ord=1&ps=1 U100
GET api/spaces/search?{{q}}&ot=1 count:2
GET api/spaces/search?{{q}}&ipgte=10&iplte=12&expgte=2098-01-01&explte=2100-01-01 count:1
GET api/spaces/stats?{{q}} count:3,totalArea:180.0,occupiedArea:100.0,availableArea:80.0,income:1200.0
GET api/spaces/statsext?{{q.Replace("av=0", "av=2")}} count:2
GET api/assets/statistics?assetId={{asset}} income:1200.0
GET api/assets/global-stats?marketIds={{market}}&cities=Vigo assetCount:1,
GET {{a}}/ranges minArea:30.0,maxArea:100.0
GET api/deals/objects?marketIds={{market}}&unitTypeIds=1&availability= U30
GET api/spaces/search?assets={{asset}} count:3
GET api/objects?onlyAvailable=true {id:{{tower}},
GET {{t}}/plan isOccupied:true
GET {{a}}/requirements/archive {activeContracts:1,openDeals:1,isValid:false}
GET {{a}}/requirements/brokerchanging isValid:false
GET {{a}}/spaces/{{ids[0]}}/requirements/archive activeContracts:1
PUT {{s}}/archive isArchived:true
PUT {{s}}/restore isArchived:false
DELETE {{s}}
GET {{s}} 404
""");
        }

        /// <summary>
        /// The insert and the select go in one sqlite3 call, since last_insert_rowid() only sees
        /// inserts made on the same connection.
        /// </summary>
        private int Broker() => int.Parse(_api.Sql("INSERT INTO Broker (Name) VALUES ('B'); SELECT last_insert_rowid();"));

        private async Task<int> IdAsync(string url, string body) => (await SendAsync("POST", url, body)).GetProperty("id").GetInt32();

        private async Task<JsonElement> CreateAssetAsync(object model)
        {
            var image = new ByteArrayContent(new byte[] { 137, 80 }) { Headers = { ContentType = new("image/png") } };
            // The model goes as JSON text in the model part, and a two-byte file named a.png goes
            // as image/png in the file part.
            var content = new MultipartFormDataContent { { new StringContent(JsonSerializer.Serialize(model)), "model" }, { image, "file", "a.png" } };
            _client ??= await _api.AdminClientAsync();
            return await ApiFixture.ReadJsonAsync(await _client.PostAsync("api/assets", content));
        }

        /// <summary>
        /// Each line is "METHOD url [{json body}] [status] [expected]": the response, without quotes, holds the expected text.
        /// </summary>
        private async Task StepsAsync(string steps)
        {
            foreach (var line in steps.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits a line into method, URL and the rest; the appended empty string gives
                // every line a third entry, so "DELETE url" becomes DELETE, url and an empty rest.
                var step = line.Split(' ', 3).Append("").ToArray();
                // A body is taken only on non-GET lines whose rest starts with '{', and it ends at
                // the first space, so bodies can hold no spaces; on a GET a leading '{' is
                // expected text, as in {id:5,.
                var body = step[2].StartsWith('{') && step[0] != "GET" ? step[2].Split(' ')[0] : null;
                var rest = (body == null ? step[2] : step[2][body.Length..].Trim()).Split(' ', 2);
                // A leading number is the expected status and the text after it the expected
                // content: "PUT x {name:'South'} South" expects 200 and South, while "DELETE x
                // 204" expects 204 and the empty string, which every reply contains.
                var coded = int.TryParse(rest[0], out var code);
                var response = await SendAsync(step[0], step[1], body, coded ? (HttpStatusCode)code : HttpStatusCode.OK);
                // Quotes are stripped from the raw JSON so expectations can be written without
                // them; a reply that is not JSON gives a default element, whose text is empty.
                Assert.Contains(coded ? rest.ElementAtOrDefault(1) ?? "" : string.Join(" ", rest), response.ToString().Replace("\"", ""));
            }
        }

        private async Task<JsonElement> SendAsync(string method, string url, string body = null, HttpStatusCode status = HttpStatusCode.OK)
        {
            _client ??= await _api.AdminClientAsync();
            var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = body == null ? null : new StringContent(body, Encoding.UTF8, "application/json") };
            var response = await _client.SendAsync(request);
            Assert.True(status == response.StatusCode, $"{method} {url}: {response.StatusCode}");
            var text = await response.Content.ReadAsStringAsync();
            // Only bodies starting with { or [ are parsed; any other body, including an empty one,
            // gives a default element, on which GetProperty throws.
            return text.StartsWith('{') || text.StartsWith('[') ? JsonDocument.Parse(text).RootElement : default;
        }
    }
}
