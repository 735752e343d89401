/*
 * Tracks async transaction contexts keyed by the payload objects that carry a request across
 * threads, and disposes of a context when it leaves the map by cleanup rather than by remove.
 * Disposal ends and then reports the originating transaction through the shared
 * AsyncTransactionUtil. It happens on two paths. One is the map's stale-entry listener, for
 * entries whose keys the reference map drops. The other is onStaleContext, which scans for the
 * entry holding a given stale transaction context. Plain remove hands the context back to the
 * caller without disposing of it.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using HeapOptimisationConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.HeapOptimisationConfiguration;
	using IStaleCtcObserver = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IStaleCtcObserver;
	using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;

	/// <summary>
	/// A payload context map for cross thread async propagation.
	/// </summary>
	public class AsyncPayloadContextMap : IStaleCtcObserver
	{
		private static readonly ILogger logger = new LazyLogger(typeof(AsyncPayloadContextMap));
		private const string ASYNC_PAYLOAD_CONTEXT_LIMIT = "async-payload-context-limit";
		/// <summary>
		/// A bounded, concurrent, reference-based map from payload object to context; its
		/// stale-entry listener is what ties key loss to disposal.
		/// </summary>
		private readonly com.alvirel.ee.agent.util.bounded.collections.BoundedConcurrentReferenceHashMap<object, AsyncTransactionContext> asyncContextMap;
		private readonly AsyncTransactionUtil transactionUtil;

		public AsyncPayloadContextMap(AsyncTransactionUtil transactionUtil, HeapOptimisationConfiguration heapOptimisationConfiguration)
		{
			this.transactionUtil = transactionUtil;

			// The map is capped at 10000 entries with a warn-only policy under the
			// async-payload-context-limit property. The heap-optimisation observer is given the
			// same map and limit but an exception policy.
			asyncContextMap = new com.alvirel.ee.agent.util.bounded.collections.BoundedConcurrentReferenceHashMapBuilder<object, AsyncTransactionContext>().withServiceName("TransactionMonitoringService").withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withPropertyName(ASYNC_PAYLOAD_CONTEXT_LIMIT).withStaleEntryListener(new ContextRemovedCallBackHandler(this)).build();
			heapOptimisationConfiguration.registerObserver(new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AgentHeapOptimisedModeObserver<object, AsyncTransactionContext>(asyncContextMap, 10000, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, "AsyncPayloadContextMap.asyncPayloadContextMap"));
		}

		public virtual AsyncTransactionContext get(object key)
		{
			return asyncContextMap.get(key);
		}

		/// <summary>
		/// Returns the underlying map's putIfAbsent result unchanged.
		/// </summary>
		public virtual AsyncTransactionContext putIfAbsent(object key, AsyncTransactionContext value)
		{
			logger.Debug($"Caching {value} atc for {key}");
			return asyncContextMap.putIfAbsent(key, value);
		}

		public virtual AsyncTransactionContext remove(object key)
		{
			// Logs even when no entry existed, in which case atc is null.
			var atc = asyncContextMap.remove(key);
			logger.Debug($"Removing {atc} atc for {key}");
			return atc;
		}

		public virtual void onStaleContext(ICurrentTransactionContext context)
		{
			logger.Debug($"Stale context {context}");
			if (!context.isStartOfAsync())
			{
				//Some code path may flatten the ctc even if the context is a start of an async request going across threads (e.g. RequestTracking thread pools);
				//in those cases alldata would not get transferred as part of the Thread.run observer lifecycle logic.
				//This will prevent walking the whole map for checking if this ctc is in there.
				logger.Debug("Context is not start-of-async, skipping map lookup");
				return;
			}
			var iter = asyncContextMap.Keys.GetEnumerator();
			while (iter.MoveNext())
			{
				var key = iter.Current;
				var atc = asyncContextMap.get(key);
				// Matches by reference on the stored transaction context. The first match is
				// removed and disposed of, and then the scan stops, so at most one entry is
				// cleaned up per call.
				if (atc != null && ReferenceEquals(atc.getCtc(), context))
				{
					asyncContextMap.remove(key);
					logger.Debug("Found matching AsyncTransactionContext, cleaning up");
					disposeContext(atc);
					break;
				}
			}
		}

		public virtual int size()
		{
			return asyncContextMap.Count;
		}

		public virtual bool isEmpty()
		{
			return asyncContextMap.isEmpty();
		}

		internal virtual void disposeContext(AsyncTransactionContext atc)
		{
			// Ends the originating transaction before reporting it.
			transactionUtil.endOriginatingTransaction(atc);
			transactionUtil.reportOriginatingTransaction(atc);
		}

		private class ContextRemovedCallBackHandler : com.alvirel.ee.util.collections.ConcurrentReferenceHashMap.StaleEntryListener<AsyncTransactionContext>
		{
			/// <summary>
			/// A back-reference that lets the listener reach disposeContext on the owning map.
			/// </summary>
			internal AsyncPayloadContextMap outerThis;

			internal ContextRemovedCallBackHandler(AsyncPayloadContextMap outerThis)
			{
				this.outerThis = outerThis;
			}

			public virtual void removedValue(AsyncTransactionContext atc)
			{
				logger.Debug($"Cleaning up atc {atc} for GC'ed keys");
				outerThis.disposeContext(atc);
			}
		}
	}

}
