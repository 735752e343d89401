/*
 * Declares a registry of exits and socket events keyed by host and port. It registers exits and
 * events, checks registration, and builds a NetVizContext from a host, port and events.
 */
using System;

using System.Collections.Generic;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz {

	public interface INetVizExitRegistry {
		void registerExit(ISocketInfoExitCall exitCall);

		NetVizContext createNetVizContextWithSocketEvents(String host, Int32 port,
				ICollection<SocketEvent> events);

		bool isExitRegistered(String host, Int32 port);

		void registerSocketEvent(String host, Int32 port, SocketEvent socketEvent);

		/// <summary>
		/// Lets a caller ask whether a socket event needs registering before calling
		/// registerSocketEvent.
		/// </summary>
		bool isSocketEventRegistrationRequired(string host, int port, SocketEvent socketEvent);
		void reset();
	}
}
