// Stand-in for Owin (not served by any registry here): the app builder interface the start class receives.
using System;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Owin
{
    public interface IAppBuilder
    {
        void Use(Func<AppFunc, AppFunc> middleware);
    }
}
