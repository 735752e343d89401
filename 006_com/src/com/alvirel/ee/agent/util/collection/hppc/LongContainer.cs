using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// iterator() hands back the same cursor on every next(). Storing cursors therefore collects
	/// references to one object, so copy cursor.value into a local before advancing. ToArray
	/// returns a long[] of the values.
	/// </summary>
	internal interface LongContainer : AlviRel.Utils.Collections.Iterable<LongCursor>
	{
		/// <summary>
		/// @return Returns an {@link java.util.Iterator} over the values of this container.
		/// The iterator is implemented as a cursor and it returns the same cursor instance on every
		/// call to {@link Iterator#next()}. To read the current value (after calling
		/// {@link Iterator#next()} or {@link Iterator#hasNext()}) read the {@link Cursor#value} field.
		/// </summary>
		Iterator<LongCursor> iterator();

		/// <param name="v1"> the value to be tested </param>
		/// <returns> <tt>true</tt> if this container holds the provided value.
		/// </returns>
		bool Contains(long paramLong);

		/// <returns> Returns the number of elements stored in the container. </returns>
		int Size();

        /// <returns> Returns <code>true</code> if this container does not contain any value. </returns>
        bool isEmpty();

        /// <returns> Returns the array return type is an Object since actual return type depends on the type of the elements. </returns>
        long[] ToArray();

        /// <summary>
        /// Applies a given predicate to all values of this container. </br>
        /// Iteration is interrupted when the predicate returns <code>false</code>.
        /// </summary>
        LongProcedure forEach(LongProcedure param);

		/// <summary>
		/// Applies a given predicate to all values of this container. </br>
		/// Iteration is interrupted when the predicate returns <code>false</code>.
		/// </summary>
		LongPredicate forEach(LongPredicate param);
	}

}
