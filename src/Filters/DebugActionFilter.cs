/*
 * Before an MVC action runs, writes its controller and action name as "Controller.Action" to a
 * logger taken fresh from the factory on each call; nothing is logged after the action or for its
 * result.
 */
using System.Web.Mvc;
using Melvanex.Infrastructure.Logging.Base;

namespace Melvanex.API.Filters
{
    /// <summary>
    /// Logs each MVC action at debug level.
    /// </summary>
    public class DebugActionFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            LoggerFactory.CreateLog().Debug($"{filterContext.ActionDescriptor.ControllerDescriptor.ControllerName}.{filterContext.ActionDescriptor.ActionName}");
        }
    }
}
