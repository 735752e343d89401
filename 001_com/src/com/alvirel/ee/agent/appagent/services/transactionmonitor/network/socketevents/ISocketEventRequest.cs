/*
 * Declares a match-point payload, and so a pooled object, that carries a SocketEvent.
 */
using com.alvirel.ee.agent.util.pool;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
	public interface ISocketEventRequest : IMatchPointPayload, IPooledObject {
		SocketEvent getSocketEvent();
	}
}
