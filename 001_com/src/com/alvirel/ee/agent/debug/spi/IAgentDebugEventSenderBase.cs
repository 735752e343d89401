/*
 * Declared without an access modifier, so it is internal to its assembly. sendLogEvent takes a
 * type, a message object and an Exception.
 */
using com.alvirel.ee.agent.debug.events;
using System;
namespace com.alvirel.ee.agent.debug.spi
{
    interface IAgentDebugEventSenderBase
    {
        AgentDebugEvent onEvent(AgentDebugEvent agentDebugEvent);

        void sendLogEvent(System.String type, System.Object message, Exception t);

        bool hasTransformationListener();
    }
}
