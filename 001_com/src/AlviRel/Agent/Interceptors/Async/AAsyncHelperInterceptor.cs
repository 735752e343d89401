/*
 * Base class for helper interceptors that act only while async call tracking is enabled:
 * MethodBegin and MethodEnd each check AsyncCallContinuationTracker.AsyncTrackingEnable before
 * forwarding to the subclass hooks.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace AlviRel.Agent.Interceptors.Async
{
    internal abstract class AAsyncHelperInterceptor : IInterceptor
    {
        protected abstract Object OnMethodBegin(MethodExecutionEnv env);
        protected abstract void OnMethodEnd(Object state, MethodExecutionEnv env);
        public abstract String getName();

        public Object MethodBegin(MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable)
            {
                return null;
            }
            return OnMethodBegin(env);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The flag is checked again here, so if it turns on between begin and end, OnMethodEnd
            // receives the null state returned by a skipped begin.
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable)
            {
                return;
            }
            OnMethodEnd(state, env);
        }
    }
}
