/*
 * Runs two end-to-end tests against the API through the injected ApiFixture. One test takes a user
 * from admin invitation through registration, profile edits, a password change and a password
 * reset. The other creates a broker from a multipart form, updates and locks it, and replaces and
 * deletes its image. Every request passes through Call, which checks the status code and parses
 * any JSON body. Mails are read back by MailAsync from the local storage emulator's "email" queue,
 * and links and tokens are cut out of them with regular expressions.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Azure.Storage.Queues;
using Xunit;
using static System.Net.HttpStatusCode;

namespace Melvanex.Tests
{
    [Collection("api")]
    public class UserTests
    {
        private const string Password = "Password-1";
        /// <summary>
        /// Fixed bytes sent as every image part and later compared byte for byte with the
        /// downloaded broker image.
        /// </summary>
        private static readonly byte[] Png = { 137, 80, 78, 71 };

        private readonly ApiFixture _api;

        public UserTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task Users_AreInvited_Managed_AndResetTheirPasswords()
        {
            var admin = await _api.AdminClientAsync();
            // Inserts the broker directly through SQL; the id comes back as text, so it is parsed
            // for the request and used as text in the JSON checks.
            var brokerId = _api.Sql("INSERT INTO Broker (Name) VALUES ('B'); SELECT last_insert_rowid();");
            var email = $"{Guid.NewGuid():N}@company.example";
            var id = (await Call(admin.PostAsJsonAsync("api/users", new { email, roleId = 3, brokerId = int.Parse(brokerId) }))).GetProperty("id").GetInt32();
            await Call(admin.PostAsJsonAsync("api/users", new { email, roleId = 3 }), Conflict);
            await Call(admin.PostAsJsonAsync("api/users", new { email = "x@company.example" }), BadRequest);
            await Call(admin.PostAsync($"api/users/{id}/invitations", null));
            // Two invitations are expected: one from creating the user and one from the explicit
            // resend.
            Assert.Equal(2, (await Call(admin.GetAsync($"api/users/{id}/invitations"))).GetProperty("items").GetArrayLength());

            // Takes the word characters after "registration/" in the matching mail to build the
            // registration endpoint path.
            var path = "api/account/registration/" + Regex.Match(await MailAsync(email), @"registration/(\w+)").Groups[1];
            var client = _api.Client();
            // The doubled brace is an escaped closing brace, so brokerId must be the last property
            // of the returned object.
            Assert.Contains($"\"brokerId\":{brokerId}}}", await client.GetStringAsync(path));
            await Call(client.PutAsJsonAsync(path, new { password = Password }));
            // Once the password is set, the same link gives 400; a changed code gives 404.
            await Call(client.GetAsync(path), BadRequest);
            await Call(client.GetAsync(path + "x"), NotFound);

            Assert.Contains($"\"id\":{id},", await admin.GetStringAsync("api/users"));
            Assert.Single((await Call(admin.GetAsync("api/users?brokerId=" + brokerId))).EnumerateArray());
            await Call(admin.GetAsync("api/users/999999"), NotFound);
            await Call(admin.PutAsJsonAsync($"api/users/{id}", new { email, displayName = "Renamed", roleId = 2, localeId = 2 }));
            Assert.Contains("\"localeId\":2", await admin.GetStringAsync($"api/users/{id}"));
            Assert.Contains("Renamed", await admin.GetStringAsync("api/users/search?name=renamed"));

            client = _api.Client(await _api.TokenAsync(email, Password));
            path = $"api/users/{id}/password";
            await Call(client.PutAsJsonAsync(path, new { oldPassword = "wrong", newPassword = "Changed-1" }), BadRequest);
            await Call(client.PutAsJsonAsync(path, new { oldPassword = Password, newPassword = "Changed-1" }), NoContent);
            // After the change the earlier token gives 401 and the old password is refused at the
            // token endpoint.
            await Call(client.GetAsync("api/account/userinfo"), Unauthorized);
            await Call(_api.RequestTokenAsync(email, Password), BadRequest);
            await _api.TokenAsync(email, "Changed-1");

            await Call(client.PostAsJsonAsync("api/users/sendpassword", new { email }), NoContent);
            // The token runs up to the next double quote in the mail and is URL-escaped there, so
            // it is unescaped before being posted back.
            var token = Uri.UnescapeDataString(Regex.Match(await MailAsync(email), @"token=([^""]+)").Groups[1].Value);
            await Call(client.PostAsJsonAsync("api/users/checkresettoken", new { email, token }), NoContent);
            await Call(client.PostAsJsonAsync("api/users/checkresettoken", new { email, token = "Zm9yZ2Vk" }), BadRequest);
            await Call(client.PostAsJsonAsync("api/users/resetpassword", new { email, token, password = Password }), NoContent);
            await _api.TokenAsync(email, Password);
        }

        [Fact]
        public async Task Brokers_AreCreated_Updated_Locked_AndPictured()
        {
            var admin = await _api.AdminClientAsync();
            // A form with only an image and no model part must fail, with this text in the error
            // body.
            Assert.Contains("None or required", (await Call(admin.PostAsync("api/brokers", Form(null, true)), BadRequest)).ToString());
            Assert.Contains("Errors:", (await Call(admin.PostAsync("api/brokers", Form(new { isLocked = true })), BadRequest)).ToString());

            var id = (await Call(admin.PostAsync("api/brokers", Form(new { name = "Acme" }, true)))).GetProperty("id").GetInt32();
            var path = "api/brokers/" + id;
            Assert.Contains($"\"id\":{id},", await admin.GetStringAsync("api/brokers"));
            await Call(admin.PutAsJsonAsync(path, new { id = 1, name = "Locked", isLocked = true }));
            var url = (await Call(admin.GetAsync(path))).GetProperty("imageUrl").GetString();
            // The image is fetched from the returned URL with a fresh client that carries no admin
            // credentials.
            Assert.Equal(Png, await new HttpClient().GetByteArrayAsync(url));
            Assert.Contains("\"isLocked\":true", await admin.GetStringAsync(path));

            // A JSON body gives 415, a form with no image part gives 400, and an image-only form
            // succeeds.
            await Call(admin.PostAsJsonAsync(path + "/image", new { }), UnsupportedMediaType);
            await Call(admin.PostAsync(path + "/image", Form(new { })), BadRequest);
            await Call(admin.PostAsync(path + "/image", Form(null, true)));
            await Call(admin.DeleteAsync(path + "/image"), NoContent);
            Assert.Contains("\"imageUrl\":null", await admin.GetStringAsync(path));
        }

        /// <summary>
        /// Asserts the status, which defaults to 200, then returns the parsed root, or a default
        /// JsonElement when the body is empty.
        /// </summary>
        private static async Task<JsonElement> Call(Task<HttpResponseMessage> request, HttpStatusCode status = OK)
        {
            var response = await request;
            Assert.Equal(status, response.StatusCode);
            var body = await response.Content.ReadAsStringAsync();
            return body.Length > 0 ? JsonDocument.Parse(body).RootElement : default;
        }

        /// <summary>
        /// The model is serialized to JSON as the "model" part; with image set, Png is added as the
        /// "image" part with an image/png content type.
        /// </summary>
        private static MultipartFormDataContent Form(object model, bool image = false)
        {
            var form = new MultipartFormDataContent();
            if (model != null)
                form.Add(new StringContent(JsonSerializer.Serialize(model)), "model");
            if (image)
                form.Add(new ByteArrayContent(Png) { Headers = { { "Content-Type", "image/png" } } }, "image", "image");
            return form;
        }

        private static async Task<string> MailAsync(string to)
        {
            // Receives up to 32 messages in one call and deletes each one, even when it does not
            // match. It returns the last body that contains the address, or an empty string, which
            // makes the later regex groups empty.
            var queue = new QueueClient("UseDevelopmentStorage=true", "email", new QueueClientOptions { MessageEncoding = QueueMessageEncoding.Base64 });
            var mail = "";
            foreach (var message in (await queue.ReceiveMessagesAsync(32)).Value)
            {
                await queue.DeleteMessageAsync(message.MessageId, message.PopReceipt);
                if (message.Body.ToString().Contains(to))
                    mail = message.Body.ToString();
            }
            return mail;
        }
    }
}
