namespace com.alvirel.ee.util.thread
{
	/// <summary>
	/// Base for the information about the entry point of a thread.
	/// </summary>
	public abstract class AEntryPointObjectInfo
	{
	}
}
