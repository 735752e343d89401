using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors
{
    /// Abstract base class for interceptors that need the EUM and transaction behavior.
    public abstract class AEUMInterceptor : ATransactionEntryPointInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AEUMInterceptor");

        public AEUMInterceptor()
        {
        }

        /// <summary>
        /// Starts the transaction first and then, when startEum is set, EUM. Bit 32 is merged into
        /// the state only when this call actually began EUM.
        /// </summary>
        public Object onMethodBeginTransactionAndEum(Object request, Object response,
                                IHttpRequestReflector requestReflector, IHttpResponseReflector responseReflector,
                                bool startEum,
                                MethodExecutionEnv env)
        {
            Object state = onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);

            if (startEum && EUMUtil.EUMUtils.BeginEum(request, response, requestReflector, responseReflector))
            {
                Log.Trace("Interceptor owns EUM");
                state = com.alvirel.ee.agent.util.transactionmonitor.InterceptorStateUtils.mergeStatus(state, (byte)32);
            }
            return state;
        }

        public virtual void onMethodEndTransactionAndEum(Object state, MethodExecutionEnv env)
        {
            // Ends EUM only if bit 32 shows this interceptor started it, so EUM begun elsewhere is
            // left alone. EUM ends before the transaction end processing.
            if (com.alvirel.ee.agent.util.transactionmonitor.InterceptorStateUtils.isBitSetInState(state, 32))
            {
                Log.Trace("Ending owned EUM");
                EndEum();
            }
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// Indicate that EUM is ending.
        /// </summary>
        protected virtual void EndEum()
        {
            EUMUtil.EUMUtils.EndEum();
        }

    }
}
