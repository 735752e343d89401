/*
 * Declares boot-side services behind one interface: reporting interceptor status, a get and set
 * pair for the transaction monitor, and writing agent event data.
 */
using AlviRel.Log;
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IBootServiceProvider
    {
        /// <summary>
        /// This overload takes class, method, transformation id and Type explicitly, while the next
        /// takes a MethodExecutionEnvironment.
        /// </summary>
        void safeReportStatusToInterceptorStatusMediator(string className, string methodName, int transformationId, Type clazz);

        void safeReportStatusToInterceptorStatusMediator(MethodExecutionEnvironment env);

        ITransactionMonitorBase getTransactionMonitor();

        void setTransactionMonitor(ITransactionMonitorBase transactionMonitor);

        /// <summary>
        /// Severity and event type are nullable, and the details are passed as a string map.
        /// </summary>
        void writeAgentEventData(long timestamp, NotificationSeverityBoot? notificationSeverity, EventTypeBoot? eventType, ADMap<string, string> eventDetails, string summary, long errorID, string eventSubType);
    }
}
