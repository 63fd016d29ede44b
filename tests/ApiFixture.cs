/*
 * Runs one copy of the program for every test class in the api collection. The constructor finds
 * the folder holding start.sh and runs that script under bash, with the run folder, data folder
 * and three ports passed as MELVANEX_ variables. It then waits for the line beginning "Melvanex
 * API: " and keeps the rest of that line as BaseUrl. Dispose runs "start.sh stop" with the same
 * variables and deletes the run folder. Tests build HTTP clients on BaseUrl, get bearer tokens by
 * posting a password grant to api/token, and reach the database through the sqlite3 command for
 * rows the API cannot create.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

namespace Melvanex.Tests
{
    /// <summary>
    /// Starts the program with the README's start command on free ports and a fresh database of
    /// its own, and stops it when the tests are done.
    /// </summary>
    public sealed class ApiFixture : IDisposable
    {
        public const string AdminEmail = "admin@company.example";
        public const string AdminPassword = "<DEFAULT_ADMIN_PASSWORD>";
        public const string WebClientId = "WEB_APP_CLIENT_ID_PLACEHOLDER";

        private readonly Process _process;
        private readonly Dictionary<string, string> _environment;
        private readonly string _root;
        private readonly string _runDir;

        public ApiFixture()
        {
            _root = AppContext.BaseDirectory;
            // Walks up from the test output folder until a folder holds start.sh; if none does,
            // GetDirectoryName reaches null and Path.Combine throws.
            while (!File.Exists(Path.Combine(_root, "start.sh")))
                _root = Path.GetDirectoryName(_root);

            // The folder name takes eight hex digits of a new GUID, so each fixture gets its own
            // run files and a data folder that starts out empty.
            _runDir = Path.Combine(Path.GetTempPath(), "melvanex-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // Each port is asked of the system separately, and the three values reach the program
            // only through the environment variables below.
            var httpsPort = FreePort();
            var httpPort = FreePort();
            _environment = new Dictionary<string, string>
            {
                ["MELVANEX_RUN_DIR"] = _runDir,
                ["MELVANEX_DATA_DIR"] = Path.Combine(_runDir, "data"),
                ["MELVANEX_HTTPS_PORT"] = httpsPort.ToString(),
                ["MELVANEX_HTTP_PORT"] = httpPort.ToString(),
                ["MELVANEX_FASTCGI_PORT"] = FreePort().ToString()
            };
            // Built from the same data folder given to the program as MELVANEX_DATA_DIR; Sql and
            // AddUser open this path.
            DatabasePath = Path.Combine(_runDir, "data", "melvanex.db");
            HttpBaseUrl = $"http://127.0.0.1:{httpPort}/";

            // Completes with the URL printed after the startup marker, or with null if the process
            // exits first.
            var started = new TaskCompletionSource<string>();
            var errors = new System.Text.StringBuilder();
            _process = Start("start.sh");
            _process.EnableRaisingEvents = true;
            _process.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null && e.Data.StartsWith("Melvanex API: "))
                    started.TrySetResult(e.Data.Substring("Melvanex API: ".Length).Trim());
            };
            _process.ErrorDataReceived += (s, e) =>
            {
                // Output events arrive on other threads while the constructor may read errors,
                // hence the lock.
                lock (errors)
                    errors.AppendLine(e.Data);
            };
            // An exit before the marker line completes the wait at once with null, instead of
            // letting it run for the full five minutes.
            _process.Exited += (s, e) => started.TrySetResult(null);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // A timeout and an early exit both end in one exception carrying everything written to
            // standard error.
            if (!started.Task.Wait(TimeSpan.FromMinutes(5)) || started.Task.Result == null)
                throw new InvalidOperationException("The program did not start: " + errors);

            BaseUrl = started.Task.Result;
            // The first request starts the application (Bootstrapper and the default admin), so it
            // is made here rather than in whichever test runs first.
            Client().GetAsync("api/locales").GetAwaiter().GetResult();
        }

        public string BaseUrl { get; }

        public string HttpBaseUrl { get; }

        public string DatabasePath { get; }

        public HttpClient Client(string token = null)
        {
            // Every server certificate is accepted, so an https BaseUrl works whatever certificate
            // the program serves; each client gets its own handler and a two-minute timeout.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
            var client = new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(2) };
            if (token != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        /// <summary>
        /// Posts a password-grant form to api/token relative to BaseUrl and returns the raw
        /// response, so tests can also check refusals; the client argument lets a caller reuse an
        /// existing client.
        /// </summary>
        public Task<HttpResponseMessage> RequestTokenAsync(string email, string password, string clientId = WebClientId, HttpClient client = null)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "password",
                ["username"] = email,
                ["password"] = password,
                ["client_id"] = clientId
            });
            return (client ?? Client()).PostAsync("api/token", form);
        }

        public async Task<string> TokenAsync(string email = AdminEmail, string password = AdminPassword)
        {
            var response = await RequestTokenAsync(email, password);
            // Fails the test unless sign-in returns 200, then hands back the access_token for
            // Client to send as a bearer header.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (await ReadJsonAsync(response)).GetProperty("access_token").GetString();
        }

        public async Task<HttpClient> AdminClientAsync() => Client(await TokenAsync());

        public static async Task<JsonElement> ReadJsonAsync(HttpResponseMessage response)
        {
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// Runs SQL on the program's database, for states that no job of the API sets.
        /// </summary>
        public string Sql(string sql)
        {
            // The database path and the statement go as separate arguments, so sqlite3 gets the
            // SQL without shell quoting; trimming the output lets a trailing SELECT return a bare
            // value such as "42".
            var process = Process.Start(new ProcessStartInfo("sqlite3", new[] { DatabasePath, sql }) { RedirectStandardOutput = true });
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output.Trim();
        }

        /// <summary>
        /// Adds a user with the admin's password, for the states that issue 3's jobs can't make.
        /// </summary>
        public string AddUser(int roleId, string brokerId = "NULL", string lockoutEnd = "NULL")
        {
            var email = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@company.example";
            // Copies PasswordHash and SecurityStamp from user 1, so the new user signs in with the
            // admin's password. brokerId and lockoutEnd are spliced in as SQL text, so the default
            // "NULL" stays NULL, and a date must be passed with its own quotes, such as
            // "'2099-01-01'".
            Sql($"INSERT INTO [User] (Email, PasswordHash, SecurityStamp, DisplayName, RoleId, BrokerId, LocaleId, IsActive, LockoutEnabled, LockoutEndDateUtc, AccessFailedCount) " +
                $"SELECT '{email}', PasswordHash, SecurityStamp, 'User', {roleId}, {brokerId}, 1, 1, 1, {lockoutEnd}, 0 FROM [User] WHERE Id = 1");
            return email;
        }

        public void Dispose()
        {
            // The stop call runs with the same environment, so it acts on this fixture's run
            // folder; each wait is capped at a minute before the folder is deleted recursively.
            using (var stop = Start("start.sh", "stop"))
                stop.WaitForExit(60000);
            _process.WaitForExit(60000);
            Directory.Delete(_runDir, true);
        }

        private Process Start(params string[] arguments)
        {
            // Runs the named script from the root folder under bash and passes the remaining
            // arguments one by one; the variables in _environment are added to the environment
            // copied from the test process.
            var info = new ProcessStartInfo("bash") { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = _root };
            info.ArgumentList.Add(Path.Combine(_root, arguments[0]));
            foreach (var argument in arguments.Skip(1))
                info.ArgumentList.Add(argument);
            foreach (var variable in _environment)
                info.Environment[variable.Key] = variable.Value;
            return Process.Start(info);
        }

        private static int FreePort()
        {
            // Binding to port 0 makes the system pick an unused port, which is read back before
            // the listener is released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Ties the name api to the fixture, so every class marked with that collection shares one
    /// running program, and xUnit does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
