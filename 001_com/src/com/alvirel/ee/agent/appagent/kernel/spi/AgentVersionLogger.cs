/*
 * Writes one info line that combines the delegate's agent description with the environment's agent
 * version in brackets.
 */
using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public class AgentVersionLogger
    {
        public static void logAgentVersion(AlviRel.Log.ILogger logger, IAgentEnvironment agentEnvironment, IAgentDelegateBase agentDelegate)
        {
            logger.Info($"Using {agentDelegate.getAgentDescription()} Version [{agentEnvironment.getAgentVersion()}]");
        }
    }
}
