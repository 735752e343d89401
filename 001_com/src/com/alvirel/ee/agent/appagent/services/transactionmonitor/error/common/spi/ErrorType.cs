using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi {
	/// <summary>
	/// Different Types of Exception that can be encountered
	/// </summary>
	public enum ErrorType {
		/// <summary>
		/// Members run from thrown exceptions, through HTTP and log errors, down to plain strings,
		/// with UNKNOWN as the fallback.
		/// </summary>
		THROWABLE, 
  		HTTP_ERROR_CODE,
        ERROR_PAGE,
        LOGGER_MESSAGE,
        LOG_RECORD,
        AGENT_INTERNAL_ERROR,
        STACK_TRACE,
        SIMPLE_STRING,
        UNKNOWN
	}
}
