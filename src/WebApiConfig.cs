/*
 * Configures Web API for JSON-only output and routing, and maps exception types to HTTP status
 * codes. The XML formatter is removed, so the JSON formatter writes responses as compact,
 * camelCase output. Attribute routes are mapped before the conventional api/{controller}/{id}
 * route.
 */
using System;
using System.Net;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Melvanex.API.Filters;
using Melvanex.Application.Exceptions;
using Melvanex.DataAccess.Exceptions;

namespace Melvanex.API
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API configuration and services
            config.Formatters.Remove(config.Formatters.XmlFormatter);
            var settings = config.Formatters.JsonFormatter;
            settings.UseDataContractJsonSerializer = false;
            settings.SerializerSettings.Formatting = Formatting.None;
            // Property names go out camelCased, so a DisplayName property is serialized as
            // displayName.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            // Web API routes
            config.MapHttpAttributeRoutes();
            // Because id is optional, api/users and api/users/5 both reach the controller named
            // users.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            // Exception Handlers for api Controllers
            config.Filters.Add(new ApiExceptionFilter(typeof(Exception), HttpStatusCode.InternalServerError, config.Formatters.JsonFormatter));
            // One filter is added per exception type, each pairing that type with a status code
            // and writing through the same JSON formatter; for example, BadRequestException maps
            // to 400 and AlreadyExistsException to 409 Conflict.
            config.Filters.Add(new ApiExceptionFilter(typeof(AppException), HttpStatusCode.InternalServerError, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(BadRequestException), HttpStatusCode.BadRequest, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(NotFoundException), HttpStatusCode.NotFound, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(AppSecurityException), HttpStatusCode.Forbidden, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(UnauthorizedException), HttpStatusCode.Unauthorized, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(AlreadyExistsException), HttpStatusCode.Conflict, config.Formatters.JsonFormatter));
            config.Filters.Add(new ApiExceptionFilter(typeof(DatabaseException), HttpStatusCode.InternalServerError, config.Formatters.JsonFormatter));

        }
    }
}
