/*
 * Debug callbacks for an agent's lifecycle: start, registration and re-registration, each with a
 * success or failure outcome, and shutdown. Every callback except start also receives the node
 * involved.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.events;

namespace com.alvirel.ee.agent.debug.api
{
	public interface AgentListener : DoNotObfuscate
	{
		void onAgentStart(AgentDebugStartEvent ev);

		void onAgentRegistrationSuccessful(Node node, AgentDebugAgentEvent ev);

		void onAgentRegistrationFailure(Node node, AgentDebugAgentEvent ev);

		void onAgentReRegistrationSuccessful(Node node, AgentDebugAgentEvent ev);

		void onAgentReRegistrationFailure(Node node, AgentDebugAgentEvent ev);

		void onAgentShutdown(Node node, AgentDebugAgentEvent ev);
	}
}
