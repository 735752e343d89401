/*
 * Declares teardown of transactions: detaching a thread's context from its transaction, and
 * killing continuing or originating transactions identified by an ITransactionIdentifier.
 */
using System;


using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface ITransactionCleaner {
		void removeThreadFromTransaction(ICurrentTransactionContext currentThreadContext);

		bool killContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread, IBTContext btContext);

		/// <summary>
		/// Unlike the continuing variant, this also takes a context string and an exception, and
		/// returns whether the kill succeeded.
		/// </summary>
		bool killOriginatingTransaction(ITransactionIdentifier transactionIdentifier,
				bool multiThread, String context, Exception throwable, IBTContext btContext);
	}
}
