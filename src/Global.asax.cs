using System;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;

namespace Melvanex.API
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // MELVANEX_DATA_DIR moves |DataDirectory| (the database and the data-protection key) out of App_Data.
            var dataDirectory = Environment.GetEnvironmentVariable("MELVANEX_DATA_DIR");
            if (!string.IsNullOrEmpty(dataDirectory))
            {
                AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
            }

            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
        }
    }
}
