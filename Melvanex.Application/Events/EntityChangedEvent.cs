namespace Melvanex.Application.Events
{
    /// <summary>
    /// Published after a write; names the cache region whose entries it makes stale.
    /// </summary>
    public class EntityChangedEvent
    {
        public EntityChangedEvent(string region)
        {
            Region = region;
        }

        public string Region { get; }
    }
}
