/*
 * Builds and posts an error-severity agent event describing a neutralized instrumentation point,
 * identified by class, method and method descriptor. The three-argument overload defaults the
 * event type to AGENT_DIAGNOSTICS. The event carries a skew-adjusted timestamp and a read-only
 * property map, and goes to the transaction monitor's event service. The timestamp and posting
 * steps are virtual so subclasses can replace them.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	public class ErrorEventSender
	{
		public const string CLASS_NAME = "Class Name";
		public const string METHOD_NAME = "Method Name";
		public const string METHOD_DESC = "Method Descriptor";

		internal virtual void sendErrorEvent(string className, string methodName, string methodDescriptor)
		{
			sendErrorEvent(className, methodName, methodDescriptor, EventType.AGENT_DIAGNOSTICS);
		}

		internal virtual void sendErrorEvent(string className, string methodName, string methodDescriptor, EventType? eventType)
		{
			var toAdd = new AgentEventData(getTimestamp(), NotificationSeverity.ERROR, eventType, getEventDetails(className, methodName, methodDescriptor), "Instrumentation Point Neutralized");
			toAdd.setSubType("Instrumentation Point Neutralized");
			addApplicationEvent(toAdd);
		}

		protected internal virtual void addApplicationEvent(AgentEventData toAdd)
		{
			TransactionMonitoringService.getTransactionMonitor().getEventService().addApplicationEvent(toAdd);
		}

		private ADMap<string, string> getEventDetails(string className, string methodName, string methodDescriptor)
		{
			var propertyMap = new ADHashMap<string, string>();
			propertyMap.put(CLASS_NAME, className);
			propertyMap.put(METHOD_NAME, methodName);
			propertyMap.put(METHOD_DESC, methodDescriptor);
			// Returned through CollectionHelper.unmodifiableMap, keyed by the three public name
			// constants.
			return CollectionHelper.unmodifiableMap(propertyMap);
		}

		protected internal virtual long getTimestamp()
		{
			// Current clock time corrected by the config channel's time-skew snapshot.
			return TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getSkewHandler().getTimeSkewSnapshot().adjustForSkew(ClockUtils.getCurrentTime());
		}
	}
}
