/*
 * LRUCache holds shared defaults; LRUCache<K, V> is a linked hash map that asks to drop its eldest
 * entry once it grows past a maximum capacity.
 */
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.cache
{
	public class LRUCache
	{
		public const int INITIAL_CAPACITY = 1000;
		public const float LOAD_FACTOR = 0.75f;
		public LRUCache()
		{
		}
	}
	public class LRUCache<K, V> : LinkedHashMap<K, V>
	{
		private int maxCapacity;
		public LRUCache() : base(com.alvirel.ee.util.cache.LRUCache.INITIAL_CAPACITY)
		{
		}

		
		public LRUCache(int capacity) : base(capacity)
		{
		}

		
		public LRUCache(int initialCapacity, float loadFactor) : base(initialCapacity)
		{
		}

		
		public LRUCache(int initialCapacity, int maxCapacity, float loadFactor) : base(initialCapacity)
		{
			this.maxCapacity = maxCapacity;
		}

		
		protected internal override bool removeEldestEntry(KeyValuePair<K, V> eldest)
		{
			// Only the three-argument constructor sets maxCapacity; at 0 nothing is dropped, and
			// with 2 a third entry makes size 3 and returns true.
			if (maxCapacity != 0 && size() > maxCapacity)
			{
				return true;
			}
			return false;
		}
	}
}
