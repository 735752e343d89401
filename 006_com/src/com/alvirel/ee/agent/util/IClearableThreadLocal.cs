namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// A thread-local holder whose values for every thread can be dropped at once.
	/// </summary>
	public interface IClearableThreadLocal
	{
		void unsafeClear();
	}
}
