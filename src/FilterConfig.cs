/*
 * Registers two global MVC filters in order: the standard error-handling attribute, then a debug
 * action filter.
 */
using System.Web.Mvc;
using Melvanex.API.Filters;

namespace Melvanex.API
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
            filters.Add(new DebugActionFilter());
        }
    }
}
