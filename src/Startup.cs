using System;
using Microsoft.AspNet.Identity;
using Microsoft.Owin;
using Microsoft.Owin.Security.DataProtection;
using Microsoft.Owin.Security.OAuth;
using Owin;
using Melvanex.Application.Identity.Managers;
using Melvanex.Application.Security;
using Melvanex.API.Provider;

namespace Melvanex.API
{
    /// <summary>
    /// OWIN entry point.
    /// </summary>
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            // Bootstrapper must run first, because it sets the dependency resolver and creates the
            // admin before authentication is set up.
            Bootstrapper.Initialize(app);
            ConfigureAuth(app);
        }
        public void ConfigureAuth(IAppBuilder app)
        {
            // One manager per OWIN request; the data protection provider is needed to create user
            // tokens such as password reset tokens.
            app.CreatePerOwinContext<IdentityUserManager>((options, context) =>
            {
                options.DataProtectionProvider = app.GetDataProtectionProvider();
                return IdentityUserManager.Create(options, context);
            });
            app.CreatePerOwinContext<IdentitySignInManager>(IdentitySignInManager.Create);
            app.CreatePerOwinContext<IdentityService>((options, context) =>
                new IdentityService(context));

            // Use OAuth Bearer token based authentication
            var oAuthServerOptions = new OAuthAuthorizationServerOptions
            {
                TokenEndpointPath = new PathString("/api/token"), // Token path's for our Web-API
                Provider = new CustomOAuthAuthorizationServerProvider(), // Our OAUTH provider for authenticating client
                AccessTokenExpireTimeSpan = TimeSpan.FromDays(14), // Creating the expire time for authentication token
                AllowInsecureHttp = false // 'bearer token' yalnızca HTTPS üzerinden dönüyor
            };

            // This adds both the token endpoint at /api/token and bearer token validation for
            // later requests. Tokens are valid for 14 days.
            app.UseOAuthBearerTokens(oAuthServerOptions); // Adding our OAUTH Authorization server to owin's pipeline
        }
    }
}
