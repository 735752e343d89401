namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// Generic interface for error handling that is thread safe. </summary>
	public interface IErrorSender
	{
	  /// <summary>
	  /// May be called from several threads, so implementations must not assume a single caller.
	  /// </summary>
	  void attemptToSend();
	}
}
