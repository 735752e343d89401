/*
 * Receives an AgentDebugLogEvent together with the Node it concerns.
 */
using com.alvirel.ee.agent.debug.nonboot.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.debug.api
{
    public interface LogListener
    {
        void onLog(Node node, AgentDebugLogEvent ev);
    }
}
