using com.alvirel.ee.util.collections;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.util.bounded.collections
{

	/// <summary>
	/// A Runnable job whose purpose is to go through a <seealso cref="ConcurrentReferenceHashMap{K, V}"/> and remove
	/// the stale entries in this map.
	/// </summary>
	/// @param <K> - The key of the entry being stored.
	/// @param <V> - The value of the entry being stored.
	/// @since 4.0.0
	internal sealed class WeakReferenceValueReaper<K, V> : IAgentRunnable where K : class where V : class
	{
		private readonly ConcurrentReferenceHashMap<K, V> hashMap;
		private readonly ILogger logger;

		internal WeakReferenceValueReaper(ConcurrentReferenceHashMap<K, V> hashMap, ILogger logger)
		{
			this.hashMap = hashMap;
			this.logger = logger;
		}

		public void run()
		{
			if (logger.IsTraceEnabled)
			{
				// The count is the map's approximate size before the purge, not the number
				// actually removed.
				logger.Trace("Purging [" + hashMap.fastApproximateSize() + "] stale entries");
			}
			// Runs on the global scheduler thread, concurrently with map users.
			hashMap.purgeStaleEntries();
		}
	}
}
