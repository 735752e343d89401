/*
 * Builds the performance tool's socket event handler and stores a notifier wrapping it in the
 * inherited netVizSocketEventNotifier field.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.socketevents;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.service.perftool.manager {
	public class PerfToolSocketEventManager : NetVizSocketEventManager {
    	public PerfToolSocketEventManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties) : base(netVizService, serviceProperties) {
		}
		
		protected internal override void initNetvizSocketEventNotifier() {
			// The application ID arrives from the config channel as a string and is parsed with
			// safeParseLong. The handler also receives the transaction monitor and the static flow
			// group count from PerfToolSocketCollectorService.
			long applicationId = StringOperations.safeParseLong(netVizService.getConfigChannel().getApplicationID());
			INetVizSocketEventHandler handler = new PerfToolSocketEventHandler(netVizService, TransactionMonitoringService.getTransactionMonitor(), applicationId, PerfToolSocketCollectorService.perfToolFlowGroupCount);
    		netVizSocketEventNotifier = new NetVizSocketEventNotifier(handler);
    	}
	}
}
