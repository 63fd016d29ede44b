// Stand-in for Microsoft.Owin.Security.OAuth (not served by any registry here): the password-grant token endpoint and bearer-token authentication.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.DataProtection;
using Microsoft.Owin.Security.OAuth;
using Newtonsoft.Json;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerOptions
    {
        public PathString TokenEndpointPath { get; set; }
        public OAuthAuthorizationServerProvider Provider { get; set; }
        public TimeSpan AccessTokenExpireTimeSpan { get; set; } = TimeSpan.FromMinutes(20);
        public bool AllowInsecureHttp { get; set; }
    }

    public class OAuthAuthorizationServerProvider
    {
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context) => Task.CompletedTask;

        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context) => Task.CompletedTask;
    }

    public abstract class BaseValidatingContext
    {
        protected BaseValidatingContext(IOwinContext context)
        {
            OwinContext = context;
        }

        public IOwinContext OwinContext { get; }
        public IOwinRequest Request => OwinContext.Request;
        public bool IsValidated { get; private set; }
        public string Error { get; private set; }
        public string ErrorDescription { get; private set; }

        public bool Validated()
        {
            Rejected();
            IsValidated = true;
            return true;
        }

        public void Rejected()
        {
            IsValidated = false;
            Error = null;
            ErrorDescription = null;
        }

        public void SetError(string error, string errorDescription)
        {
            Rejected();
            Error = error;
            ErrorDescription = errorDescription;
        }
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingContext
    {
        private readonly NameValueCollection _form;

        internal OAuthValidateClientAuthenticationContext(IOwinContext context, NameValueCollection form) : base(context)
        {
            _form = form;
        }

        public string ClientId { get; private set; }

        public bool Validated(string clientId)
        {
            ClientId = clientId;
            return Validated();
        }

        public bool TryGetFormCredentials(out string clientId, out string clientSecret)
        {
            clientId = _form["client_id"];
            if (string.IsNullOrEmpty(clientId))
            {
                clientId = null;
                clientSecret = null;
                return false;
            }
            clientSecret = _form["client_secret"];
            ClientId = clientId;
            return true;
        }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : BaseValidatingContext
    {
        internal OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, string userName, string password) : base(context)
        {
            UserName = userName;
            Password = password;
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

    // The access token: the identity's authentication type and claims with the issue and expiry times, protected by the data protector.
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
            var context = new OwinContext(environment);
            if (context.Request.Path.Equals(_options.TokenEndpointPath) && (_options.AllowInsecureHttp || context.Request.IsSecure))
            {
                await IssueTokenAsync(context);
                return;
            }
            Authenticate(context);
            await next(environment);
        }

        private async Task IssueTokenAsync(IOwinContext context)
        {
            var form = await context.Request.ReadFormAsync();
            var client = new OAuthValidateClientAuthenticationContext(context, form);
            await _options.Provider.ValidateClientAuthentication(client);
            if (!client.IsValidated)
            {
                WriteError(context, client.Error ?? "invalid_client", client.ErrorDescription);
                return;
            }
            if (form["grant_type"] != "password")
            {
                WriteError(context, "unsupported_grant_type", null);
                return;
            }
            var grant = new OAuthGrantResourceOwnerCredentialsContext(context, form["username"], form["password"]);
            await _options.Provider.GrantResourceOwnerCredentials(grant);
            if (!grant.IsValidated || grant.Identity == null)
            {
                WriteError(context, grant.Error ?? "invalid_grant", grant.ErrorDescription);
                return;
            }
            WriteJson(context, 200, new Dictionary<string, object>
            {
                ["access_token"] = CreateToken(grant.Identity),
                ["token_type"] = "bearer",
                ["expires_in"] = (long)_options.AccessTokenExpireTimeSpan.TotalSeconds
            });
        }

        private string CreateToken(ClaimsIdentity identity)
        {
            var issued = DateTime.UtcNow;
            var claims = identity.Claims.ToList();
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(identity.AuthenticationType ?? string.Empty);
                writer.Write(issued.Ticks);
                writer.Write((issued + _options.AccessTokenExpireTimeSpan).Ticks);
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
        private void Authenticate(IOwinContext context)
        {
            var header = context.Request.Headers.TryGetValue("Authorization", out var values) ? values[0] : null;
            if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(_protector.Unprotect(Convert.FromBase64String(header.Substring(7).Trim())))))
                {
                    var authenticationType = reader.ReadString();
                    reader.ReadInt64();
                    if (new DateTime(reader.ReadInt64(), DateTimeKind.Utc) <= DateTime.UtcNow)
                    {
                        return;
                    }
                    var claims = new List<Claim>();
                    for (var count = reader.ReadInt32(); count > 0; count--)
                    {
                        claims.Add(new Claim(reader.ReadString(), reader.ReadString()));
                    }
                    context.Request.User = new ClaimsPrincipal(new ClaimsIdentity(claims, authenticationType.Length > 0 ? authenticationType : "Bearer"));
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is EndOfStreamException)
            {
            }
        }

        private static void WriteError(IOwinContext context, string error, string description)
        {
            var body = new Dictionary<string, object> { ["error"] = error };
            if (description != null)
            {
                body["error_description"] = description;
            }
            WriteJson(context, 400, body);
        }

        private static void WriteJson(IOwinContext context, int statusCode, Dictionary<string, object> body)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json;charset=UTF-8";
            context.Response.Headers["Cache-Control"] = new[] { "no-cache" };
            context.Response.Write(JsonConvert.SerializeObject(body));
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
            app.Use(new Func<AppFunc, AppFunc>(next => environment => middleware.InvokeAsync(environment, next)));
        }
    }
}
