/*
 * Agent component that tries to produce one kind of metadata.
 */
namespace AlviRel.Agent.Services
{
    public interface IMetadataExtractor<T> : IAgentComponent
        where T : IMetadata
    {
        T TryGetMetadata();
    }
}
