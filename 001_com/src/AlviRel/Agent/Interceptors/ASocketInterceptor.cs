/*
 * Base for socket interceptors that routes IInterceptor begin and end calls into the fast-tracked
 * hooks it inherits. It also looks up the socket event reporter and the enabled state through the
 * transaction monitor's socket event manager. The tracked end hook is left empty here.
 */
using System;
using System.Diagnostics.Tracing;
using AlviRel;
using AlviRel.Agent.Instrumentors;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;

namespace AlviRel.Agent.Interceptors
{
    internal abstract class ASocketInterceptor : AFastTrackedMethodInterceptor, IInterceptor
    {
        /// <summary>
        /// Static, so every subclass shares one reporter reference; volatile makes a reporter
        /// written by one thread visible to the others.
        /// </summary>
        private static volatile ISocketEventReporter _socketEventReporter;

        protected ISocketEventReporter resolveSocketEventReporter()
        {
            // The reporter is fetched again from the manager on every call, and the shared field
            // is overwritten each time.
            _socketEventReporter = TransactionMonitoringService.getTransactionMonitor().getSocketEventManager().getReporter();
            return _socketEventReporter;
        }

        protected bool isNetvizEnabled()
        {
            SocketEventManager socketEventManager = TransactionMonitoringService.getTransactionMonitor().getSocketEventManager();
            // A missing socket event manager counts as disabled.
            if (socketEventManager == null)
            {
                return false;
            }

            return socketEventManager.isEnabled();
        }      

        public override void onMethodEndTracked(Object state, object invokedObject, System.String className, System.String methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationId)
        {
            //do nothing.
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Whatever the tracked begin hook returns becomes the state passed back into
            // MethodEnd.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The exception is cast because the env field is not already typed as Exception.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }
    }
}
