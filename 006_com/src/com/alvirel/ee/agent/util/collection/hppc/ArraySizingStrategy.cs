namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// Abstraction of a buffer-resizing strategy.
	/// </summary>
	internal interface ArraySizingStrategy
	{
		/// <param name="capacity"> The requested number of elements to be stored in the buffer. </param>
		/// <returns> Returns the rounded array length. </returns>
		int round(int capacity);

		/// <summary>
		/// Compute buffer growth. By default it's perfectly sized to accommodate expected additions. For simple collections,
		/// this is often an optimal strategy. For sets and maps, however, it doesn't take into account holes,
		/// so the buffer must be oversized to avoid rehashing after adding those expected elements. In such instances
		/// {@link HashContainers#minBufferSize} can be used to calculate the required size including oversizing.
		/// </summary>
		/// <param name="currentBufferLength"> Current buffer length. </param>
		/// <param name="elementsCount"> Elements currently stored in the buffer. </param>
		/// <param name="expectedAdditions"> Expected elements to be added to the buffer. </param>
		/// <returns> Returns the new length of the buffer. The value is rounded with a sizing strategy. </returns>
		int grow(int currentBufferLength, int elementsCount, int expectedAdditions);
	}
}
