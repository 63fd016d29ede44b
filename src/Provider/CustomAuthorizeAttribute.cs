/*
 * Extends Web API authorization so a bearer token also fails once the user's tokens have been
 * invalidated after it was issued. After the base check passes, the current user is fetched from
 * the dependency resolver. The token's issued claim, written as UTC ticks at sign-in by the OAuth
 * provider, is then compared with the user's invalidation timestamp.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using Melvanex.Application.Context;
using Melvanex.Domain.Aggregates.UserAgg;
using Claim = System.Security.Claims.Claim;
using ClaimsIdentity = System.Security.Claims.ClaimsIdentity;

namespace Melvanex.API.Provider
{
    public class CustomAuthorizeAttribute : AuthorizeAttribute
    {
        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            var result = base.IsAuthorized(actionContext);

            if (result)
            {
                var principal = HttpContext.Current.User;
                var userContext = GlobalConfiguration.Configuration.DependencyResolver.GetService(typeof(IUserContext<int>)) as IUserContext<int>;

                if (userContext?.User == null)
                {
                    return false;
                }

                if (!userContext.User.InvalidateTokenTimestamp.HasValue)
                {
                    return true;
                }

                Claim issuedClaim = (principal.Identity as ClaimsIdentity)?.Claims.FirstOrDefault(claim => claim.Type == CustomOAuthAuthorizationServerProvider.ClaimIssued);

                if (issuedClaim == null)
                {
                    return false;
                }

                // Example: a token issued at tick 100 is refused after invalidation at tick 150,
                // while one issued at tick 200 passes; equal ticks pass.
                if (userContext.User.InvalidateTokenTimestamp.Value.Ticks > long.Parse(issuedClaim.Value))
                {
                    return false;
                }
            }

            return result;
        }
    }
}
