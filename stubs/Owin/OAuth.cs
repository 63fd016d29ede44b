// Stand-in for Microsoft.Owin.Security.OAuth (not served by any registry here): the password-grant token endpoint and bearer-token authentication.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using Microsoft.Owin.Security.DataProtection;
using Microsoft.Owin.Security.OAuth;
using Newtonsoft.Json;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Security.OAuth
{
    /// <summary>
    /// Only four of Katana's server options exist in this stub; settings that Katana's options
    /// class has, such as AuthorizeEndpointPath, AccessTokenFormat or RefreshTokenProvider, cannot
    /// be set here.
    /// </summary>
    public class OAuthAuthorizationServerOptions
    {
        public PathString TokenEndpointPath { get; set; }
        public OAuthAuthorizationServerProvider Provider { get; set; }
        public TimeSpan AccessTokenExpireTimeSpan { get; set; }
        public bool AllowInsecureHttp { get; set; }
    }

    public class OAuthAuthorizationServerProvider
    {
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context) => Task.CompletedTask;

        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context) => Task.CompletedTask;
    }

    public abstract class BaseValidatingContext
    {
        protected BaseValidatingContext(IOwinContext context) => OwinContext = context;

        public IOwinContext OwinContext { get; }
        public IOwinRequest Request => OwinContext.Request;
        public bool IsValidated { get; private set; }
        public string Error { get; private set; }
        public string ErrorDescription { get; private set; }

        public void Rejected() => SetError(null, null);

        public void SetError(string error, string errorDescription)
        {
            IsValidated = false;
            Error = error;
            ErrorDescription = errorDescription;
        }

        protected bool Validated()
        {
            Rejected();
            return IsValidated = true;
        }
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingContext
    {
        private readonly NameValueCollection _form;

        internal OAuthValidateClientAuthenticationContext(IOwinContext context, NameValueCollection form) : base(context) => _form = form;

        public string ClientId { get; private set; }

        public bool Validated(string clientId)
        {
            ClientId = clientId;
            return Validated();
        }

        public bool TryGetFormCredentials(out string clientId, out string clientSecret)
        {
            ClientId = clientId = _form["client_id"];
            clientSecret = _form["client_secret"];
            return !string.IsNullOrEmpty(clientId);
        }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : BaseValidatingContext
    {
        internal OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, NameValueCollection form) : base(context)
        {
            UserName = form["username"];
            Password = form["password"];
        }

        public string UserName { get; }
        public string Password { get; }
        internal ClaimsIdentity Identity { get; private set; }

        public bool Validated(ClaimsIdentity identity)
        {
            Identity = identity;
            return Validated();
        }
    }

    // The access token: the identity's authentication type, its expiry time and its claims, protected by the data protector.
    internal sealed class BearerTokenMiddleware
    {
        private readonly OAuthAuthorizationServerOptions _options;
        private readonly IDataProtector _protector;

        public BearerTokenMiddleware(OAuthAuthorizationServerOptions options, IDataProtector protector)
        {
            _options = options;
            _protector = protector;
        }

        public async Task InvokeAsync(IDictionary<string, object> environment, AppFunc next)
        {
            if (_options.TokenEndpointPath.Value.Equals((string)environment["owin.RequestPath"], StringComparison.OrdinalIgnoreCase)
                && (_options.AllowInsecureHttp || (string)environment["owin.RequestScheme"] == "https"))
            {
                await IssueTokenAsync(environment);
                return;
            }
            Authenticate(environment);
            await next(environment);
        }

        private async Task IssueTokenAsync(IDictionary<string, object> environment)
        {
            var context = new OwinContext(environment);
            var form = HttpUtility.ParseQueryString(await new StreamReader((Stream)environment["owin.RequestBody"]).ReadToEndAsync());
            var client = new OAuthValidateClientAuthenticationContext(context, form);
            await _options.Provider.ValidateClientAuthentication(client);
            if (!client.IsValidated)
            {
                WriteJson(environment, 400, new { error = client.Error ?? "invalid_client", error_description = client.ErrorDescription });
                return;
            }
            // Only the password grant is served here: any other grant_type, such as
            // client_credentials or refresh_token, gets unsupported_grant_type, whereas Katana's
            // token endpoint hands those grants to further provider methods.
            if (form["grant_type"] != "password")
            {
                WriteJson(environment, 400, new { error = "unsupported_grant_type" });
                return;
            }
            var grant = new OAuthGrantResourceOwnerCredentialsContext(context, form);
            await _options.Provider.GrantResourceOwnerCredentials(grant);
            if (grant.IsValidated)
            {
                WriteJson(environment, 200, new { access_token = CreateToken(grant.Identity), token_type = "bearer", expires_in = (long)_options.AccessTokenExpireTimeSpan.TotalSeconds });
                return;
            }
            WriteJson(environment, 400, new { error = grant.Error ?? "invalid_grant", error_description = grant.ErrorDescription });
        }

        /// <summary>
        /// The token is this stub's own binary layout of authentication type, expiry ticks and
        /// claim type/value pairs. Katana instead serializes an authentication ticket, which also
        /// keeps each claim's issuer and value type and the ticket properties, so neither can read
        /// the other's tokens.
        /// </summary>
        private string CreateToken(ClaimsIdentity identity)
        {
            var claims = identity.Claims.ToList();
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(identity.AuthenticationType ?? string.Empty);
                writer.Write((DateTime.UtcNow + _options.AccessTokenExpireTimeSpan).Ticks);
                writer.Write(claims.Count);
                foreach (var claim in claims)
                {
                    writer.Write(claim.Type);
                    writer.Write(claim.Value);
                }
            }
            return Convert.ToBase64String(_protector.Protect(stream.ToArray()));
        }

        // A missing, forged, altered or expired token leaves the request anonymous.
        private void Authenticate(IDictionary<string, object> environment)
        {
            var header = ((IDictionary<string, string[]>)environment["owin.RequestHeaders"]).TryGetValue("Authorization", out var values) ? values[0] : "";
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(_protector.Unprotect(Convert.FromBase64String(header.Substring(7).Trim())))))
                {
                    var authenticationType = reader.ReadString();
                    if (new DateTime(reader.ReadInt64(), DateTimeKind.Utc) > DateTime.UtcNow)
                    {
                        var claims = Enumerable.Range(0, reader.ReadInt32()).Select(i => new Claim(reader.ReadString(), reader.ReadString())).ToList();
                        environment["server.User"] = new ClaimsPrincipal(new ClaimsIdentity(claims, authenticationType.Length > 0 ? authenticationType : "Bearer"));
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is EndOfStreamException)
            {
            }
        }

        private static void WriteJson(IDictionary<string, object> environment, int statusCode, object body)
        {
            var headers = (IDictionary<string, string[]>)environment["owin.ResponseHeaders"];
            environment["owin.ResponseStatusCode"] = statusCode;
            headers["Content-Type"] = new[] { "application/json;charset=UTF-8" };
            headers["Cache-Control"] = new[] { "no-cache" };
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
            ((Stream)environment["owin.ResponseBody"]).Write(bytes, 0, bytes.Length);
        }
    }
}

namespace Owin
{
    public static partial class AppBuilderExtensions
    {
        // The token endpoint (password grant) at options.TokenEndpointPath, and bearer-token authentication for every other request.
        public static void UseOAuthBearerTokens(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            var middleware = new BearerTokenMiddleware(options, app.GetDataProtectionProvider().Create("OAuth", "Access_Token", "v1"));
            app.Use(next => environment => middleware.InvokeAsync(environment, next));
        }
    }
}
