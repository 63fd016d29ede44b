// Stand-in for Microsoft.Owin.Host.SystemWeb (not served by any registry here): runs the OWIN start class and its middleware inside the System.Web pipeline.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
using Microsoft.Owin.Host.SystemWeb;
using Owin;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Host.SystemWeb
{
    /// <summary>
    /// Calls Configuration of the owin:AppStartup class on the first request, then runs its middleware at every
    /// AuthenticateRequest: middleware that answers ends the request, otherwise it goes on with the user that was set.
    /// </summary>
    public sealed class OwinHttpModule : IHttpModule
    {
        internal const string EnvironmentKey = "owin.Environment";
        internal const string DisposablesKey = "host.Disposables";
        private const string ContinueKey = "host.Continue";

        private static readonly Lazy<AppFunc> _pipeline = new Lazy<AppFunc>(Start);

        public void Init(HttpApplication application)
        {
            var authenticate = new EventHandlerTaskAsyncHelper(AuthenticateRequestAsync);
            application.AddOnAuthenticateRequestAsync(authenticate.BeginEventHandler, authenticate.EndEventHandler);
            application.EndRequest += OnEndRequest;
        }

        public void Dispose()
        {
        }

        private static AppFunc Start()
        {
            var startupType = BuildManager.GetType(ConfigurationManager.AppSettings["owin:AppStartup"], true);
            var builder = new AppBuilder();
            var configuration = (Action<IAppBuilder>)Delegate.CreateDelegate(typeof(Action<IAppBuilder>), Activator.CreateInstance(startupType), "Configuration");
            configuration(builder);
            return builder.Build(environment =>
            {
                environment[ContinueKey] = true;
                return Task.CompletedTask;
            });
        }

        private static async Task AuthenticateRequestAsync(object sender, EventArgs e)
        {
            var application = (HttpApplication)sender;
            var pipeline = _pipeline.Value;
            var httpContext = application.Context;
            var request = httpContext.Request;
            var environment = new Dictionary<string, object>
            {
                ["owin.RequestMethod"] = request.HttpMethod,
                ["owin.RequestScheme"] = request.IsSecureConnection ? "https" : "http",
                ["owin.RequestPath"] = request.Path.Substring(request.ApplicationPath.TrimEnd('/').Length),
                ["owin.RequestHeaders"] = request.Headers.AllKeys.ToDictionary(key => key, key => request.Headers.GetValues(key), StringComparer.OrdinalIgnoreCase),
                ["owin.RequestBody"] = request.InputStream,
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["owin.ResponseBody"] = httpContext.Response.OutputStream,
                ["server.User"] = httpContext.User,
                [DisposablesKey] = new List<IDisposable>()
            };
            httpContext.Items[EnvironmentKey] = environment;

            await pipeline(environment);

            var context = new OwinContext(environment);
            if (context.Request.User != httpContext.User)
            {
                httpContext.User = context.Request.User;
            }
            if (!environment.ContainsKey(ContinueKey))
            {
                var response = httpContext.Response;
                response.StatusCode = context.Response.StatusCode;
                foreach (var header in context.Response.Headers)
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        response.ContentType = header.Value[0];
                        continue;
                    }
                    foreach (var value in header.Value)
                    {
                        response.AppendHeader(header.Key, value);
                    }
                }
                application.CompleteRequest();
            }
        }

        private static void OnEndRequest(object sender, EventArgs e)
        {
            if (((HttpApplication)sender).Context.Items[EnvironmentKey] is IDictionary<string, object> environment)
            {
                var disposables = OwinContext.Get<List<IDisposable>>(environment, DisposablesKey);
                for (var i = disposables.Count - 1; i >= 0; i--)
                {
                    disposables[i]?.Dispose();
                }
            }
        }
    }
}

namespace System.Web
{
    public static class HttpContextExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContext context) =>
            new OwinContext(context.Items[OwinHttpModule.EnvironmentKey] as IDictionary<string, object>
                ?? throw new InvalidOperationException("No OWIN environment for this request: is OwinHttpModule registered in Web.config?"));
    }
}
