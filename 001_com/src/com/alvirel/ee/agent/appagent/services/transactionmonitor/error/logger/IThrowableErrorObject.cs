/*
 * Declares an error object built around a LightweightThrowable. It has an attachable stack trace
 * error object, the stack trace messages, and a settable flag for whether a stack trace processing
 * limit was reached.
 */
using System;


using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger {
	public interface IThrowableErrorObject : IErrorObject {
		StackTraceErrorObject getStackTraceErrorObject();

		LightweightThrowable getThrowable();

		String getMessagesForStackTrace();

		void setStackTraceErrorObject(StackTraceErrorObject steo);

		void setStackTraceProcessLimitReached(bool stackTraceLimitReached);

		bool isStackTraceProcessLimitReached();
	}
}
