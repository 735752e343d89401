/*
 * Contract for passing an error's message, exception and optional level to a handler, and for
 * asking whether handling has already happened.
 */
using System;
using com.alvirel.ee.agent.util.log4j;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.spi
{
	// ============================================================================
	// IAgentErrorHandler
	// ============================================================================

	public interface IAgentErrorHandler {
		void safeHandleError(object message, Exception t, ADLevel? level);
		bool safeIsHandleErrorAlreadyCalled();
	}
}
