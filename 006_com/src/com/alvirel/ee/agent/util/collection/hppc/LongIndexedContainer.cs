using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
	internal interface LongIndexedContainer : LongCollection, LongContainer, Iterable<LongCursor>, IRandomAccess
	{
		int removeFirstOccurrence(long e1);

		int removeLastOccurrence(long e1);

		/// <summary>
		/// indexOf and lastIndexOf differ only when values repeat. For [5, 7, 5], indexOf(5) is 0
		/// and lastIndexOf(5) is 2.
		/// </summary>
		int indexOf(long e1);

		int lastIndexOf(long e1);

		/// <param name="e1"> The element added. </param>
		void add(long e1);

		/// <summary>
		/// Insert shifts later values right by one, the mirror of remove(int index), which shifts
		/// them left.
		/// </summary>
		void insert(int index, long e1);

		/// <summary>
		/// Replace the value at a given index in the container.
		/// </summary>
		/// <returns> Returns the previous value stored under the given index. </returns>
		/// <exception cref="ArrayIndexOutOfBoundsException"> If the index is out of bounds. </exception>
		long set(int index, long e1);

		/// <summary>
		/// Return the value at the given index.
		/// </summary>
		long get(int index);

		/// <summary>
		/// Remove the value at a given index in the container. Subsequent values are shifted to the left by
		/// one position.
		/// </summary>
		/// <returns> Returns the value that was stored at the given index before it was removed.
		/// </returns>
		/// <exception cref="ArrayIndexOutOfBoundsException"> If the index is out of bounds. </exception>
		long remove(int index);

		void removeRange(int fromIndex, int toIndex);

		bool Equals(object obj);

		int GetHashCode();
	}

}
