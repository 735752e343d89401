using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// Iteration yields LongLongCursor key-value pairs. Both removeAll overloads act on keys only,
	/// per their docs.
	/// </summary>
	internal interface LongLongAssociativeContainer : Iterable<LongLongCursor>
	{
		/// <returns> An iterator for the cursor over this container's key-value pairs. </returns>
		Iterator<LongLongCursor> iterator();

		/// <returns> Returns <code>true</code> if the container contains a given key.
		/// </returns>
		bool containsKey(long paramLong);

		/// <returns> Returns the number of key-value pairs stored in this container. </returns>
		int Size();

		/// <summary>
		/// An alias for <seealso cref="isEmpty()"/> to enable the notation <code>!someHash.isEmpty()</code>.
		/// </summary>
		bool isEmpty();

		/// <summary>
		/// Removes all keys contained in a given container from this container.
		/// </summary>
		/// <param name="container"> The container of keys to remove from this container. </param>
		/// <returns> Returns the number of keys removed as a result of this call. </returns>
		int removeAll(LongContainer paramLongContainer);

		/// <summary>
		/// Removes all keys matching the given predicate. </br>
		/// This is equivalent to {@code removeAll(LongLongPredicate)} but runs a type-erased implementation based on {@code Object}.
		/// </summary>
		/// <param name="predicate"> A non-null predicate to test which keys should be removed. </param>
		int removeAll(LongPredicate paramLongPredicate);

		/// <summary>
		/// Applies a given procedure to all key-value pairs of this container. </br>
		/// This is equivalent to {@code forEach(LongLongProcedure)} but runs a type-erased implementation based on {@code Object}.
		/// </summary>
		/// <param name="procedure"> A non-null procedure accepting the key and the value of a map as its arguments. </param>
		LongLongProcedure forEach(LongLongProcedure paramT);

		/// <summary>
		/// Removes all of the elements from this collection. The collection will
		/// be empty after this method returns.
		/// </summary>
		void clear();

		/// <returns> Returns a container with all key ordinals, as specified in <seealso cref="containsKey(LongObjectMap)"/>. </returns>
		LongCollection keys();

		/// <summary>
		/// Returns LongContainer rather than LongCollection as keys() does, so the result has no
		/// removal methods.
		/// </summary>
		LongContainer values();
	}

}
