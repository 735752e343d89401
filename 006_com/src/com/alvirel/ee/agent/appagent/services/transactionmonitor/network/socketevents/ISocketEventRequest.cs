namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
	/// <summary>
	/// Socket event reporting information
	/// </summary>
	public interface ISocketEventRequest : com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload
	{
		/// <summary>
		/// A pooled payload that carries the socket event being reported.
		/// </summary>
		SocketEvent getSocketEvent();
	}
}
