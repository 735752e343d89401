/*
 * Turns one finished backend (exit) call, or one custom metric value on a custom exit point, into
 * counter updates for the business transaction and for the reporting component. The public
 * endBackendInvocation passes single-call counts of one to a private overload. That overload sends
 * calls-per-minute, average response time and errors-per-minute to the transaction reporter only
 * when the caller is the response-time-and-error reporter, but always records the exit-call
 * occurrence with the component reporter. Every counter is keyed by the ID from
 * TransactionMonitoringService.getComponentID(), read fresh on each call; the only state held is
 * the two reporters given to the constructor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	public class BackendCallHandler
	{
        /// <summary>
        /// Receives component-level exit-call data on every invocation, and the component side of
        /// custom exit-point metrics for the string-named overload.
        /// </summary>
        private readonly ComponentMetricReporter componentMetricReporter;
        /// <summary>
        /// Receives transaction-level counters, but only for reporter invocations and custom
        /// metrics.
        /// </summary>
        private readonly TransactionMetricReporter transactionMetricReporter;

        /// <summary>
        /// Both reporters are stored as given and used unchecked later, so each must be non-null
        /// before any report method is called.
        /// </summary>
        public BackendCallHandler(ComponentMetricReporter componentMetricReporter, TransactionMetricReporter transactionMetricReporter)
        {
            this.componentMetricReporter = componentMetricReporter;
            this.transactionMetricReporter = transactionMetricReporter;
        }
	     
        public virtual void endBackendInvocation(AgentBusinessTransaction bt, int totalTime, string backendComponentName, 
                TransactionExitPointType? exitPointType, IList<ComponentLink> callerChain, bool exception, bool isResponseTimeAndErrorReporter, AExitComponent exitComponent)
        {
            // One invocation is one call, so callCount and errorCallCount are both fixed at 1 and
            // passed through unchanged.
            endBackendInvocation(bt, totalTime, backendComponentName, exitPointType, callerChain, exception, isResponseTimeAndErrorReporter, 1, 1, exitComponent);
        }
        private void endBackendInvocation(AgentBusinessTransaction bt, int totalTime, string backendComponentName, 
                TransactionExitPointType? exitPointType, IList<ComponentLink> callerChain, bool exception, bool isResponseTimeAndErrorReporter, int callCount, int errorCallCount, AExitComponent exitComponent)
        {
            // Called whatever the flag is; the flag test inside incrementBackendCallCount decides
            // whether anything is recorded.
            incrementBackendCallCount(bt, exitPointType, callerChain, backendComponentName, isResponseTimeAndErrorReporter, callCount, exitComponent);
            if (isResponseTimeAndErrorReporter)
            {
                reportTimeTakenForBackend(bt, exitPointType, callerChain, backendComponentName, totalTime, exitComponent);
                // reportError records only when exception is true, so a successful call adds a
                // timing sample and a call count but no error.
                reportError(bt, exitPointType, callerChain, backendComponentName, exception, errorCallCount, exitComponent);

            }
            //We always have to report the component metrics
            componentMetricReporter.addToComponentExitCallOccurrence(callerChain, exitPointType, backendComponentName, totalTime, exception, isResponseTimeAndErrorReporter, callCount, errorCallCount);
        }

        public virtual void reportCustomExitCallCustomMetric(AgentBusinessTransaction bt, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string backendComponentName,
            string customMetricName , BTPerformanceCounterType? type, long value, long customExitPointId, AExitComponent exitComponent)
        {
            long backendComponentID = TransactionMonitoringService.getComponentID();
            // The numeric custom exit point ID becomes a string key, so 42 is stored as "42".
            string dloxId = Convert.ToString(customExitPointId);   
               
            BTExitCallCustomMetricCounter customExitCallMetricCounter = BTExitCallCustomMetricCounter.get(backendComponentID, type, callerChain, exitType, backendComponentName, customMetricName, false, dloxId, exitComponent);
            // The component counter gets null where the transaction counter gets callerChain, so
            // component totals for the same metric name are not split by caller chain.
            ComponentExitCallCustomMetricCounter componentCustomExitCallMetricCounter  = ComponentExitCallCustomMetricCounter.get(backendComponentID, null, type, exitType, backendComponentName,  customMetricName, false, dloxId, exitComponent);
        
            // The same value goes to both the transaction counter and the component counter.
            transactionMetricReporter.reportCustomExitPointCustomMetricCounter(bt, customExitCallMetricCounter , value);
            componentMetricReporter.reportCustomExitPointCustomMetricCounter(componentCustomExitCallMetricCounter , value);
        }

        /// <summary>
        /// This overload identifies the backend by an ExitCallInfo instead of a name and reports
        /// only to the transaction reporter, so no component-level custom metric is recorded.
        /// </summary>
        public virtual void reportCustomExitCallCustomMetric(AgentBusinessTransaction bt, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, ExitCallInfo exitCallInfo ,
            string customMetricName, BTPerformanceCounterType? type, long value, long customExitPointId, AExitComponent exitComponent)
        {
            long backendComponentID = TransactionMonitoringService.getComponentID();
            string dloxId = Convert.ToString(customExitPointId);           

            BTExitCallCustomMetricCounter customExitCallMetricCounter = BTExitCallCustomMetricCounter.get(backendComponentID, type, callerChain, exitType, exitCallInfo, customMetricName, false, dloxId, exitComponent);
            transactionMetricReporter.reportCustomExitPointCustomMetricCounter(bt, customExitCallMetricCounter, value);
        }

        private void incrementBackendCallCount(AgentBusinessTransaction bt, TransactionExitPointType? exitType, 
                IList<ComponentLink> callerChain, string backendComponentName, bool isResponseTimeAndErrorReporter, int callCount, AExitComponent exitComponent)
        {
            long backendComponentID = TransactionMonitoringService.getComponentID();
            // Calls per minute are counted only for the reporter invocation; other invocations
            // still reach the component reporter in the private endBackendInvocation.
            if(isResponseTimeAndErrorReporter)
            {
                // Increment the CallsPerMinute metric for the Transaction
                BTExitCallPerformanceCounter callsPerMinuteMetric = BTExitCallPerformanceCounter.get(backendComponentID, BTPerformanceCounterType.CALLS_PER_MIN, callerChain, exitType, backendComponentName, exitComponent);
                // Adds callCount, not a fixed 1, so the rate rises by however many calls the
                // private overload was given.
                transactionMetricReporter.addToOccurrenceRate(bt, callsPerMinuteMetric , callCount);
            }

           
        }

        private void reportTimeTakenForBackend(AgentBusinessTransaction bt, TransactionExitPointType? exitType,
                IList<ComponentLink> callerChain, string backendComponentName, int timeTaken, AExitComponent exitComponent)
        {
            // The counter comes from the same component ID, caller chain, exit type and backend
            // name as the call-count counter, differing only in its AVERAGE_RESPONSE_TIME type.
            BTExitCallPerformanceCounter bTExitCallPerfCounter = BTExitCallPerformanceCounter.get(TransactionMonitoringService.getComponentID(),
                    BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, callerChain, exitType, backendComponentName, exitComponent);
            
            // timeTaken is the totalTime of the invocation. For example, a 120 ms call adds one
            // sample of 120 to the average.
            transactionMetricReporter.reportTimeTaken(bt, bTExitCallPerfCounter, timeTaken);
        }
        private void reportError(AgentBusinessTransaction bt, TransactionExitPointType? exitType,
                IList<ComponentLink> callerChain, string backendComponentName, bool thrownException, int errorCallCount, AExitComponent exitComponent)
        {
             long backendComponentID = TransactionMonitoringService.getComponentID();
             // We report errors based on "thrownException"
             if (thrownException)
             {
                 // Errors are counted against the same caller chain and backend as the calls, so a
                 // failed call from endBackendInvocation adds errorCallCount 1 to
                 // errors-per-minute.
                 BTExitCallPerformanceCounter errorsPerMinuteMetric = BTExitCallPerformanceCounter.get(backendComponentID, BTPerformanceCounterType.ERRORS_PER_MIN, callerChain, exitType, backendComponentName, exitComponent);
                 transactionMetricReporter.addToOccurrenceRate(bt, errorsPerMinuteMetric, errorCallCount);
             }
        }
	}
}
