using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http.Filters;
using Melvanex.Infrastructure.Logging.Base;

namespace Melvanex.API.Filters
{
    /// <summary>
    /// Maps one exception type, and the types derived from it, to a status code with the
    /// exception's message as JSON. When several filters match, the most derived type wins
    /// whatever order the filters run in.
    /// </summary>
    public class ApiExceptionFilter : ExceptionFilterAttribute
    {
        private const string MatchedTypeKey = "ApiExceptionFilter.MatchedType";

        private readonly Type _exceptionType;
        private readonly HttpStatusCode _statusCode;
        private readonly JsonMediaTypeFormatter _formatter;

        public ApiExceptionFilter(Type exceptionType, HttpStatusCode statusCode, JsonMediaTypeFormatter formatter)
        {
            _exceptionType = exceptionType;
            _statusCode = statusCode;
            _formatter = formatter;
        }

        public override void OnException(HttpActionExecutedContext context)
        {
            var exception = context.Exception;
            if (!_exceptionType.IsInstanceOfType(exception))
                return;

            object matched;
            if (context.Request.Properties.TryGetValue(MatchedTypeKey, out matched) && !((Type)matched).IsAssignableFrom(_exceptionType))
                return;

            context.Request.Properties[MatchedTypeKey] = _exceptionType;
            if (_statusCode == HttpStatusCode.InternalServerError)
                LoggerFactory.CreateLog().Error(exception.Message, exception);

            context.Response = context.Request.CreateResponse(_statusCode, new { exception.Message }, _formatter);
        }
    }
}
