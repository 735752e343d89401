using System;
using System.Collections.Concurrent;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Static helpers the interceptors and the transaction API use around continuing transactions:
	/// end-to-end latency (async2) marking, building continuing contexts, and the business
	/// transactions the API starts by name.
	/// </summary>
	public static class TransactionMonitorHelper
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.TransactionMonitorHelper");

		/// <summary>
		/// Business transactions started through the API, by entry point type and name. Cleared on
		/// hot disable, since the registry they came from is reset then.
		/// </summary>
		private static readonly ConcurrentDictionary<string, AgentBusinessTransaction> apiTransactions = new ConcurrentDictionary<string, AgentBusinessTransaction>();

		/// <summary>
		/// Upper bound of <see cref="apiTransactions"/>; past it lookups go to the registry each time.
		/// </summary>
		private const int MAX_CACHED_API_TRANSACTIONS = 1000;

		/// <summary>
		/// True when the context's BT has an end-to-end latency configuration: either the context
		/// was continued as such, or the BT carries async2 config ids known to the delegator.
		/// </summary>
		public static bool determineIfETELatencyDefinedTransaction(ICurrentTransactionContext ctc)
		{
			if (ctc == null)
			{
				return false;
			}
			if (ctc.isEteLatencyDefinedTransaction())
			{
				return true;
			}
			AgentBusinessTransaction transaction = ctc.getTransaction();
			ETELatencyCorrelationDelegator delegator = TransactionMonitoringService.getEteLatencyCorrelationDelegator();
			if (transaction == null || delegator == null)
			{
				return false;
			}
			ADHashSet<AsyncTransactionConfig> configs = delegator.getAsyncTransactionConfigsForBT(transaction.getId());
			return configs != null && configs.Count > 0;
		}

		/// <summary>
		/// Gives the hand-off context the BT's end-to-end latency configurations, so the thread or
		/// tier that picks it up knows where the transaction ends.
		/// </summary>
		public static void markTIContextAsETELatencyTransaction(ICurrentTransactionContext ctc, TransactionIdentificationContext tic)
		{
			if (ctc == null || tic == null || ctc.getTransaction() == null)
			{
				return;
			}
			ETELatencyCorrelationDelegator delegator = TransactionMonitoringService.getEteLatencyCorrelationDelegator();
			if (delegator == null)
			{
				return;
			}
			tic.setAsyncTransactionConfigs(delegator.getAsyncTransactionConfigsForBT(ctc.getTransaction().getId()));
		}

		/// <summary>
		/// Context continued from a correlation header; null when the header cannot be continued.
		/// </summary>
		public static ICurrentTransactionContext generateContinuingTransactionContext(string correlationHeader, bool disableMalformedHeader)
		{
			return TransactionCorrelator.generateContinuingTransactionContext(correlationHeader, disableMalformedHeader);
		}

		/// <summary>
		/// Child segment continued from a hand-off context of this process; it takes the request
		/// guid, timestamps, snapshot and dev-mode flags and a new child snapshot sequence.
		/// </summary>
		public static ICurrentTransactionContext generateContinuingTransactionContext(ITransactionMonitor txMonitor, TransactionIdentificationContext tic)
		{
			ICurrentTransactionContext ctxt = txMonitor.addChildSegmentToMonitor(tic);
			if (ctxt == null)
			{
				return null;
			}
			ctxt.setTransactionIdentificationContext(tic);
			ctxt.setRequestGUID(tic.getRequestGuid());
			ctxt.setCorrelatedSequenceString(tic.generateChildSegmentSnapshotSequenceString());
			ctxt.setSkewAdjustedBeginTimestamp(tic.getSkewAdjustedOriginTimeStamp());
			ctxt.setSnapshotEnabled(tic.isSnapshotEnabled());
			ctxt.setDevModeEnabled(tic.isDevModeEnabled());
			ctxt.setDoNotResolve(tic.isDoNotResolve());
			ctxt.setInProcessSegmentsCounter(tic.getAsyncSegmentCounter());
			ctxt.setTraceContext(tic.getTraceContext());
			return ctxt;
		}

		/// <summary>
		/// BT the transaction API starts by name, found or created by the acceptor of the entry
		/// point type (POJO when none is given). Null when no acceptor exists for the type or the
		/// acceptor drops the BT (excluded, limit, lockdown without overflow BT).
		/// </summary>
		public static AgentBusinessTransaction getOrCreateBusinessTransaction(string transactionName, string entryPointType)
		{
			if (transactionName == null)
			{
				return null;
			}
			string type = entryPointType ?? TransactionEntryPointTypeString.POJO;
			string key = type + "|" + transactionName;
			AgentBusinessTransaction transaction;
			if (apiTransactions.TryGetValue(key, out transaction))
			{
				return transaction;
			}
			IEntryPointDelegate entryPointDelegate = TransactionMonitoringService.getEntryPointDelegate(type);
			ITransactionAcceptor acceptor = entryPointDelegate != null ? entryPointDelegate.getTransactionAcceptor() : null;
			if (acceptor == null)
			{
				logger.Warn($"No transaction acceptor for entry point type [{type}], business transaction [{transactionName}] not started");
				return null;
			}
			transaction = acceptor.getOrCreateTransaction(transactionName, null, false);
			// Overflow BTs stand for whatever was dropped, so they are not cached under this name.
			if (transaction != null && !transaction.isOverflowTransaction() && apiTransactions.Count < MAX_CACHED_API_TRANSACTIONS)
			{
				apiTransactions.TryAdd(key, transaction);
			}
			return transaction;
		}

		public static void clearCachedState()
		{
			apiTransactions.Clear();
		}

		/// <summary>
		/// Drops the correlation info tracked against the thread object (forked jobs and
		/// hand-offs), so an ended thread keeps no transaction alive.
		/// </summary>
		public static void cleanupCacheForThread(Thread thread)
		{
			if (thread == null)
			{
				return;
			}
			TransactionMonitor monitor = TransactionMonitoringService.getTransactionMonitor();
			if (monitor == null)
			{
				return;
			}
			monitor.removeInstanceForCorrelationInfo(thread);
			monitor.lookupForkedJobInstance(thread);
			monitor.removeAsyncExitCorrelationInfo(thread);
		}
	}
}
