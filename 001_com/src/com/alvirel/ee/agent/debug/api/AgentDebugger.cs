/*
 * Debugger contract: init takes the IAgentKernel, and onEvent returns an AgentDebugEvent for one
 * passed in. handleAgentQuery takes a reply destination and a correlation id.
 */
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using System;

namespace com.alvirel.ee.agent.debug.api
{
    public interface AgentDebugger
    {
        void reset();

        void shutdown();

        AgentDebugEvent onEvent(AgentDebugEvent ev);

        void handleAgentQuery(AgentDebugQueryEvent queryMessageEvent, IDestination jmsReplyTo, String correlationId);

        void init(IAgentKernel agentKernel);
    }
}
