/*
 * Keeps correlation data that lets work started on one thread be matched up later, possibly on
 * another thread: fork info keyed by job object, continuation info keyed by instance or by
 * equality, async exit info, and generic tracking objects. Each store is a concurrent map built
 * with an upper limit of 10000 and a warn-if-exceeded policy. Objects implementing
 * IForkedInstanceTemplate or IAsyncExitCorrelationTemplate carry their data in their own fields
 * instead of a map. Each track call must therefore be paired with a lookup or remove on the same
 * object, or the entry stays in its map.
 */
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.agent.appagent.boot.intf;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.@async;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class TransactionMonitorHelperLanguageSpecific
	{
		public TransactionMonitorHelperLanguageSpecific(ITransactionMonitor txMonitor)
		{
			// All maps except forkedInstancesByValue use IDENTITY_COMPARISONS, so a key only finds
			// its entry when the very same instance is passed again.
			forkedJobInstances = new BoundedConcurrentReferenceHashMapBuilder<object, ForkCorrelationInfo>().withOptions(EnumSet.of<ConcurrentReferenceHashMap.Option>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS)).withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName("TransactionMonitorHelperLanguageSpecific-forkedJobInstances-limit").build();
			forkedInstancesByReference = new BoundedConcurrentReferenceHashMapBuilder<object, ITransactionContinuationInfo>().withOptions(EnumSet.of<ConcurrentReferenceHashMap.Option>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS)).withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName("TransactionMonitorHelperLanguageSpecific-forkedInstancesByReference-limit").build();
			// This map has no identity option, so two distinct objects that compare equal share
			// one entry and the later put replaces the earlier value.
			forkedInstancesByValue = new BoundedConcurrentReferenceHashMapBuilder<object, ITransactionContinuationInfo>().withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName("TransactionMonitorHelperLanguageSpecific-forkedInstancesByValue-limit").build();
			asyncExitStartEndCorrelationInfoMap = new BoundedConcurrentReferenceHashMapBuilder<object, AsyncExitCorrelationInfo>().withOptions(EnumSet.of<ConcurrentReferenceHashMap.Option>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS)).withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName("async-exit-start-end-art").build();
			trackObjectAcrossThreadsCorrelationInfoMap = new BoundedConcurrentReferenceHashMapBuilder<object, object>().withOptions(EnumSet.of<ConcurrentReferenceHashMap.Option>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS)).withUpperLimit(10000).withPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED).withServiceName("TransactionMonitoringService").withPropertyName("track-object-across-threads-map-limit").build();
			// The observers are registered only when an injector exists; each gets its map, the
			// same limit of 10000 and a name for that map.
			if (LifeCycleManager.getInjector() != null)
			{
				HeapOptimisationConfiguration heapOptimisationConfiguration = LifeCycleManager.getInjector().heapOptimisationConfiguration();
				heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<object, ForkCorrelationInfo>(forkedJobInstances, 10000, "TransactionMonitorHelperLanguageSpecific.forkedJobInstances"));
				heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<object, ITransactionContinuationInfo>(forkedInstancesByReference, 10000, "TransactionMonitorHelperLanguageSpecific.forkedInstancesByReference"));
				heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<object, ITransactionContinuationInfo>(forkedInstancesByValue, 10000, "TransactionMonitorHelperLanguageSpecific.forkedInstancesByValue"));
				heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<object, AsyncExitCorrelationInfo>(asyncExitStartEndCorrelationInfoMap, 10000, "TransactionMonitorHelperLanguageSpecific.asyncExitStartEndCorrelationInfoMap"));
				heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<object, object>(trackObjectAcrossThreadsCorrelationInfoMap, 10000, "TransactionMonitorHelperLanguageSpecific.trackObjectAcrossThreadsCorrelationInfoMap"));
			}
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so callers read and change the live map.
		/// </summary>
		protected internal virtual ConcurrentReferenceHashMap<object, ITransactionContinuationInfo> getForkedInstancesByReference()
		{
			return forkedInstancesByReference;
		}

		protected internal virtual ConcurrentReferenceHashMap<object, ITransactionContinuationInfo> getForkedInstancesByValue()
		{
			return forkedInstancesByValue;
		}

		public virtual ConcurrentReferenceHashMap<object, AsyncExitCorrelationInfo> getAsyncExitStartEndCorrelationInfoMap()
		{
			return asyncExitStartEndCorrelationInfoMap;
		}

		/// <summary>
		/// Keyed by instance, so tracking the same object again replaces its previous fork info.
		/// </summary>
		public virtual ForkCorrelationInfo trackForkedJobInstance(object invokedObject, ForkCorrelationInfo obj)
		{
			return forkedJobInstances.put(invokedObject, obj);
		}

		/// <summary>
		/// The lookup removes the entry, so only the first lookup for an object gets the info and
		/// later calls find nothing.
		/// </summary>
		public virtual ForkCorrelationInfo lookupForkedJobInstance(object invokedObject)
		{
			return forkedJobInstances.remove(invokedObject);
		}

		/// <summary>
		/// Template objects hold the continuation themselves and the map is left untouched;
		/// lookupInstanceForCorrelationInfoByReference takes the same branch, so both sides agree
		/// on where the data lives.
		/// </summary>
		public virtual void trackCorrelationInfoByReference(object invokedObject, ITransactionContinuationInfo continuationInfo)
		{
			if (invokedObject is IForkedInstanceTemplate)
			{
				((IForkedInstanceTemplate)invokedObject).setTic(continuationInfo);
				return;
			}
			forkedInstancesByReference.put(invokedObject, continuationInfo);
		}

		public virtual void trackCorrelationInfoByValue(object invokedObject, ITransactionContinuationInfo continuationInfo)
		{
			forkedInstancesByValue.put(invokedObject, continuationInfo);
		}

		/// <summary>
		/// putIfAbsent keeps the first tracking object for a correlation object; later calls do not
		/// replace it until removeObjectAcrossThreadsCorrelationInfo clears the entry.
		/// </summary>
		public virtual void trackObjectAcrossThreadsCorrelationInfo(object correlationObject, object trackingObject)
		{
			trackObjectAcrossThreadsCorrelationInfoMap.putIfAbsent(correlationObject, trackingObject);
		}

		public virtual object removeObjectAcrossThreadsCorrelationInfo(object correlationObject)
		{
			return trackObjectAcrossThreadsCorrelationInfoMap.remove(correlationObject);
		}

		/// <summary>
		/// Reads without removing, unlike removeObjectAcrossThreadsCorrelationInfo, so repeated
		/// lookups return the same object.
		/// </summary>
		public virtual object lookupObjectAcrossThreadsCorrelationInfo(object correlationObject)
		{
			return trackObjectAcrossThreadsCorrelationInfoMap.get(correlationObject);
		}

		/// <summary>
		/// With consume true the stored continuation is cleared or removed, so it is handed out
		/// once; with consume false the same call can be repeated and returns the same value each
		/// time.
		/// </summary>
		public virtual ITransactionContinuationInfo lookupInstanceForCorrelationInfoByReference(object invokedObject, bool consume)
		{
			if (invokedObject is IForkedInstanceTemplate)
			{
				IForkedInstanceTemplate forkedInstanceTemplate = invokedObject as IForkedInstanceTemplate;
				// The value is read before it is cleared, so a consuming call still returns what
				// was stored.
				object tic = forkedInstanceTemplate.getTic();
				if (consume)
				{
					forkedInstanceTemplate.setTic(null);
				}
				return (ITransactionContinuationInfo)tic;
			}
			if (consume)
			{
				return forkedInstancesByReference.remove(invokedObject);
			}
			return forkedInstancesByReference.get(invokedObject);
		}

		public virtual ITransactionContinuationInfo lookupInstanceForCorrelationInfoByValue(object invokedObject, bool consume)
		{
			if (consume)
			{
				return forkedInstancesByValue.remove(invokedObject);
			}
			return forkedInstancesByValue.get(invokedObject);
		}

		/// <summary>
		/// Mirrors trackCorrelationInfoByReference: template objects store the info on themselves,
		/// others go into the identity-keyed map.
		/// </summary>
		public virtual void trackAsyncExitCorrelationInfo(object invokedObject, AsyncExitCorrelationInfo info)
		{
			if (invokedObject is IAsyncExitCorrelationTemplate)
			{
				((IAsyncExitCorrelationTemplate)invokedObject).setAsyncExitCorrelationInfo(info);
				return;
			}
			asyncExitStartEndCorrelationInfoMap.put(invokedObject, info);
		}

		public virtual AsyncExitCorrelationInfo lookupAsyncExitCorrelationInfo(object invokedObject)
		{
			if (invokedObject is IAsyncExitCorrelationTemplate)
			{
				return (AsyncExitCorrelationInfo)((IAsyncExitCorrelationTemplate)invokedObject).getAsyncExitCorrelationInfo();
			}
			return asyncExitStartEndCorrelationInfoMap.get(invokedObject);
		}

		/// <summary>
		/// Clearing the template's field to null is the counterpart of the map removal, so a later
		/// lookupAsyncExitCorrelationInfo on the same object finds nothing.
		/// </summary>
		public virtual void removeAsyncExitCorrelationInfo(object invokedObject)
		{
			if (invokedObject is IAsyncExitCorrelationTemplate)
			{
				((IAsyncExitCorrelationTemplate)invokedObject).setAsyncExitCorrelationInfo(null);
				return;
			}
			asyncExitStartEndCorrelationInfoMap.remove(invokedObject);
		}

		protected internal static ILogger logger = new LazyLogger("com.alvirel.TransactionMonitorHelperLanguageSpecific");

		/// <summary>
		/// Filled by trackForkedJobInstance and emptied entry by entry by lookupForkedJobInstance.
		/// </summary>
		private readonly ConcurrentReferenceHashMap<object, ForkCorrelationInfo> forkedJobInstances;

		private readonly ConcurrentReferenceHashMap<object, ITransactionContinuationInfo> forkedInstancesByReference;

		/// <summary>
		/// The only equality-keyed store; the others match keys by instance.
		/// </summary>
		private readonly ConcurrentReferenceHashMap<object, ITransactionContinuationInfo> forkedInstancesByValue;

		private readonly ConcurrentReferenceHashMap<object, AsyncExitCorrelationInfo> asyncExitStartEndCorrelationInfoMap;

		private readonly ConcurrentReferenceHashMap<object, object> trackObjectAcrossThreadsCorrelationInfoMap;
	}
}
