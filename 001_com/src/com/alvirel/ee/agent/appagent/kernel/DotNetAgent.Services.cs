/*
 * Holds the agent's service manager; only code in the same assembly sets it.
 */
using AlviRel.Agent;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public static partial class DotNetAgent
    {
        public static IAgentServiceManager Services { get; internal set; }
    }
}
