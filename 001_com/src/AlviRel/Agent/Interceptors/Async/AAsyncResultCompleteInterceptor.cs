using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// Ends an asynchronous exit call when its async result completes, before the completion
    /// callbacks run. A result that completes synchronously is ended by the begin method itself,
    /// so nothing is looked up then.
    /// </summary>
    internal abstract class AAsyncResultCompleteInterceptor : IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AAsyncResultCompleteInterceptor");

        public abstract string getName();

        protected abstract object GetCorrelationObject(MethodExecutionEnv env);

        protected abstract bool CompletedSynchronously(MethodExecutionEnv env);

        /// <summary>
        /// The exception the operation completed with: the first exception among the arguments.
        /// </summary>
        protected virtual Exception GetException(MethodExecutionEnv env)
        {
            if (env.ParameterValues == null)
            {
                return null;
            }

            foreach (var parameter in env.ParameterValues)
            {
                if (parameter is Exception exception)
                {
                    return exception;
                }
            }

            return null;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable || CompletedSynchronously(env))
            {
                return null;
            }

            var correlationObject = GetCorrelationObject(env);
            if (correlationObject == null)
            {
                return null;
            }

            var exitCall = TransactionMonitoringService.getTransactionMonitor().lookupForkedJobInstance(correlationObject) as ExitCallAsync;
            if (exitCall == null)
            {
                Log.Debug("No asynchronous exit call tracked for the completed result");
                return null;
            }

            exitCall.EndCallAndReportMetric(GetException(env), correlationObject);
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }
    }
}
