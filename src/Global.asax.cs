using System;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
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

            // Mono gives the default of an optional enum parameter as its underlying number, which Web API
            // then refuses to pass to the action; such parameters are bound with the default as the enum.
            GlobalConfiguration.Configuration.ParameterBindingRules.Insert(0, parameter =>
                parameter.DefaultValue is int && (Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType).IsEnum
                    ? new EnumDefaultParameterDescriptor((ReflectedHttpParameterDescriptor)parameter).BindWithModelBinding()
                    : null);

            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
        }

        private class EnumDefaultParameterDescriptor : ReflectedHttpParameterDescriptor
        {
            public EnumDefaultParameterDescriptor(ReflectedHttpParameterDescriptor parameter) : base(parameter.ActionDescriptor, parameter.ParameterInfo)
            {
            }

            public override object DefaultValue => Enum.ToObject(Nullable.GetUnderlyingType(ParameterType) ?? ParameterType, base.DefaultValue);
        }
    }
}
