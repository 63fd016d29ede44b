// Stand-in for Microsoft.Owin (not served by any registry here): the context, its request and its authentication manager over the OWIN environment.
using System.Collections.Generic;
using System.Security.Claims;
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IAuthenticationManager Authentication { get; }
        T Get<T>(string key);
    }

    public interface IOwinRequest
    {
        string Method { get; }
    }

    public struct PathString
    {
        public PathString(string value) => Value = value;

        public string Value { get; }
    }

    // One view of the environment serves as the context, its request and its authentication manager.
    public class OwinContext : IOwinContext, IOwinRequest, IAuthenticationManager
    {
        private readonly IDictionary<string, object> _environment;

        public OwinContext(IDictionary<string, object> environment) => _environment = environment;

        public IOwinRequest Request => this;
        public IAuthenticationManager Authentication => this;
        string IOwinRequest.Method => Get<string>("owin.RequestMethod");

        public T Get<T>(string key) => _environment.TryGetValue(key, out var value) ? (T)value : default(T);

        // SignIn/SignOut only record the grant in the environment: no cookie middleware runs here to act on it.
        void IAuthenticationManager.SignIn(params ClaimsIdentity[] identities) => _environment["security.SignIn"] = new ClaimsPrincipal(identities);

        void IAuthenticationManager.SignOut(params string[] authenticationTypes) => _environment["security.SignOut"] = authenticationTypes;
    }
}

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        void SignIn(params ClaimsIdentity[] identities);
        void SignOut(params string[] authenticationTypes);
    }
}
