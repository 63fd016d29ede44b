// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): the user shape the manager and stores work on.
namespace Microsoft.AspNet.Identity
{
    public interface IUser<out TKey>
    {
        TKey Id { get; }

        string UserName { get; set; }
    }
}
