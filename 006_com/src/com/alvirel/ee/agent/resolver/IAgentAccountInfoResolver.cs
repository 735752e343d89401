/*
 * Runnable resolver whose result is the agent's account info.
 */
namespace com.alvirel.ee.agent.resolver
{
	public interface IAgentAccountInfoResolver : IResolver, com.alvirel.ee.util.csspecific.threads.IRunnableWrapper
	{
		AgentAccountInfo getAgentAccountInfo();
	}
}
