/*
 * Wraps an OrderedDictionary behind string-typed accessors and can export its contents as a
 * NameValuePair array in insertion order.
 */
using System.Collections.Concurrent;

namespace com.alvirel.ee.agent.util.collection
{
    using System.Collections.Generic;
	using System.Collections.Specialized;

	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;

	/// <summary>
	/// Map based on an underlying OrderedDictionary, uses strings for keys and values
	/// and keeps the insertion order of the keys.
	/// </summary>
	public class ADOrderedStringMap
	{
		private OrderedDictionary @delegate = new OrderedDictionary();

		public ADOrderedStringMap()
		{
			@delegate = new OrderedDictionary();
		}

		/// <summary>
		/// size is only an initial capacity hint, not a limit.
		/// </summary>
		public ADOrderedStringMap(int size)
		{
			@delegate = new OrderedDictionary(size);
		}

		public virtual int size()
		{
			return @delegate.Count;
		}

		public int Count
		{
			get { return @delegate.Count; }
		}
		
		public virtual bool isEmpty()
		{
			return @delegate.Count == 0;
		}

		public virtual bool containsKey(string key)
		{
			return @delegate.Contains(key);
		}

		public virtual string get(string key)
		{
			// A missing key yields null from the indexer rather than throwing; the cast is safe
			// for values stored through put, which takes only strings.
			return (string) @delegate[key];
		}

		public virtual void put(string key, string value)
		{
			// Assigning to an existing key replaces its value in place and keeps its position; a
			// new key is appended.
			@delegate[key] = value;
		}

		public virtual void remove(string key)
		{
			@delegate.Remove(key);
		}

		public virtual void clear()
		{
			@delegate.Clear();
		}

		public virtual NameValuePair[] getNameValuePair()
		{
			if (@delegate.Count == 0)
			{
				// Empty maps return one shared empty array instead of allocating.
				return NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY;
			}
			NameValuePair[] result = new NameValuePair[@delegate.Count];
			int index = 0;
			// Keys come back in insertion order; for example put a, put b, then put a again gives
			// pairs [a, b].
			foreach (string k in @delegate.Keys)
			{
				result[index] = new NameValuePair(k, (string) @delegate[k]);
				index++;
			}
			return result;
		}
	}
}
