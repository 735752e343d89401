/*
 * Suspends dev mode when call volume gets too high. It observes the metric reporter and, on each
 * notification, compares the last aggregated calls-per-minute value with the configured suspend
 * threshold. When the threshold is reached, it sends a warning event to the controller and then
 * switches the dev mode setting off. The constructor registers the observer, and unregister
 * removes it.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.clock;
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	internal class DevModeMonitor : Observer
	{
		private MetricReporter metricReporter;
		private readonly DevModeConfig devModeConfig;
		
		private readonly ILogger logger = new LazyLogger("com.alvirel.tm.DevModeMonitor");

		internal DevModeMonitor(IMetricHandler metricHandler, DevModeConfig devModeConfig)
		{
			this.devModeConfig = devModeConfig;
			metricReporter = metricHandler.getMetricService().getMetricReporter();
			metricReporter.addObserver(this);
		}

		public virtual void update(Observable o, object arg)
		{
			long cpm = TransactionMonitoringService.getTransactionMonitor().getComponentMetricReporter().getComponentPerformanceDataHolder().getCallsPerMinReporter(null).getLastAggregatedValue();
			// The comparison uses >=, so with a threshold of 500 a value of exactly 500 suspends.
			// The current setting is not checked, so every notification at or above the threshold
			// sends another event.
			if (cpm >= devModeConfig.getDevModeSuspendCPMValue())
			{
				sendEventToController(devModeConfig.getDevModeSuspendCPMValue(), cpm);
				devModeConfig.updateDevModeSetting(false);
			}
		}

		private void sendEventToController(int devModeSuspendValue, long currentCPM)
		{
			// The CPM values are converted to Int64 and Int32 because the {0:D} and {1:D} formats
			// need integral arguments.
			string message = string.Format("Dev Mode suspended because current CPM {0:D} exceeds suspend threshold {1:D}", System.Convert.ToInt64(currentCPM), System.Convert.ToInt32(devModeSuspendValue));
			AgentEventData data = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN, EventType.AGENT_EVENT, null, message);
			if (logger.IsDebugEnabled)
			{
				logger.Debug(message);
			}
			// The subtype marks this event as a dev mode shutdown started by the agent rather than
			// by a user.
			data.setSubType("DEV_MODE_DISABLED_BY_AGENT");
			AgentEventChannel.sendAgentEvent(data);
		}

		internal virtual void unregister()
		{
			// The null check lets unregister run even when no reporter was stored.
			if (metricReporter != null)
			{
				metricReporter.deleteObserver(this);
			}
		}
	}

}
