namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// The slot, key and value of one entry, as an iterator over long-to-long maps yields it.
	/// </summary>
	internal sealed class LongLongCursor
	{
		public int index;

		public long key;

		public long value;

		public override string ToString()
		{
			return "[cursor, index: " + index + ", key: " + key + ", value: " + value + "]";
		}
	}
}
