/*
 * Kinds of error source, from exceptions and HTTP codes to log entries, plus UNKNOWN.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
	public enum ErrorType
	{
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
