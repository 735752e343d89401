/*
 * Turns a sequence of get-message calls into transactions. The end of one get starts a
 * transaction, and the begin of the next get on the same thread ends it. Each transaction
 * therefore covers the work done after a message is fetched. Both hooks return null state and do
 * nothing inside an NServiceBus receive context. The transaction is reported with the ROOT_NODE
 * root node definition.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;

namespace AlviRel.Agent.Interceptors
{
    abstract class ARabbitMQGetMessageInterceptor : ARabbitMQEntryInterceptor
    {
        /// <summary>
        /// Thread-static, so the transaction started at one call's end is ended by the next call's
        /// begin on the same thread only.
        /// </summary>
        [System.ThreadStatic]
        private static object _methodBeginState;

        public override object MethodBegin(MethodExecutionEnv env)
        {
            if (NServiceBusSupport.InNServiceBusReceiveContext())
            {
                // Skipped inside an NServiceBus receive context, so such a receive neither ends a
                // pending transaction nor starts a new one.
                return null;
            }

            if (_methodBeginState != null)
            {
                // Ends the pending transaction using the values of the get call that is just
                // beginning. The begin hook still returns null.
                onMethodEnd(_methodBeginState, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as System.Exception, env.Returnvalue, env.CurrentTransformationContextId);
                _methodBeginState = null;
            }
            return null;
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (NServiceBusSupport.InNServiceBusReceiveContext())
            {
                return;
            }

            if (_methodBeginState == null)
            {
                // Starts a transaction only when none is pending on this thread, so two ends in a
                // row do not stack up.
                _methodBeginState = onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
            }
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode.ROOT_NODE;
        }
    }
}
