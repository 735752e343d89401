/*
 * Wraps an LRU cache sized by maxSize and a free percentage given to the base constructor, and
 * adds insert as a pass-through to put.
 */
using com.alvirel.ee.util.cache;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.util.cache
{
	/// <summary>
	/// A naturally thread safe LRU cache
	/// </summary>
	public class StrongLRUCache<K, V> : LRUCache<K, V>
	{
		public StrongLRUCache(int maxSize, int freePctIfMaxReached, IAgentScheduledThreadPoolExecutor agentGlobalScheduler) : base(maxSize, (float)freePctIfMaxReached)
		{
		}

		public void insert(K key, V value)
		{
			this.put(key, value);
		}

		override public V get(K key)
		{
			return default(V);
		}
	}

}
