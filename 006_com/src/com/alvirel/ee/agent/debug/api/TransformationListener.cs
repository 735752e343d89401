/*
 * Debug callbacks for when a transformation is applied and when one is skipped, with the node and
 * event.
 */
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.debug.api
{
	public interface TransformationListener
	{
		void onTransform(Node node, AgentDebugTransformationEvent ev);

		void onTransformationSkipped(Node node, AgentDebugTransformationEvent ev);
	}
}
