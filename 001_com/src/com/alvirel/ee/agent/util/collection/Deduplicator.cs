/*
 * Tracks seen values as the keys of a concurrent dictionary, so each value is reported as new only
 * once.
 */
using System.Collections.Concurrent;

namespace com.alvirel.ee.agent.util.collection
{
	public class Deduplicator<T>
	{

		private ConcurrentDictionary<T, bool?> pool;

		public Deduplicator()
		{
			this.pool = new ConcurrentDictionary<T, bool?>();
		}

		public virtual void reset()
		{
			this.pool = new ConcurrentDictionary<T, bool?>();
		}

		/// <summary>
		/// Returns false for a repeat until reset swaps in an empty dictionary.
		/// </summary>
		public virtual bool deDuplicate(T value)
		{
			return pool.TryAdd(value, true);
		}
	}
}
