/*
 * Exercises the account, cache, locale and role endpoints of the running program through the
 * shared api fixture, comparing what the signed-in admin, an anonymous caller and freshly added
 * role-2 users each get back.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class AccountTests
    {
        private readonly ApiFixture _api;

        public AccountTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task Activities_AreTheCallersOwn_UpperCase()
        {
            // An anonymous call still gets a JSON array, just an empty one, so what the list holds
            // depends on the caller's token.
            var anonymous = await ApiFixture.ReadJsonAsync(await _api.Client().GetAsync("api/account/activities"));
            Assert.Equal(0, anonymous.GetArrayLength());

            var admin = await ApiFixture.ReadJsonAsync(await (await _api.AdminClientAsync()).GetAsync("api/account/activities"));
            Assert.NotEqual(0, admin.GetArrayLength());
            // Each activity must come back already upper-cased: a mixed-case entry differs from
            // its ToUpperInvariant form and fails.
            Assert.All(admin.EnumerateArray(), a => Assert.Equal(a.GetString().ToUpperInvariant(), a.GetString()));

            // A role-2 user added through SQL shares the admin's password, so its token comes from
            // the normal token endpoint; it must see strictly fewer activities than the admin.
            var broker = await ApiFixture.ReadJsonAsync(await _api.Client(await _api.TokenAsync(_api.AddUser(2))).GetAsync("api/account/activities"));
            Assert.True(broker.GetArrayLength() < admin.GetArrayLength());
        }

        [Fact]
        public async Task UserInfo_AndSettings_AreTheSignedInUsers()
        {
            var client = await _api.AdminClientAsync();
            var user = await ApiFixture.ReadJsonAsync(await client.GetAsync("api/account/userinfo"));
            Assert.Equal(ApiFixture.AdminEmail, user.GetProperty("email").GetString());
            Assert.Equal(1, user.GetProperty("roleId").GetInt32());
            // The user info must leave out the passwordHash field entirely.
            Assert.False(user.TryGetProperty("passwordHash", out _));

            var settings = await ApiFixture.ReadJsonAsync(await client.GetAsync("api/account/settings"));
            Assert.Equal("en", settings.GetProperty("localeCode").GetString());
        }

        [Fact]
        public async Task CacheStats_NeedTheActivity_AndResetNeedsTheSecret()
        {
            Assert.Equal(HttpStatusCode.OK, (await (await _api.AdminClientAsync()).GetAsync("api/cache/stats")).StatusCode);
            var broker = _api.Client(await _api.TokenAsync(_api.AddUser(2)));
            // Stats give 403 to a signed-in role-2 user, so being signed in is not enough to reach
            // them.
            Assert.Equal(HttpStatusCode.Forbidden, (await broker.GetAsync("api/cache/stats")).StatusCode);

            var client = _api.Client();
            // Reset needs no token, only the right secret in the body: a wrong secret and a
            // request with no body both get 403.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsJsonAsync("api/cache/reset", new { secret = "local-cache-reset-secret" })).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await client.PutAsJsonAsync("api/cache/reset", new { secret = "wrong" })).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await client.PutAsync("api/cache/reset", null)).StatusCode);
        }

        [Fact]
        public async Task Locales_AndRoles_AreListed_InTheUsersLocale()
        {
            var client = await _api.AdminClientAsync();
            var locales = await ApiFixture.ReadJsonAsync(await client.GetAsync("api/locales"));
            Assert.Contains(locales.EnumerateArray(), l => l.GetProperty("code").GetString() == "en");

            var roles = await ApiFixture.ReadJsonAsync(await client.GetAsync("api/roles"));
            Assert.Contains(roles.EnumerateArray(), r => r.GetProperty("name").GetString() == "Administrator");

            var spanish = _api.AddUser(2);
            // Moving the new user to locale 2 makes role names come back in that locale, so role 1
            // is no longer named Administrator for that user.
            _api.Sql($"UPDATE [User] SET LocaleId = 2 WHERE Email = '{spanish}'");
            var role = await ApiFixture.ReadJsonAsync(await _api.Client(await _api.TokenAsync(spanish)).GetAsync("api/roles/1"));
            Assert.NotEqual("Administrator", role.GetProperty("name").GetString());

            var missing = await client.GetAsync("api/roles/999");
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            // A missing id gives 404 with a JSON body whose message names the id: 999 gives "Role
            // 999 not found".
            Assert.Equal("Role 999 not found", (await ApiFixture.ReadJsonAsync(missing)).GetProperty("message").GetString());
        }
    }
}
