/*
 * Completes the metrics for an asynchronous exit call when its end method returns. Nothing happens
 * at method begin. At method end, the base class gets a correlation object from the subclass and
 * looks up the forked-job marker stored under it. It then closes that marker with any exception
 * from the call.
 */
using AlviRel.Agent.Interceptors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using System;

namespace AlviRel.Agent.Interceptors.Async
{
    internal abstract class AExitPointInterceptorAsyncEnd : IInterceptor
    {
        public abstract string getName();

        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.AExitPointInterceptorAsyncEnd");
        
        protected internal abstract object GetCorrelationObject(MethodExecutionEnv env);

        protected internal virtual Exception GetException(MethodExecutionEnv env) => env.Exception as Exception;

        /// <summary>
        /// Returns no state, so the state argument of MethodEnd carries nothing.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env) => null;

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable)
            {
                Log.Trace("Async tracking is disabled, skipping exit point interceptor.");
                return;
            }

            var correlationObject = GetCorrelationObject(env);
            if (correlationObject == null)
            {
                Log.Trace("Correlation object is null, skipping exit point interceptor.");
                return;
            }

            // The "as" cast gives null if the lookup returns something other than an
            // ExitCallAsync, so that case is skipped like a missing entry.
            var marker = TransactionMonitoringService
                .getTransactionMonitor()
                .lookupForkedJobInstance(correlationObject) as ExitCallAsync;
            if (marker == null)
            {
                Log.Debug("No correlation info found, not able to report metrics.");
                return;
            }

            marker.EndCallAndReportMetric(GetException(env), correlationObject);
        }
    }
}
