/*
 * Resolver that is also an IAgentRunnable and yields an AgentAccountInfo.
 */
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
    public interface IAgentAccountInfoResolver : IResolver, IAgentRunnable
    {
        AgentAccountInfo getAgentAccountInfo();
    }
}
