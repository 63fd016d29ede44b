// Stand-in for Microsoft.AspNet.Identity.Owin, its OWIN half (not served by any registry here): per-request objects kept in the OWIN context.
using System;
using System.Collections.Generic;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.AspNet.Identity.Owin
{
    public class IdentityFactoryOptions<T> where T : IDisposable
    {
        public IDataProtectionProvider DataProtectionProvider { get; set; }
    }

    public static class OwinContextExtensions
    {
        public static T Get<T>(this IOwinContext context) => context.Get<T>(KeyOf<T>());

        public static TManager GetUserManager<TManager>(this IOwinContext context) => context.Get<TManager>();

        internal static string KeyOf<T>() => "AspNet.Identity.Owin:" + typeof(T).AssemblyQualifiedName;
    }
}

namespace Owin
{
    public static partial class AppBuilderExtensions
    {
        public static void CreatePerOwinContext<T>(this IAppBuilder app, Func<T> createCallback) where T : class, IDisposable =>
            app.CreatePerOwinContext<T>((options, context) => createCallback());

        // One T per request, made in registration order before later middleware runs, disposed when the request ends.
        public static void CreatePerOwinContext<T>(this IAppBuilder app, Func<IdentityFactoryOptions<T>, IOwinContext, T> createCallback) where T : class, IDisposable
        {
            var options = new IdentityFactoryOptions<T> { DataProtectionProvider = app.GetDataProtectionProvider() };
            app.Use(next => environment =>
            {
                var instance = createCallback(options, new OwinContext(environment));
                environment[OwinContextExtensions.KeyOf<T>()] = instance;
                ((List<IDisposable>)environment[OwinHttpModule.DisposablesKey]).Add(instance);
                return next(environment);
            });
        }
    }
}
