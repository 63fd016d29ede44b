/*
 * Issues OAuth bearer tokens through the resource-owner password flow for the accepted client
 * identifiers. Client validation runs first. The grant then checks the user's password, the user's
 * lock and a broker lock before building an identity. That identity carries an issued-at claim in
 * UTC ticks, which CustomAuthorizeAttribute compares against the user's token invalidation
 * timestamp.
 */
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security.OAuth;
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Melvanex.Application.Identity.Managers;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.API.Provider
{
    public class CustomOAuthAuthorizationServerProvider : OAuthAuthorizationServerProvider
    {
        private const string WebAppClientId = "WEB_APP_CLIENT_ID_PLACEHOLDER";
        private const string MobileClientId = "MOBILE_CLIENT_ID_PLACEHOLDER";

        public const string ClaimIssued = "melvanex.issued";

        public override Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            // Preflight OPTIONS requests are validated as the web client without reading any
            // credentials.
            if (string.Equals(context.Request.Method, "OPTIONS", StringComparison.InvariantCultureIgnoreCase))
            {
                context.Validated(WebAppClientId);

                return base.ValidateClientAuthentication(context);
            }

            string clientId;
            string clientSecret;

            context.TryGetFormCredentials(out clientId, out clientSecret);

            // Only the client identifier decides here, and both accepted identifiers are validated
            // under the web client identifier.
            if (string.Equals(context.ClientId, WebAppClientId, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(context.ClientId, MobileClientId, StringComparison.InvariantCultureIgnoreCase))

            {
                context.Validated(WebAppClientId);
            }
            else
            {
                context.Rejected();
                context.SetError("invalid_client", "Client credentials are invalid.");
            }

            return base.ValidateClientAuthentication(context);
        }

        public override async Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            var userManager = context.OwinContext.GetUserManager<IdentityUserManager>();
            var signInManager = context.OwinContext.GetUserManager<IdentitySignInManager>();

            User user = await userManager.FindAsync(context.UserName, context.Password);
            // An unknown name, a wrong password and a locked user all get the same access_denied
            // error.
            if (user == null || user.IsLocked())
            {
                context.Rejected();
                context.SetError("access_denied", "The credentials are invalid.");
            }
            else
            {
                bool brokerLocked = await signInManager.IsBrokerLockedAsync(context.UserName);
                if (brokerLocked)
                {
                    context.Rejected();
                    context.SetError("locked", "Your Asset Manager account is locked out, please contact administrator.");
                }
                else
                {
                    // The issued claim added to this identity is what CustomAuthorizeAttribute
                    // parses with long.Parse, so it must stay a tick count.
                    var identity = await userManager.CreateIdentityAsync(user, "ExternalBearer");
                    identity.AddClaim(new Claim(ClaimIssued, DateTime.UtcNow.Ticks.ToString()));
                    context.Validated(identity);
                }
            }
        }
    }
}
