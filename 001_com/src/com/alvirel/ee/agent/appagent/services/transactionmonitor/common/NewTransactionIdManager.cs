/*
 * Tracks which current transaction context belongs to which transaction identifier, in a map built
 * with a 2000 limit argument. Ids are created lazily. Asking for the current id, or registering a
 * context without one, builds an identification context holding a random UUID, attaches it to the
 * context and records it in the map. Setting a new id on a non-continuing transaction does one of
 * two things. It creates that identification context with the given id, or, when one already
 * exists, notifies the transaction delegate and moves the map entry to the new id. Hot disable
 * empties the map.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.uuid;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;

	using ETELatencyCorrelationDelegator = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator;
	using ETELatencyTimestamp = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.ETELatencyTimestamp;

	public class NewTransactionIdManager : ITransactionIdManager, IBTDataLifecycleListener
	{
		/// <summary>
		/// Entries added by initialization and reset use put, which replaces the value. Entries
		/// added through the mapping method use putIfAbsent and keep the first context registered
		/// for an identifier.
		/// </summary>
		private readonly ADConcurrentHashMap<ITransactionIdentifier, ICurrentTransactionContext> txIdentifierToCTC = new BoundedConcurrentHashMap<ITransactionIdentifier, ICurrentTransactionContext>(2000, "TransactionMonitoringService", "NewTransactionIdManager-txIdentifierToCTC-limit");

		public virtual string getCurrentTransactionId()
		{
			// Asking for the id has a side effect: a current transaction with no identification
			// context gets one with a fresh UUID here.
			TransactionIdentificationContext currentTransactionIdentificationContext = getCurrentTransactionIdentificationContext();
			if (currentTransactionIdentificationContext != null)
			{
				return currentTransactionIdentificationContext.getRequestGuidOrCorrelationHeader();
			}
			return null;
		}


		private TransactionIdentificationContext getCurrentTransactionIdentificationContext()
		{
			ICurrentTransactionContext currentCtx = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			if (currentCtx == null)
			{
				return null;
			}

			TransactionIdentificationContext transactionIdentificationContext = currentCtx.getTransactionIdentificationContext();
			if (transactionIdentificationContext == null)
			{
				transactionIdentificationContext = initializeTransactionIdentificationContext(currentCtx);
			}
			return transactionIdentificationContext;
		}

		public virtual bool setCurrentTransactionId(string newTransactionId)
		{
			if (newTransactionId == null)
			{
				return false;
			}

			ICurrentTransactionContext currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			if (currentTransaction == null)
			{
				return false;
			}

			// Returns false and changes nothing in three cases: a null id, no current transaction,
			// or a current transaction that is a continuing one.
			if (currentTransaction.isContinuingTransaction())
			{
				logger.Warn($"In setUniqueIdentifierForTransaction: cannot set transaction id on a continuing transaction [{currentTransaction.getTransaction().getInternalName()}]");
				return false;
			}

			// The existing identification context may be null; the reset then creates one carrying
			// newTransactionId instead of renaming an old one.
			resetTransactionIdentificationContext(currentTransaction.getTransactionIdentificationContext(), newTransactionId, currentTransaction);

			return true;
		}

		public virtual void addTransactionIdentificationContextToCurrentTransactionContextMapping(ITransactionIdentifier transactionIdentifier, ICurrentTransactionContext context)
		{
			// A second registration under an equal identifier keeps the first context. For
			// example, registering contexts A then B under id "x" leaves A mapped.
			txIdentifierToCTC.putIfAbsent(transactionIdentifier, context);
		}

		/// <summary>
		/// The transaction registered under a plain id (not a correlation header), or null.
		/// </summary>
		public virtual ICurrentTransactionContext getOriginatingTransactionContext(string transactionId)
		{
			if (transactionId == null)
			{
				return null;
			}
			return txIdentifierToCTC.get(new TransactionIdentifier(transactionId, false));
		}

		/// <summary>
		/// Registers the context under the id and returns the id. Without an id the context's own
		/// identification context (created if needed) identifies it, and its id is returned.
		/// </summary>
		public virtual string registerTransaction(ICurrentTransactionContext context, string transactionId)
		{
			if (context == null)
			{
				return null;
			}
			// Without a caller id, nothing extra is registered; the context is reachable through
			// its own identification context, which initialization has already put in the map.
			if (transactionId == null)
			{
				TransactionIdentificationContext tic = context.getTransactionIdentificationContext() ?? initializeTransactionIdentificationContext(context);
				return tic.getRequestGuidOrCorrelationHeader();
			}
			// Goes through putIfAbsent, so the id is returned even when another context already
			// holds it, and that earlier context stays mapped.
			addTransactionIdentificationContextToCurrentTransactionContextMapping(new TransactionIdentifier(transactionId, false), context);
			return transactionId;
		}

		public virtual ICurrentTransactionContext getTransactionContext(ITransactionIdentifier transactionIdentifier)
		{
			return txIdentifierToCTC.get(transactionIdentifier);

		}

		public virtual bool removeTransaction(ICurrentTransactionContext context)
		{
			// The context is dereferenced before any check, so it must not be null. Without an
			// identification context the method returns false and leaves the map untouched.
			TransactionIdentificationContext transactionIdentificationContext = context.getTransactionIdentificationContext();

			if (transactionIdentificationContext != null)
			{
#pragma warning disable 612, 618
				txIdentifierToCTC.remove(transactionIdentificationContext);
#pragma warning restore 612, 618
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"In removeTransaction, removed context {context}");
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		public virtual void resetTransactionIdentificationContext(TransactionIdentificationContext transactionIdentificationContext, string newRequestGuid, ICurrentTransactionContext ctc)
		{

			if (transactionIdentificationContext == null)
			{
				// Same steps as initialization (build, attach to the context, map) but with the
				// caller's guid instead of a pooled UUID.
				transactionIdentificationContext = new TransactionIdentificationContext(ctc, false, false, newRequestGuid);
				ctc.setTransactionIdentificationContext(transactionIdentificationContext);
				txIdentifierToCTC.put(transactionIdentificationContext, ctc);

				// detect ete transaction
				if (ctc.isAsyncContinuationTransaction() && TransactionMonitorHelper.determineIfETELatencyDefinedTransaction(ctc))
				{
					// Only async continuation transactions that the helper reports as
					// ETE-latency-defined are marked. Without a delegator the mark is still made
					// but no timestamp is set.
					TransactionMonitorHelper.markTIContextAsETELatencyTransaction(ctc, transactionIdentificationContext);

					ETELatencyCorrelationDelegator eteLatencyCorrelationDelegator = TransactionMonitoringService.getEteLatencyCorrelationDelegator();
					ETELatencyTimestamp eteTs = null;
					if (eteLatencyCorrelationDelegator != null)
					{
						eteTs = eteLatencyCorrelationDelegator.createETELatencyTimestamp(ctc);
						// add 1 operation
						eteTs.addOperations(1);
						transactionIdentificationContext.setETELatencyTimestamp(eteTs);
					}
				}
			}
			else
			{
				// The previous guid is read before it is overwritten so the delegate callbacks
				// receive both the old and the new id.
				string prevRequestGuid = transactionIdentificationContext.getRequestGuid();
				// Invoke registered callbacks of transaction delegate

				((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).onResetTransactionId(prevRequestGuid, newRequestGuid);

#pragma warning disable 612, 618
				// The entry is taken out while the context still carries the old guid and put back
				// only after setRequestGuid, so the mapping ends up under the new id.
				txIdentifierToCTC.remove(transactionIdentificationContext);
#pragma warning restore 612, 618
				transactionIdentificationContext.setRequestGuid(newRequestGuid);
				txIdentifierToCTC.put(transactionIdentificationContext, ctc);
			}

		}

		public virtual TransactionIdentificationContext initializeTransactionIdentificationContext(ICurrentTransactionContext currentCtx)
		{
			// Ids are random UUID strings from UUIDPool; the two false flags match those the reset
			// path uses when it creates a context.
			string transactionId = createNewTransactionId();

			TransactionIdentificationContext transactionIdentificationContext = new TransactionIdentificationContext(currentCtx, false, false, transactionId);
			currentCtx.setTransactionIdentificationContext(transactionIdentificationContext);
			txIdentifierToCTC.put(transactionIdentificationContext, currentCtx);

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"In initTransactionId initializing transaction id for ctc {currentCtx}, id set to {transactionId}");
			}

			return transactionIdentificationContext;
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			// Every mapping is dropped; hot enable does nothing, so entries reappear only as
			// transactions are initialized, reset or registered again.
			txIdentifierToCTC.clear();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			//no-op
		}

		private string createNewTransactionId()
		{
			return UUIDPool.getRandomUUID();
		}

		private readonly static ILogger logger = new LazyLogger("com.alvirel.tm.NewTransactionIdManager");
	}

}
