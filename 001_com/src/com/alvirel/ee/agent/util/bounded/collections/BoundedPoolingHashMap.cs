using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.poolable;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// Variation of the 'PoolingHashMap' class used by the AlviRel Agent; the bounds arguments are accepted but not enforced.
	/// </summary>
	/// <param name="<K>"> the type of keys maintained by this map </param>
	/// <param name="<V>"> the type of mapped values </param>
	/// <since> 1.0, AlviRel 3.3.0 </since>
	public class BoundedPoolingHashMap<K, V> : com.alvirel.ee.util.collections.poolable.PoolingHashMap<K, V> where K : class where V : class
	{
		/// <summary>
		/// All bound arguments are dropped; only the entry factory reaches the base map.
		/// </summary>
		public BoundedPoolingHashMap(PoolableEntryFactory<K, V> entryFactory, int upperLimit, string serviceName, string propertyName) : base(entryFactory)
		{
		}
	}
}
