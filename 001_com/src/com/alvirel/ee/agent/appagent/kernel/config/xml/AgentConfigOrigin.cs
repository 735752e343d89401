/*
 * Two configuration sources; APP_AGENT_CONFIG, value 0, is default(AgentConfigOrigin).
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    public enum AgentConfigOrigin
    {
        APP_AGENT_CONFIG,
        CONTROLLER
    }
}
