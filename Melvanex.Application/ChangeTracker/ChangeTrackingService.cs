namespace Melvanex.Application.ChangeTracker
{
    public class ChangeTrackingService : IChangeTrackingService
    {
    }
}
