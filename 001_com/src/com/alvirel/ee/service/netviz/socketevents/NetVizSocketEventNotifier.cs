/*
 * Fans socket notifications from the SocketEventManager out to handlers. Each notify method logs
 * the event at trace level, then calls the matching handle method on every handler in list order.
 * Only the constructor adds to the list, so one handler receives everything.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.service.netviz.logging;
using System.Collections.Generic;
namespace com.alvirel.ee.service.netviz.socketevents
{
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
    using com.alvirel.ee.service.netviz.logging;
    using System.Collections.Generic;
	/// <summary>
	/// Provides hooks for the socket event dispatch point. The main methods implemented by this class are:
	/// - notifyEntryCall() and notifyExitCall()
	/// &lt;para/>
	/// Each notification is passed on to the configured INetVizSocketEventHandler objects.
	/// </summary>
	public class NetVizSocketEventNotifier : INetVizSocketEventNotifier
	{
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizSocketEventNotifier");
		/// <summary>
		/// Exceptions from a handler are not caught here; NetVizSocketEventHandler catches and logs
		/// its own.
		/// </summary>
		private IList<INetVizSocketEventHandler> handlers = new List<INetVizSocketEventHandler>();
		public NetVizSocketEventNotifier(INetVizSocketEventHandler handler)
		{
			handlers.Add(handler);
		}
		public virtual void notifyEntryCall(NetVizContext netVizContext)
		{
			log.Trace($"NetViz-Socket-032 : Socket Entry Call - context = {netVizContext}");
			foreach (INetVizSocketEventHandler handler in handlers)
			{
				handler.handleEntryCall(netVizContext);
			}
		}
		public virtual void notifyExitCall(NetVizContext netVizContext)
		{
			log.Trace($"NetViz-Socket-034 : Socket Exit Call - context = {netVizContext}");
			foreach (INetVizSocketEventHandler handler in handlers)
			{
				handler.handleExitCall(netVizContext);
			}
		}
		public virtual void notifySocketConnected(SocketEvent socketEvent)
		{
			log.Trace($"NetViz-Socket-036 : Socket connect - event = {socketEvent}");
			foreach (INetVizSocketEventHandler handler in handlers)
			{
				handler.handleSocketConnected(socketEvent);
			}
		}
		public virtual void notifySocketAccepted(SocketEvent socketEvent)
		{
			log.Trace($"NetViz-Socket-037 : Socket accepted - event = {socketEvent}");
			foreach (INetVizSocketEventHandler handler in handlers)
			{
				handler.handleSocketAccepted(socketEvent);
			}
		}
		public virtual void notifySocketClosed(SocketEvent socketEvent)
		{
			// Closed events are still forwarded, even though NetVizSocketEventHandler does nothing
			// with them.
			log.Trace($"NetViz-Socket-038 : Socket closed - event = {socketEvent}");
			foreach (INetVizSocketEventHandler handler in handlers)
			{
				handler.handleSocketClosed(socketEvent);
			}
		}
		/// <summary>
		/// Returns a fixed name rather than describing the handlers.
		/// </summary>
		public override string ToString()
		{
			return "NetVizSocketEventNotifier";
		}
	}
}
