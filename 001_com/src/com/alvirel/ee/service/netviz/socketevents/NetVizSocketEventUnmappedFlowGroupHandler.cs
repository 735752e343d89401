/*
 * Socket event handler for the unmapped flow group case. It reacts to no entry or exit calls and
 * forwards connected, accepted and closed socket events unchanged to the base
 * NetVizSocketEventHandler. The collector service and transaction monitor are passed straight to
 * the base constructor.
 */
using AlviRel.Agent;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;

namespace com.alvirel.ee.service.netviz.socketevents
{
	public class NetVizSocketEventUnmappedFlowGroupHandler : NetVizSocketEventHandler
	{
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + typeof(NetVizSocketEventUnmappedFlowGroupHandler).Name);

		public NetVizSocketEventUnmappedFlowGroupHandler(INetVizCollectorService netVizCollectorService, ITransactionMonitor txMonitor) : base(netVizCollectorService, txMonitor)
		{
		}

		/// <summary>
		/// Entry and exit calls get empty bodies, so this handler takes no action on them.
		/// </summary>
		public override void handleEntryCall(NetVizContext netVizContext)
		{
		}

		public override void handleExitCall(NetVizContext netVizContext)
		{
		}

		/// <summary>
		/// The socket overrides only call the base, so they behave exactly as the inherited
		/// handling.
		/// </summary>
		public override void handleSocketConnected(SocketEvent socketEvent)
		{
			base.handleSocketConnected(socketEvent);
		}

		public override void handleSocketAccepted(SocketEvent socketEvent)
		{
			base.handleSocketAccepted(socketEvent);
		}

		public override void handleSocketClosed(SocketEvent socketEvent)
		{
			base.handleSocketClosed(socketEvent);
		}
	}
}
