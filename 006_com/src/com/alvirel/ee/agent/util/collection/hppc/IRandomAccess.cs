namespace com.alvirel.ee.agent.util.collection.hppc
{
	/// <summary>
	/// Marks containers whose elements can be read by index in constant time.
	/// </summary>
	internal interface IRandomAccess
	{
	}
}
