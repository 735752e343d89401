/*
 * Runnable resolver whose result is the agent's registration info.
 */
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
	public interface IAgentRegistrationInfoResolver : IResolver, IRunnableWrapper
	{
		AgentRegistrationInfo getAgentRegistrationInfo();
	}
}
