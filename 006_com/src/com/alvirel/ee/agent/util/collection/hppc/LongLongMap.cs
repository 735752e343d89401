using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// get returns 0 for a missing key, and put returns 0 when the key was new. A stored 0 and an
	/// absent key therefore look the same, and only containsKey tells them apart. For example,
	/// get(9) on an empty map returns 0.
	/// </summary>
	internal interface LongLongMap : LongLongAssociativeContainer, Iterable<LongLongCursor>
	{
		/// <param name="key"> The key of the pair. </param>
		/// <param name="value"> The value of the pair. </param>
		/// <returns> Returns the previous value for the provided key or the default value
		/// if this container doesn't contain this key previously.
		/// Use <seealso cref="containsKey(LongObjectMap)"/> to distinguish between these two return values. </returns>
		long put(long key, long value);

		/// <summary>
		/// Returns the value associated with the given key or the default value of
		/// <code>valueOf(0)</code> in case the key is not present.
		/// </summary>
		long @get(long key);

		/// <summary>
		/// Companion to the Iterable overload below, whose doc says it returns the number of keys
		/// added.
		/// </summary>
		int putAll(LongLongAssociativeContainer container);

		/// <summary>
		/// Puts all key/value pairs from a given iterable into this map.
		/// </summary>
		/// <returns> Returns the number of keys added as a result of this call.
		/// </returns>
		/// <seealso cref= #putAll(LongObjectAssociativeContainer)  </seealso>
		int putAll(Iterable<LongLongCursor> iterable);

		/// <summary>
		/// Removes a given key (and its associated value) from the internal state
		/// of this map.
		/// </summary>
		/// <param name="key"> The key of the required pair. </param>
		/// <returns> Returns the previous value associated with the given key or the default
		/// value for the value type if the key was previously not in the set. </returns>
		long remove(long key);

		bool Equals(object obj);

		int GetHashCode();
	}

}
