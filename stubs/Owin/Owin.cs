// Stand-in for Owin (not served by any registry here): the app builder interface the start class receives.
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }

        IAppBuilder Use(object middleware, params object[] args);
    }
}
