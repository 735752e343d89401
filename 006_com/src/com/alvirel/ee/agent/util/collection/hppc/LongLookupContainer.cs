using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.util.collection.hppc
{
    /// <summary>
    /// Redeclares LongContainer.Contains with the same signature, so one implementing method
    /// satisfies both.
    /// </summary>
    internal interface LongLookupContainer : LongContainer, Iterable<LongCursor>
	{
		/// <returns> <code>true</code> if this container contains a given value. </returns>
		bool Contains(long e);
	}
}
