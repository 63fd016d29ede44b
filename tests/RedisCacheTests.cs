/*
 * Starts a private redis-server on a free loopback port and copies the program's bin and config
 * into a temp folder. Web.config there is rewritten to point at that server and database 5, and
 * the environment variable then makes ApiFixture start the program from the copy. A first run
 * caches the roles read; a second run must serve it from Redis as a hit. A cache reset must then
 * remove the program's keys while keeping one foreign key. The variable, the server and the folder
 * are undone in `finally`.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Xunit;

namespace Melvanex.Tests
{
    // Runs after the parallel collections, as its MELVANEX_APP_DIR reaches every program that the test process starts.
    [CollectionDefinition("redis", DisableParallelization = true)]
    public class RedisCollection
    {
    }

    /// <summary>
    /// Runs the program from a copy of src/ whose cache section turns Redis on and sets another admin password, against a redis-server of its own.
    /// </summary>
    [Collection("redis")]
    public class RedisCacheTests
    {
        /// <summary>
        /// Replaces the admin password placeholder in the copied Web.config; each token request
        /// passes it.
        /// </summary>
        private const string Password = "Other-admin-1";

        [Fact]
        public async Task CachedRead_OutlivesARestart_InRedis_UntilAReset()
        {
            // Binding to port 0 lets the OS choose a free port, and the listener is stopped so
            // redis-server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            // Runs redis-cli on that port and database 5, the same database Web.config is given,
            // and returns the trimmed output.
            string Redis(params string[] arguments) => Run("redis-cli", new[] { "-p", port, "-n", "5" }.Concat(arguments).ToArray());

            var src = AppContext.BaseDirectory;
            // Walks up from the test output folder to the first folder holding start.sh.
            while (!File.Exists(Path.Combine(src, "start.sh")))
                src = Path.GetDirectoryName(src);
            src = Path.Combine(src, "src");
            var app = Directory.CreateTempSubdirectory("melvanex-redis-").FullName;
            Run("cp", "-r", Path.Combine(src, "bin"), Path.Combine(src, "Global.asax"), Path.Combine(src, "NLog.config"), app);
            // Replace leaves the text as it is when a target is missing, so a changed Web.config
            // would quietly keep its old settings.
            File.WriteAllText(Path.Combine(app, "Web.config"), File.ReadAllText(Path.Combine(src, "Web.config"))
                .Replace("useRedis=\"false\"", "useRedis=\"true\"").Replace("127.0.0.1:6379", "127.0.0.1:" + port).Replace("redisDatabase=\"0\"", "redisDatabase=\"5\"").Replace("&lt;DEFAULT_ADMIN_PASSWORD&gt;", Password));
            // `--save ""` and `--appendonly no` keep everything in memory, and the log lands in
            // the temp folder that is deleted at the end.
            using var redis = Process.Start("redis-server", new[] { "--bind", "127.0.0.1", "--port", port, "--save", "", "--appendonly", "no", "--logfile", Path.Combine(app, "redis.log") });
            Environment.SetEnvironmentVariable("MELVANEX_APP_DIR", app);
            try
            {
                // This fixture is disposed before the next one starts, so the read below can only
                // come from Redis, not from the first run's memory.
                using (var api = new ApiFixture())
                    Assert.Equal(HttpStatusCode.OK, (await api.Client(await api.TokenAsync(password: Password)).GetAsync("api/roles")).StatusCode);
                // The scan prints the key name, and its TTL must fall within about 400 seconds
                // below 86400, one day.
                Assert.InRange(long.Parse(Redis("ttl", Redis("--scan", "--pattern", "*roles:1"))), 86000, 86400);
                // A key the program never wrote, to show that the reset leaves foreign keys alone.
                Redis("set", "other", "1");

                using (var api = new ApiFixture())
                {
                    var admin = api.Client(await api.TokenAsync(password: Password));
                    var hits = await RedisHitsAsync(admin);
                    Assert.Contains("Administrator", await admin.GetStringAsync("api/roles"));
                    // The roles read must add exactly one Redis hit.
                    Assert.Equal(hits + 1, await RedisHitsAsync(admin));

                    Assert.Equal(HttpStatusCode.OK, (await api.Client().PutAsJsonAsync("api/cache/reset", new { secret = "local-cache-reset-secret" })).StatusCode);
                    // Only the foreign key is left after the reset.
                    Assert.Equal("other", Redis("--scan"));
                    await admin.GetAsync("api/roles");
                    // With the key gone, the next read is not a Redis hit, so the count stays the
                    // same.
                    Assert.Equal(hits + 1, await RedisHitsAsync(admin));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MELVANEX_APP_DIR", null);
                redis.Kill();
                Directory.Delete(app, true);
            }
        }

        /// <summary>
        /// Single throws unless exactly one cache handle is named "redis".
        /// </summary>
        private static async Task<long> RedisHitsAsync(HttpClient admin) => (await ApiFixture.ReadJsonAsync(await admin.GetAsync("api/cache/stats")))
            .EnumerateArray().Single(h => h.GetProperty("handleName").GetString() == "redis").GetProperty("hits").GetInt64();

        private static string Run(string file, params string[] arguments)
        {
            using var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true });
            var output = process.StandardOutput.ReadToEnd();
            // Standard output is read to the end before waiting, so a full pipe cannot block the
            // child.
            process.WaitForExit();
            return output.Trim();
        }
    }
}
