/*
 * Builds snapshot information from an intercepted call's context.
 */
namespace AlviRel.Common.Detection
{
    internal interface ISnapshotCollector
    {
        ISnapshotInfo Collect(IMethodContext methodContext);
    }
}
