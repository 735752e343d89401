/*
 * Implements the boot service provider in three ways: it passes status reports to
 * InterceptorStatusMediator, fetches the transaction monitor from TransactionMonitoringService,
 * and turns event arguments into an AgentEventData sent on AgentEventChannel. The three shorter
 * writeAgentEventData overloads fill in defaults and all end in the seven-argument version, with
 * errorID 0 and the sub type null when not given.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.agent.appagent.kernel
{
    using ILogger = AlviRel.Log.ILogger;

    public class BootServiceProvider : IBootServiceProvider
    {
        public void safeReportStatusToInterceptorStatusMediator(string className, string methodName, int transformationId, System.Type clazz)
        {
            InterceptorStatusMediator.safeReportStatus(className, methodName, transformationId, clazz);
        }

        public void safeReportStatusToInterceptorStatusMediator(MethodExecutionEnvironment env)
        {
            InterceptorStatusMediator.safeReportStatus(env);
        }

        public ITransactionMonitorBase getTransactionMonitor()
        {
            // Reads the monitor from TransactionMonitoringService on each call, so the result
            // follows that service, not anything passed to setTransactionMonitor.
            return TransactionMonitoringService.getTransactionMonitor();
        }

        public void setTransactionMonitor(ITransactionMonitorBase transactionMonitor)
        {
        }

        public void writeAgentEventData(long timestamp, NotificationSeverityBoot? notificationSeverity, EventTypeBoot? eventType, ADMap<string, string> eventDetails, string summary, long errorID, string eventSubType)
        {
            // Severity and event type arrive as nullable boot-side values.
            // NotificationSeverityConverter and EventTypeConverter turn them into the event data
            // types before construction.
            AgentEventData agentEventData = new AgentEventData(timestamp, com.alvirel.ee.util.dtoconvert.NotificationSeverityConverter.convert(notificationSeverity), com.alvirel.ee.util.dtoconvert.EventTypeConverter.convert(eventType), eventDetails, summary, errorID);
            // The sub type is set only when given; a null leaves it untouched by this method.
            if (eventSubType != null)
            {
                agentEventData.setSubType(eventSubType);
            }
            var scheduler = AgentSchedulerManager.getAgentGlobalScheduler();
            AgentEventChannel.sendAgentEvent(agentEventData);
        }

        public void writeAgentEventData(long timestamp, NotificationSeverityBoot? notificationSeverity, EventTypeBoot? eventType, ADMap<string, string> eventDetails, string summary, long errorID)
        {
            // Passes a null sub type, which skips the setSubType step in the full overload.
            writeAgentEventData(timestamp, notificationSeverity, eventType, eventDetails, summary, errorID, null);
        }

        public void writeAgentEventData(long timestamp, NotificationSeverityBoot? notificationSeverity, EventTypeBoot? eventType, ADMap<string, string> eventDetails, string summary, string eventSubType)
        {
            // The error id is 0 here, as in the five-argument form below.
            writeAgentEventData(timestamp, notificationSeverity, eventType, eventDetails, summary, 0, eventSubType);
        }

        public void writeAgentEventData(long timestamp, NotificationSeverityBoot? notificationSeverity, EventTypeBoot? eventType, ADMap<string, string> eventDetails, string summary)
        {
            writeAgentEventData(timestamp, notificationSeverity, eventType, eventDetails, summary, 0, null);
        }
    }
}
