using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.events;

namespace com.alvirel.ee.agent.debug.api
{
	/// <summary>
	/// Defines the out of process debugger API that is able to capture
	/// the agent's actions via registered agent listeners
	/// </summary>
	public interface AgentDebugger
	{
		void reset();

		void shutdown();

		/// <summary>
		/// Returns an event, which may differ from the one passed in.
		/// </summary>
		AgentDebugEvent onEvent(AgentDebugEvent ev);

		/// <summary>
		/// The reply goes to jmsReplyTo under the given correlation id.
		/// </summary>
		void handleAgentQuery(AgentDebugQueryEvent queryMessageEvent, IDestination jmsReplyTo, System.String correlationId);

		/// <summary>
		/// Binds the debugger to the agent kernel.
		/// </summary>
		void init(IAgentKernel agentKernel);
	}
}
