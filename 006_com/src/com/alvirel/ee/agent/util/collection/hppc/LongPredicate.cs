namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// Used by removeAll and retainAll to select values, and by forEach to visit them.
	/// </summary>
	internal interface LongPredicate
	{
		/// <returns> Return <code>true</code> to stop iterating over elements. </returns>
		bool apply(long paramLong);
	}

}
