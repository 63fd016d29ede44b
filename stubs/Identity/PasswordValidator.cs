// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): password rules checked before a password is set.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public class PasswordValidator
    {
        public int RequiredLength { get; set; }

        public bool RequireNonLetterOrDigit { get; set; }

        public bool RequireDigit { get; set; }

        public bool RequireLowercase { get; set; }

        public bool RequireUppercase { get; set; }

        public virtual Task<IdentityResult> ValidateAsync(string item)
        {
            // Null counts as empty here; Identity's validator throws ArgumentNullException.
            item = item ?? string.Empty;
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(item) || item.Length < RequiredLength)
            {
                errors.Add($"Passwords must be at least {RequiredLength} characters.");
            }
            if (RequireNonLetterOrDigit && item.All(char.IsLetterOrDigit))
            {
                errors.Add("Passwords must have at least one non letter or digit character.");
            }
            // These checks take any Unicode digit or letter case; Identity's accept only the ASCII
            // ranges.
            if (RequireDigit && !item.Any(char.IsDigit))
            {
                errors.Add("Passwords must have at least one digit ('0'-'9').");
            }
            if (RequireLowercase && !item.Any(char.IsLower))
            {
                errors.Add("Passwords must have at least one lowercase ('a'-'z').");
            }
            if (RequireUppercase && !item.Any(char.IsUpper))
            {
                errors.Add("Passwords must have at least one uppercase ('A'-'Z').");
            }
            return Task.FromResult(errors.Count == 0 ? IdentityResult.Success : IdentityResult.Failed(errors.ToArray()));
        }
    }
}
