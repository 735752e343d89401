/*
 * Declares a resolver that identifies a backend host from a call's invoked object, class and
 * method names, arguments, exception, return value and request data store.
 */
using System;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {
	public interface IFastBackendResolver {
		/// <summary>
		/// Returns nothing, so any result must travel through its arguments, such as the
		/// CurrentExitCall.
		/// </summary>
		void identifyBackendHost(Object invokedObject, String className, String methodName,
				Object[] paramValues, Exception thrownException, Object returnValue, IRequestDataStore context, CurrentExitCall exitCall);

		/// <summary>
		/// Method to check whether the BackendResolver is initialized
		/// </summary>
		bool isInitialized();
	}
}
