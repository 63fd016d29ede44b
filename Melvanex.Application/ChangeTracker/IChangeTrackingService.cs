namespace Melvanex.Application.ChangeTracker
{
    /// <summary>
    /// Records the changes that services publish, for the deal history.
    /// </summary>
    public interface IChangeTrackingService
    {
    }
}
