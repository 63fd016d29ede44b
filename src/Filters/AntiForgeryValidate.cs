/*
 * Rejects a Web API request before its action runs unless one header carries a valid anti-forgery
 * token pair, written as cookie token and form token joined by a colon, checked by the MVC
 * AntiForgery helper.
 */
using System;
using System.Linq;
using System.Web.Helpers;
using System.Web.Http.Filters;
using System.Web.Mvc;
using Melvanex.Application.Exceptions;

namespace Melvanex.API.Filters
{
    public class AntiForgeryValidate : System.Web.Http.Filters.ActionFilterAttribute
    {
        private const string TokenName = "__RequestVerificationToken";

        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            var cookieToken = String.Empty;
            var formToken = String.Empty;
            System.Collections.Generic.IEnumerable<string> tokenHeaders;
            if (actionContext.Request.Headers.TryGetValues(TokenName, out tokenHeaders))
            {
                // Only the first header value is read; anything that does not split into exactly
                // two parts leaves both tokens empty.
                var tokens = tokenHeaders.First().Split(':');
                if (tokens.Length == 2)
                {
                    cookieToken = tokens[0].Trim();
                    formToken = tokens[1].Trim();
                }
            }
            try
            {
                AntiForgery.Validate(cookieToken, formToken);
            }
            catch (HttpAntiForgeryException e)
            {
                // The caught exception is kept as the inner exception, and base runs only after
                // validation succeeded.
                throw new AppSecurityException(e.Message, e);
            }
            base.OnActionExecuting(actionContext);
        }
    }
}
