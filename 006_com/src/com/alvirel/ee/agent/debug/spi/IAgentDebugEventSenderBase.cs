/*
 * Base debug sender: onEvent takes and returns an event; sendLogEvent carries a type, message and
 * exception.
 */
using com.alvirel.ee.agent.debug.events;
using System;

namespace com.alvirel.ee.agent.debug.spi
{
	internal interface IAgentDebugEventSenderBase
	{
		AgentDebugEvent onEvent(AgentDebugEvent agentDebugEvent);

		void sendLogEvent(string type, object message, Exception t);

		bool hasTransformationListener();

    }

}
