/*
 * Declares read access to an exit call's ids, error object, elapsed time with a flag for
 * nanosecond units, and call flags.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IExitCall {
		String getComponentID();

		String getBackendCallID();

		bool isComponentIsAForeignAppId();

		spi.IErrorObject getErrorObject();

		bool isTimeElapsedInNanos();

		int getElapsedTime();

		String getExitPointIDInString();

		String getAnalyticsExitCallType();

		bool isSynchronous();

		bool isDoNotResolve();
	}
}
