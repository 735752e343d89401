/*
 * Declares the internal API for explicit transaction control. Continuing or originating
 * transactions begin under a unique identifier. The current thread is then attached with an
 * activity name and properties, later removed, and the transaction ended. Timeouts are exposed for
 * API transactions and thread activity.
 */
using System;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface ITransactionDelegateInternal : IBTDataLifecycleListener {
		Int32 getApiTransactionTimeout();

		Int32 getThreadActivityTimeout();

		/// <summary>
		/// The string form takes the alviRelTransactionHeader plus a unique id and returns a
		/// String.
		/// </summary>
		String beginContinuingTransaction(String alviRelTransactionHeader, 
				String uniqueIdentifierForTransaction, 
				Boolean multiThread);

		/// <summary>
		/// This overload works on a TransactionIdentificationContext instead of header strings and
		/// returns one.
		/// </summary>
		TransactionIdentificationContext beginContinuingTransaction(
				TransactionIdentificationContext transactionIdentificationContext,
				Boolean multiThread);

		String beginOriginatingTransaction(String transactionName,
				String uniqueIdentifierForTransaction, 
				Boolean multiThread);

		Boolean addCurrentThreadToTransaction(String uniqueIdentifierForTransaction, 
				String activityName, 
				ADMap<String, String> properties);

		Boolean setActivityNameForCurrentThread(String activityName);

		Boolean addPropertyForCurrentThread(String name, String value);

		Boolean addPropertiesForCurrentThread(ADMap<String, String> properties);

		Boolean removeCurrentThreadFromTransaction(String context, Exception throwable);

		void removeThreadFromTransaction(ICurrentTransactionContext currentThreadContext);

		/// <summary>
		/// Ending a continuing transaction is overloaded: by the unique string id, or by an
		/// ITransactionIdentifier.
		/// </summary>
		Boolean endContinuingTransaction(String uniqueIdentifierForTransaction, bool multiThread);
		Boolean endContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread);

		Boolean endOriginatingTransaction(String uniqueIdentifierForTransaction, Boolean multiThread);
	}
}
