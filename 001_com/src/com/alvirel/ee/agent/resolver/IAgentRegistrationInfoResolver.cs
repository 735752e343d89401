/*
 * Resolver that is also an IAgentRunnable and yields an AgentRegistrationInfo.
 */
using com.alvirel.ee.util.csspecific.threads;
namespace com.alvirel.ee.agent.resolver
{
    public interface IAgentRegistrationInfoResolver : IResolver, IAgentRunnable
    {
        AgentRegistrationInfo getAgentRegistrationInfo();
    }
}
