using AlviRel.Utils.Wrappers;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;
	using IBoundedCollection = com.alvirel.ee.util.collections.bounded.IBoundedCollection;

	using Observer = AlviRel.Utils.Wrappers.Observer;

	/// <summary>
	/// Enforces bounding policy and upper limit or a concurrentHashMap subject to a change in agent Heap Optimised Mode
	/// If Heap Optimised Mode is enabled we make the Maps bounded with capped upper limit and enforce silent bounding policy
	/// Else we revert it back to default limit of the Map and enforce bounding policy of letting it grow beyond that on exceeding normal limits after
	/// printing a warning
	/// </summary>
	public class AgentHeapOptimisedModeObserver<K, V> : Observer
	{
		private readonly ILogger logger = new LazyLogger("com.alvirel.tm.AgentHeapOptimisedModeObserver");
		private ConcurrentMap<K, V> concurrentHashMap;
		private readonly int normalLimit;
		private readonly BoundsPolicy? policyToBeUsed;
		private readonly string description;


		/// <summary>
		/// Defaults the optimised-mode policy to silent failure when the bound is exceeded.
		/// </summary>
		public AgentHeapOptimisedModeObserver(ConcurrentMap<K, V> concurrentHashMap, int normalLimit, string description) : this(concurrentHashMap, normalLimit, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, description)
		{
		}

		public AgentHeapOptimisedModeObserver(ConcurrentMap<K, V> concurrentHashMap, int normalLimit, BoundsPolicy? policyToBeUsed, string description)
		{
			this.concurrentHashMap = concurrentHashMap;
			this.normalLimit = normalLimit;
			this.policyToBeUsed = policyToBeUsed;
			this.description = description;
		}

		/// <summary>
		/// The argument must be a boxed bool or null; null means no mode change and leaves the map
		/// as it is.
		/// </summary>
		public virtual void update(Observable o, object arg)
		{
			bool? optimisedHeapMode = (bool?) arg;
			if (optimisedHeapMode == null)
			{
				return;
			}
			updateMap(optimisedHeapMode.Value);
		}

		/// <summary>
		/// Maps that are not bounded collections are left unchanged, so this observer only affects
		/// maps created as bounded.
		/// </summary>
		private void updateMap(bool optimisedHeapMode)
		{
			if (!(concurrentHashMap is IBoundedCollection))
			{
				return;
			}
			IBoundedCollection boundedCollection = (IBoundedCollection) concurrentHashMap;
			if (optimisedHeapMode)
			{
				// Optimised mode caps the map at 80% of the normal limit, with integer division,
				// e.g. 1000 becomes 800 and 9 becomes 7.
				int optimisedLimit = normalLimit * 8 / 10;
				boundedCollection.setNewPolicy(policyToBeUsed);
				boundedCollection.setNewUpperBound(optimisedLimit);
				// Changing the bound does not shrink existing contents, so a map already above the
				// new cap is emptied entirely rather than trimmed.
				if (optimisedLimit < concurrentHashMap.Count)
				{
					concurrentHashMap.clear();
					logger.Info($"cleared the map {description} because it overshoot the upperlimit and resize didnot reduce it");
				}
			}
			else
			{
				// Leaving optimised mode always restores the warning policy and the normal limit,
				// whatever policy was passed for optimised mode.
				boundedCollection.setNewPolicy(BoundsPolicy.WARN_IF_BOUND_EXCEEDED);
				boundedCollection.setNewUpperBound(normalLimit);
			}
			logger.Info($"Enforced policy {boundedCollection.getBoundsEnforcer().getPolicy()} and new upper limit {boundedCollection.getBoundsEnforcer().getUpperLimit()} on {description}");
		}
	}
}
