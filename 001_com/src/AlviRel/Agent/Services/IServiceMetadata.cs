/*
 * Metadata that gives the node name, tier name, application path and application name.
 */
namespace AlviRel.Agent.Services
{
    public interface IServiceMetadata : IMetadata
    {
        string NodeName { get; }
        string TierName { get; }
        string ApplicationPath { get; }
        string ApplicationName { get; }
    }
}
