/*
 * Transformation callbacks, each given a Node and an AgentDebugTransformationEvent, for a
 * transformation that was applied or one that was skipped.
 */
using com.alvirel.ee.agent.debug.events;
namespace com.alvirel.ee.agent.debug.api
{
    public interface TransformationListener
    {
        void onTransform(Node node, AgentDebugTransformationEvent ev);

        void onTransformationSkipped(Node node, AgentDebugTransformationEvent ev);
    }
}
