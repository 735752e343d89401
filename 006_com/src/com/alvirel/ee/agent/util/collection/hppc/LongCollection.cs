using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
	internal interface LongCollection : LongContainer, Iterable<LongCursor>
	{
		/// <summary>
		/// Returns the number removed, so 0 means the value was absent.
		/// </summary>
		int removeAllOccurrences(long e);

		int removeAll(LongLookupContainer c);

		int removeAll(LongPredicate predicate);

		int retainAll(LongLookupContainer c);

		int retainAll(LongPredicate predicate);

		/// <summary>
		/// Removes all of the elements from this collection. The collection will
		/// be empty after this method returns.
		/// </summary>
		void clear();
	}
}
