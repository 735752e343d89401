namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
	/// <summary>
	/// Abstraction for a socket event reporter.
	/// </summary>
	public interface ISocketEventReporter
	{
		/// <summary>
		/// Returns the holder for reported socket events.
		/// </summary>
		SocketEventHolder getHolder();
	}
}
