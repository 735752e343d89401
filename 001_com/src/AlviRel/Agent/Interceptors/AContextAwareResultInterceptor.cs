/*
 * Abstract base for interceptors that connect the MethodExecutionEnv entry points to the tracked
 * begin and end hooks. MethodBegin unpacks the environment and calls onMethodBeginTracked.
 * MethodEnd passes the same values to onMethodEnd. The default begin hook returns a null state,
 * and the default tracked end hook does nothing. All subclasses share one static, size-capped map
 * from arbitrary keys to weak references of CurrentExitCall objects, and isNetvizEnabled reports
 * whether the transaction monitor's socket event manager exists and is enabled.
 */
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.util.bounded.collections;
using AlviRel.Utils.Wrappers;
using System;

namespace AlviRel.Agent.Interceptors
{
    abstract class AContextAwareResultInterceptor : AFastTrackedMethodInterceptor, IInterceptor
    {

        /// <summary>
        /// Static, so every subclass and every thread uses this same map. Values are weak
        /// references, so a cached entry does not by itself keep a CurrentExitCall alive.
        /// </summary>
        protected static BoundedConcurrentReferenceHashMap<Object, Utils.Wrappers.WeakReference<CurrentExitCall>> cachedCecs;

        /// <summary>
        /// Runs once, before the first use of the type, so cachedCecs is never null when a subclass
        /// reads it.
        /// </summary>
        static AContextAwareResultInterceptor()
        {
            var builder = new BoundedConcurrentReferenceHashMapBuilder<Object, Utils.Wrappers.WeakReference<CurrentExitCall>>();
            // Caps the map at 5000 entries.
            builder.withUpperLimit(5000);
            cachedCecs = builder.build();
        }

        /// <summary>
        /// checks if netviz is enabled
        /// </summary>
        /// <returns>true if enabled, otherwise false</returns>
        protected Boolean isNetvizEnabled()
        {
            SocketEventManager sem = TransactionMonitoringService.getTransactionMonitor().getSocketEventManager();
            // A monitor without a socket event manager counts as disabled, so callers never have
            // to check for null.
            if (sem == null)
            {
                return false;
            }

            return sem.isEnabled();
        }

        public override String getDescription()
        {
            return getName() + " Interceptor";
        }

        /// <summary>
        /// A subclass that does not override this hook gets a null state, and that null state is
        /// what reaches the end hook.
        /// </summary>
        public override object onMethodBeginTracked(Object invokedObject, String className, String methodName, Object[] paramValues, int transformationId)
        {
            return null;
        }

        public override void onMethodEndTracked(object state, Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, int transformationId)
        {
            // nothing
        }


        public object MethodBegin(MethodExecutionEnv env)
        {
            // The current transformation context id is passed as the transformationId.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The exception is cast with "as", so a thrown value that is not an Exception arrives
            // as null.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }
    }
}
