// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): the outcome of a manager operation.
using System.Collections.Generic;

namespace Microsoft.AspNet.Identity
{
    public class IdentityResult
    {
        public IdentityResult(params string[] errors)
        {
            Errors = errors ?? new string[0];
            Succeeded = errors == null || errors.Length == 0;
        }

        public bool Succeeded { get; }

        public IEnumerable<string> Errors { get; }

        public static IdentityResult Success { get; } = new IdentityResult();

        public static IdentityResult Failed(params string[] errors) => new IdentityResult(errors);
    }
}
