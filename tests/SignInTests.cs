/*
 * Checks token issuing, token refusal, the custom authorization of a protected route, and the
 * sign-in and sign-out routes against the shared fixture. Token requests go through
 * RequestTokenAsync with the fixture's admin credentials, and each check changes one thing: client
 * id, password, the user's broker, or the scheme. Extra users come from AddUser and are changed
 * with raw SQL.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class SignInTests
    {
        private readonly ApiFixture _api;

        public SignInTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task Token_IsIssuedToBothClients_ForFourteenDays()
        {
            // Both client ids must get the same bearer token lifetime.
            foreach (var clientId in new[] { ApiFixture.WebClientId, "MOBILE_CLIENT_ID_PLACEHOLDER" })
            {
                var response = await _api.RequestTokenAsync(ApiFixture.AdminEmail, ApiFixture.AdminPassword, clientId);
                var json = await ApiFixture.ReadJsonAsync(response);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // 14 × 24 × 3600 = 1,209,600 seconds.
                Assert.Equal(14 * 24 * 3600, json.GetProperty("expires_in").GetInt32());
                Assert.Equal("bearer", json.GetProperty("token_type").GetString());
            }
        }

        [Fact]
        public async Task Token_IsRefused_ForUnknownClient_WrongPassword_LockedBroker_AndPlainHttp()
        {
            // Checks for 400 first, then returns the `error` code from the JSON body.
            async Task<string> Error(HttpResponseMessage response)
            {
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                return (await ApiFixture.ReadJsonAsync(response)).GetProperty("error").GetString();
            }

            Assert.Equal("invalid_client", await Error(await _api.RequestTokenAsync(ApiFixture.AdminEmail, ApiFixture.AdminPassword, "OTHER")));
            Assert.Equal("access_denied", await Error(await _api.RequestTokenAsync(ApiFixture.AdminEmail, "wrong")));

            var brokerId = _api.Sql("INSERT INTO Broker (Name, IsLocked) VALUES ('Locked', 1); SELECT last_insert_rowid();");
            // The new user belongs to a locked broker and signs in with the admin password, so the
            // refusal must come from the lock.
            Assert.Equal("locked", await Error(await _api.RequestTokenAsync(_api.AddUser(2, brokerId), ApiFixture.AdminPassword)));

            var http = new HttpClient { BaseAddress = new Uri(_api.HttpBaseUrl) };
            // Over plain HTTP any non-200 status passes, as long as no token appears in the body.
            var plain = await _api.RequestTokenAsync(ApiFixture.AdminEmail, ApiFixture.AdminPassword, client: http);
            Assert.NotEqual(HttpStatusCode.OK, plain.StatusCode);
            Assert.DoesNotContain("access_token", await plain.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task CustomAuthorize_Refuses_NoToken_AndTokensIssuedBeforeInvalidation()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, (await _api.Client().GetAsync("api/account/userinfo")).StatusCode);

            var email = _api.AddUser(2);
            var before = await _api.TokenAsync(email);
            // The pauses keep `before` earlier and `after` later than the stored stamp, so the
            // check does not depend on tokens issued in the same instant.
            await Task.Delay(100);
            // The stamp is written with seven fractional digits, the full precision of DateTime.
            _api.Sql($"UPDATE [User] SET InvalidateTokenTimestamp = '{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fffffff}' WHERE Email = '{email}'");
            await Task.Delay(100);
            var after = await _api.TokenAsync(email);

            Assert.Equal(HttpStatusCode.Unauthorized, (await _api.Client(before).GetAsync("api/account/userinfo")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _api.Client(after).GetAsync("api/account/userinfo")).StatusCode);
        }

        [Fact]
        public async Task SignIn_IsTrue_OrInvalidLoginAttempt_OrForbiddenWhenLockedOut()
        {
            var client = _api.Client();
            var ok = await client.PostAsJsonAsync("api/account/signin", new { email = ApiFixture.AdminEmail, password = ApiFixture.AdminPassword });
            // A successful sign-in returns the bare JSON literal `true`.
            Assert.Equal("true", await ok.Content.ReadAsStringAsync());

            var wrong = await client.PostAsJsonAsync("api/account/signin", new { email = ApiFixture.AdminEmail, password = "wrong" });
            Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
            Assert.Equal("Invalid login attempt", (await ApiFixture.ReadJsonAsync(wrong)).GetProperty("message").GetString());

            // The lockout end is passed as a quoted SQL literal far in the future, so even the
            // right password must get 403.
            var lockedOut = _api.AddUser(2, lockoutEnd: "'2100-01-01 00:00:00'");
            var locked = await client.PostAsJsonAsync("api/account/signin", new { email = lockedOut, password = ApiFixture.AdminPassword });
            Assert.Equal(HttpStatusCode.Forbidden, locked.StatusCode);
        }

        [Fact]
        public async Task SignOut_Succeeds()
        {
            var response = await (await _api.AdminClientAsync()).PostAsync("api/account/signout", null);
            // Any 2xx status counts as success.
            Assert.True(response.IsSuccessStatusCode);
        }
    }
}
