/*
 * Exposes the current user; no member of it uses TKey.
 */
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.Application.Context
{
    public interface IUserContext<TKey>
    {
        User User { get; }
    }
}
