// Stand-in for Microsoft.Owin (not served by any registry here): context, request and response over the OWIN environment, and the app builder the host uses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin.Security;
using Owin;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
        IAuthenticationManager Authentication { get; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }

    public interface IOwinRequest
    {
        string Method { get; }
        string Scheme { get; }
        bool IsSecure { get; }
        PathString Path { get; }
        IDictionary<string, string[]> Headers { get; }
        IPrincipal User { get; set; }
        Task<NameValueCollection> ReadFormAsync();
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        string ContentType { get; set; }
        IDictionary<string, string[]> Headers { get; }
        void Write(string text);
    }

    public struct PathString
    {
        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/')
            {
                throw new ArgumentException("A path must start with '/'.", nameof(value));
            }
            Value = value;
        }

        public string Value { get; }

        public bool Equals(PathString other) => string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);

        public override string ToString() => Value;
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
            Authentication = new AuthenticationManager(Request, environment);
        }

        public IDictionary<string, object> Environment { get; }
        public IOwinRequest Request { get; }
        public IOwinResponse Response { get; }
        public IAuthenticationManager Authentication { get; }

        public T Get<T>(string key) => Get<T>(Environment, key);

        public IOwinContext Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }

        internal static T Get<T>(IDictionary<string, object> environment, string key) =>
            environment.TryGetValue(key, out var value) ? (T)value : default(T);
    }

    internal sealed class OwinRequest : IOwinRequest
    {
        private const string FormKey = "Microsoft.Owin.Form#collection";
        private readonly IDictionary<string, object> _environment;

        public OwinRequest(IDictionary<string, object> environment)
        {
            _environment = environment;
        }

        public string Method => OwinContext.Get<string>(_environment, "owin.RequestMethod");
        public string Scheme => OwinContext.Get<string>(_environment, "owin.RequestScheme");
        public bool IsSecure => string.Equals(Scheme, "https", StringComparison.OrdinalIgnoreCase);
        public PathString Path => new PathString(OwinContext.Get<string>(_environment, "owin.RequestPath"));
        public IDictionary<string, string[]> Headers => OwinContext.Get<IDictionary<string, string[]>>(_environment, "owin.RequestHeaders");

        public IPrincipal User
        {
            get => OwinContext.Get<IPrincipal>(_environment, "server.User");
            set => _environment["server.User"] = value;
        }

        public async Task<NameValueCollection> ReadFormAsync()
        {
            var form = OwinContext.Get<NameValueCollection>(_environment, FormKey);
            if (form == null)
            {
                using (var reader = new StreamReader(OwinContext.Get<Stream>(_environment, "owin.RequestBody"), Encoding.UTF8, false, 4096, true))
                {
                    form = HttpUtility.ParseQueryString(await reader.ReadToEndAsync());
                }
                _environment[FormKey] = form;
            }
            return form;
        }
    }

    internal sealed class OwinResponse : IOwinResponse
    {
        private readonly IDictionary<string, object> _environment;

        public OwinResponse(IDictionary<string, object> environment)
        {
            _environment = environment;
        }

        public int StatusCode
        {
            get => OwinContext.Get<int?>(_environment, "owin.ResponseStatusCode") ?? 200;
            set => _environment["owin.ResponseStatusCode"] = value;
        }

        public string ContentType
        {
            get => Headers.TryGetValue("Content-Type", out var values) ? values[0] : null;
            set => Headers["Content-Type"] = new[] { value };
        }

        public IDictionary<string, string[]> Headers => OwinContext.Get<IDictionary<string, string[]>>(_environment, "owin.ResponseHeaders");

        public void Write(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            OwinContext.Get<Stream>(_environment, "owin.ResponseBody").Write(bytes, 0, bytes.Length);
        }
    }
}

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        ClaimsPrincipal User { get; set; }
        void SignIn(params ClaimsIdentity[] identities);
        void SignOut(params string[] authenticationTypes);
    }

    // SignIn/SignOut only record the grant in the environment: no cookie middleware runs here to act on it.
    internal sealed class AuthenticationManager : IAuthenticationManager
    {
        private readonly IOwinRequest _request;
        private readonly IDictionary<string, object> _environment;

        public AuthenticationManager(IOwinRequest request, IDictionary<string, object> environment)
        {
            _request = request;
            _environment = environment;
        }

        public ClaimsPrincipal User
        {
            get => _request.User as ClaimsPrincipal;
            set => _request.User = value;
        }

        public void SignIn(params ClaimsIdentity[] identities) => _environment["security.SignIn"] = new ClaimsPrincipal(identities);

        public void SignOut(params string[] authenticationTypes) => _environment["security.SignOut"] = authenticationTypes;
    }
}

namespace Microsoft.Owin.Builder
{
    internal sealed class AppBuilder : IAppBuilder
    {
        private readonly List<Func<AppFunc, AppFunc>> _middleware = new List<Func<AppFunc, AppFunc>>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IAppBuilder Use(object middleware, params object[] args)
        {
            _middleware.Add(middleware as Func<AppFunc, AppFunc>
                ?? throw new NotSupportedException("Middleware must be a Func<AppFunc, AppFunc>."));
            return this;
        }

        public AppFunc Build(AppFunc terminal)
        {
            var app = terminal;
            for (var i = _middleware.Count - 1; i >= 0; i--)
            {
                app = _middleware[i](app);
            }
            return app;
        }
    }
}
