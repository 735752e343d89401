/*
 * Holds one shared agent delegate, created as a DotnetAgentDelegate by the static constructor
 * before first use, and returns it from getAgentDelegateBase.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public abstract class AgentDelegateFactoryBase
    {
        protected internal static IAgentDelegateBase agentDelegateBase;

        public static IAgentDelegateBase getAgentDelegateBase()
        {
            return agentDelegateBase;
        }

        static AgentDelegateFactoryBase()
        {
            agentDelegateBase = new DotnetAgentDelegate();
        }
    }
}
