namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Common base of the metadata a policy filter and the event dispatcher read about an event.
    /// </summary>
    public interface IMetadata
    {
    }
}
