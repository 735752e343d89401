/*
 * Builds a diagnostic session event for one business transaction and hands it to the event
 * service, with one method for the slow-transaction policy and one for the error policy. Both
 * methods fill the event the same way except for the policy name: they tag it with this node's ID
 * from TransactionMonitoringService and work out the session end from the configured duration.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.sla;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.events;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
    public class SnapshotServiceHelper
    {
        /// <summary>
        /// The event is a WARN for the single btID, lasting from startTime until the configured
        /// duration has passed.
        /// </summary>
        public static void sendSlowDiagSessionEvent(IEventHandler eventHandler, long btID, SnapshotCollectionConfig config, string msg, long startTime,
                string diagSessionId)
        {
            // The end time adds the duration converted from minutes to milliseconds, so a 5-minute
            // duration ends the session 300000 after startTime.
            DiagnosticSessionEventData sessionEvent = new DiagnosticSessionEventData(
                startTime,
                NotificationSeverity.WARN,
                EventType.DIAGNOSTIC_SESSION,
                msg,
                new long[] { btID },
                startTime + (config.getDurationInMins() * 60 * 1000),
                diagSessionId,
                EnumHelper.getNameForEnumConstant(SnapshotPolicy.SLOW_DIAGNOSTIC_SESSION),
                new EntityDefinition(EntityType.APPLICATION_COMPONENT_NODE, TransactionMonitoringService.getNodeID())
            );
            eventHandler.getEventService().addApplicationEventIgnoreLimits(sessionEvent);
        }

        /// <summary>
        /// Same as sendSlowDiagSessionEvent except that the policy name is
        /// ERROR_DIAGNOSTIC_SESSION.
        /// </summary>
        public static void sendErrorDiagSessionEvent(IEventHandler eventHandler, long btID, SnapshotCollectionConfig config, string msg, long startTime,
                string diagSessionId)
        {
            DiagnosticSessionEventData sessionEvent = new DiagnosticSessionEventData(
                startTime,
                NotificationSeverity.WARN,
                EventType.DIAGNOSTIC_SESSION,
                msg,
                new long[] { btID },
                startTime + (config.getDurationInMins() * 60 * 1000),
                diagSessionId,
                EnumHelper.getNameForEnumConstant(SnapshotPolicy.ERROR_DIAGNOSTIC_SESSION),
                new EntityDefinition(EntityType.APPLICATION_COMPONENT_NODE, TransactionMonitoringService.getNodeID())
            );
            eventHandler.getEventService().addApplicationEventIgnoreLimits(sessionEvent);
        }
    }
}
