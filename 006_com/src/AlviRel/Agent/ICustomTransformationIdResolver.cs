/*
 * Contracts for turning an int context id into an optional long id, and back.
 */
namespace AlviRel.Agent
{
    public interface ICustomTransformationIdResolver
    {
        long? ResolveCustomTransformationId(int transformationContextId);
    }

    internal interface IContextIdGenerator
    {
        int AssignContextId(long originalId);
    }
}
