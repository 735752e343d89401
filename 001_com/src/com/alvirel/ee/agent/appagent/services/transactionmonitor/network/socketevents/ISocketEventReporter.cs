using System;


using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
	/// <summary>
	/// ISocketEventReporter is the interface to report
	/// all the statistics of a socket read/write.
	/// eg.bytes read from the socket,
	/// time taken
	/// </summary>
	public interface ISocketEventReporter {
		/// <summary>
		/// Each report method reads the socket from a plain stream object and records the source
		/// class name.
		/// </summary>
		void reportReadSocketEventFromStream(Object stream, String classNameSource);

		void reportWriteSocketEventFromStream(Object stream, String classNameSource);

		void reportConnectSocketEventFromStream(Object stream, String classNameSource);

		void reportAcceptedSocketEventFromStream(Object stream, String classNameSource);

		void reportClosedSocketEventFromStream(Object stream, String classNameSource);

		/// <summary>
		/// type is a string, so its values are not checked by the compiler.
		/// </summary>
		void reportSocketEvent(String type, SocketWrapper socket, String classNameSource);

		/// <summary>
		/// Returns the socket event holder for an exit call.
		/// </summary>
		SocketEventHolder getHolder(CurrentExitCall cec);

		/// <summary>
		/// Register before socket events for the exit are collected, and deregister when done.
		/// </summary>
		void registerNewExitForSocketEvents(CurrentExitCall cec);

		void deregisterExitForSocketEvents(CurrentExitCall cec);
	}
}
