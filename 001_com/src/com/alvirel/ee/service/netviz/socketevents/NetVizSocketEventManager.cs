/*
 * Wires NetViz into the transaction monitor's SocketEventManager by installing a notifier, a
 * reporter and the enabled flag. In QE mode the constructor installs live handlers. Otherwise it
 * installs no-op ones and leaves the manager disabled until start is called. The handler type
 * depends on the unmappedfgsonly property, which is read once, at construction.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
namespace com.alvirel.ee.service.netviz.socketevents
{
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor;
    using com.alvirel.ee.service.netviz.config.properties;
    using com.alvirel.ee.service.netviz.logging;
    using com.alvirel.ee.service.netviz.service;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.stringop;
	/// <summary>
	/// NetViz Socket Event Hooks
	/// </summary>
	public class NetVizSocketEventManager : INetVizServiceLifeCycleListener
	{
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizSocketEventManager");
		private const string PROP_UNMAPPEDFG_SERVICE_ENABLED_SYSTEM_PROPERTY_NAME = "alvirel.netviz.unmappedfgsonly.enabled";
		protected internal readonly INetVizCollectorService netVizService;
		protected internal SocketEventManager socketEventManager;
		protected internal INetVizSocketEventNotifier netVizSocketEventNotifier;
		private NetVizPropertyReader propertyReader;
		private bool unmappedFGServiceEnabled;
		public NetVizSocketEventManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties)
		{
			this.netVizService = netVizService;
			this.propertyReader = netVizService.getNetVizPropertyReader();
			string enabled = propertyReader.readProperty(NetVizSocketEventManager.PROP_UNMAPPEDFG_SERVICE_ENABLED_SYSTEM_PROPERTY_NAME, serviceProperties);
			// An explicit property value is parsed; when none is found, the result comes from
			// StringOperations.getBooleanStr applied to the property name.
			unmappedFGServiceEnabled = enabled != null ? StringOperations.parseBooleanStr(enabled) : StringOperations.getBooleanStr(NetVizSocketEventManager.PROP_UNMAPPEDFG_SERVICE_ENABLED_SYSTEM_PROPERTY_NAME);
			socketEventManager = netVizService.getTxMonitor().getSocketEventManager();
			if (propertyReader.isNetvizQeModeEnabled())
			{
				initForDotnetQEMode();
			}
			else
			{
				initWithNoOpHandlers();
			}
			log.Info("NetViz: initialized socket event manager");
		}
		private void initWithNoOpHandlers()
		{
			socketEventManager.setReporter(new NoOpSocketEventReporter());
			socketEventManager.setNetVizNotifier(new NoOpNetVizSocketEventNotifier());
			socketEventManager.setEnabled(false);
		}
		private void initForDotnetQEMode()
		{
			initNetvizSocketEventNotifier();
			// The notifier is installed before the reporter and the enabled flag, so the manager
			// is switched on only after both are in place.
			socketEventManager.setNetVizNotifier(netVizSocketEventNotifier);
			socketEventManager.setReporter(new SocketEventReporter());
			socketEventManager.setEnabled(true);
		}
		protected internal virtual void initNetvizSocketEventNotifier()
		{
			NetVizSocketEventHandler handler;
			// The unmapped flow group handler replaces the standard one when the property is on;
			// both receive the static transaction monitor.
			if (unmappedFGServiceEnabled)
			{
				handler = new NetVizSocketEventUnmappedFlowGroupHandler(netVizService, TransactionMonitoringService.getTransactionMonitor());
			}
			else
			{
				handler = new NetVizSocketEventHandler(netVizService, TransactionMonitoringService.getTransactionMonitor());
			}
			netVizSocketEventNotifier = new NetVizSocketEventNotifier(handler);
		}
		public virtual void stop()
		{
			// In QE mode, stop leaves the live handlers installed and the manager enabled.
			if (propertyReader.isNetvizQeModeEnabled())
			{
				return;
			}
			initWithNoOpHandlers();
			log.Info("NetViz: stopped socket event manager");
		}
		public virtual void start(ADMap<string, string> serviceProperties)
		{
			// start always builds a fresh handler and notifier, whatever the mode, so a restart in
			// QE mode swaps in new instances without disabling the manager.
			initNetvizSocketEventNotifier();
			socketEventManager.setNetVizNotifier(netVizSocketEventNotifier);
			socketEventManager.setReporter(new SocketEventReporter());
			socketEventManager.setEnabled(true);
			log.Info("NetViz: started socket event manager");
		}
		public virtual void restart(ADMap<string, string> serviceProperties)
		{
			stop();
			start(serviceProperties);
		}
	}
}
