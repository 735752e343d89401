namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// The position and value of one element, as an iterator over long containers yields it.
	/// </summary>
	internal sealed class LongCursor
	{
		/// <summary>
		/// The element's index in the container, -1 where the container has no order.
		/// </summary>
		public int index;

		public long value;

		public override string ToString()
		{
			return "[cursor, index: " + index + ", value: " + value + "]";
		}
	}
}
