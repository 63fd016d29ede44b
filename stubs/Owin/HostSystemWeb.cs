// Stand-in for Microsoft.Owin.Host.SystemWeb (not served by any registry here): runs the OWIN start class and its middleware inside the System.Web pipeline.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using Microsoft.Owin;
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
            // All middleware runs at AuthenticateRequest here; Katana runs it at PreHandlerExecute
            // unless stage markers move it earlier.
            var authenticate = new EventHandlerTaskAsyncHelper(AuthenticateRequestAsync);
            application.AddOnAuthenticateRequestAsync(authenticate.BeginEventHandler, authenticate.EndEventHandler);
            application.EndRequest += OnEndRequest;
        }

        public void Dispose()
        {
        }

        private static AppFunc Start()
        {
            var builder = new AppBuilder();
            // Only the owin:AppStartup setting finds the start class; Katana also honours the
            // OwinStartup attribute and a class named Startup.
            var startup = Activator.CreateInstance(BuildManager.GetType(ConfigurationManager.AppSettings["owin:AppStartup"], true));
            ((Action<IAppBuilder>)Delegate.CreateDelegate(typeof(Action<IAppBuilder>), startup, "Configuration"))(builder);
            AppFunc app = environment =>
            {
                environment[ContinueKey] = true;
                return Task.CompletedTask;
            };
            for (var i = builder.Count - 1; i >= 0; i--)
            {
                app = builder[i](app);
            }
            return app;
        }

        private static async Task AuthenticateRequestAsync(object sender, EventArgs e)
        {
            var application = (HttpApplication)sender;
            var httpContext = application.Context;
            var request = httpContext.Request;
            var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            // Keys the OWIN spec requires, such as owin.RequestPathBase, owin.RequestQueryString,
            // owin.RequestProtocol and owin.CallCancelled, are not set here, unlike Katana's host.
            var environment = new Dictionary<string, object>
            {
                ["owin.RequestMethod"] = request.HttpMethod,
                ["owin.RequestScheme"] = request.IsSecureConnection ? "https" : "http",
                ["owin.RequestPath"] = request.Path.Substring(request.ApplicationPath.TrimEnd('/').Length),
                ["owin.RequestHeaders"] = request.Headers.AllKeys.ToDictionary(key => key, key => request.Headers.GetValues(key), StringComparer.OrdinalIgnoreCase),
                ["owin.RequestBody"] = request.InputStream,
                ["owin.ResponseStatusCode"] = 200,
                ["owin.ResponseHeaders"] = responseHeaders,
                ["owin.ResponseBody"] = httpContext.Response.OutputStream,
                [DisposablesKey] = new List<IDisposable>()
            };
            httpContext.Items[EnvironmentKey] = environment;

            await _pipeline.Value(environment);

            if (environment.TryGetValue("server.User", out var user))
            {
                httpContext.User = (IPrincipal)user;
            }
            // Status and headers from middleware reach the response only when it ends the request;
            // Katana's host writes them to the HttpResponse either way.
            if (!environment.ContainsKey(ContinueKey))
            {
                var response = httpContext.Response;
                response.StatusCode = (int)environment["owin.ResponseStatusCode"];
                foreach (var header in responseHeaders)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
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
                foreach (var disposable in Enumerable.Reverse((List<IDisposable>)environment[DisposablesKey]))
                {
                    disposable?.Dispose();
                }
            }
        }

        private sealed class AppBuilder : List<Func<AppFunc, AppFunc>>, IAppBuilder
        {
            public void Use(Func<AppFunc, AppFunc> middleware) => Add(middleware);
        }
    }
}

namespace System.Web
{
    public static class HttpContextExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContext context) =>
            new OwinContext((IDictionary<string, object>)context.Items[OwinHttpModule.EnvironmentKey]);
    }
}
