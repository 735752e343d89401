/*
 * Both type arguments must be reference types. Only entryFactory reaches PoolingHashMap;
 * upperLimit, serviceName and propertyName are not stored, so this class applies no bound.
 */
using com.alvirel.ee.util.collections.poolable;

namespace com.alvirel.ee.agent.util.bounded.collections
{
	public class BoundedPoolingHashMap<K, V> : PoolingHashMap<K, V> where K : class where V
		: class
	{
		public BoundedPoolingHashMap(PoolableEntryFactory<K, V> entryFactory, int upperLimit, string
		                             serviceName, string propertyName) : base(entryFactory)
		{
		}
	}
}
