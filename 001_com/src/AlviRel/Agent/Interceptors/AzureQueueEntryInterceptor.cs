/*
 * Starts a transaction after an Azure queue receive call returns a message, not when the call
 * begins, and keeps it open until the next intercepted call on the same thread. MethodEnd saves
 * the returned message in an instance field, then calls onMethodBegin and stores the state in a
 * thread-static field. The next MethodBegin on that thread passes that state to onMethodEnd.
 * initPayLoad wraps the saved message and the invoked object in an AzureQueueMessageReflector, and
 * Cleanup drops the saved message.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class AzureQueueEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "Azure Queue Receive Entry";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureQueueEntryInterceptor");
        /// <summary>
        /// Holds one open transaction state per thread, between the MethodEnd that starts it and
        /// the next MethodBegin that ends it.
        /// </summary>
        [ThreadStatic]
        private static object _methodBeginState = null;
        /// <summary>
        /// Instance field that is not thread-static; it must be assigned before onMethodBegin runs
        /// because initPayLoad reads it.
        /// </summary>
        private object returnValue;

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Azure Queue Receive Entry Interceptor";
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (_methodBeginState != null)
            {
                Log.Trace("Ending transaction started by previous MethodEnd.");
                // Ends the earlier transaction using the current call's environment, because the
                // environment of the call that started it is no longer available.
                onMethodEnd(_methodBeginState, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
                _methodBeginState = null;
            }
            // Always returns null, and MethodEnd never reads its state argument.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null return value means no message arrived, so no transaction is started.
            if (env.Returnvalue == null)
                return;

            returnValue = env.Returnvalue;

            // When a transaction is already open on this thread, no new one starts, although
            // returnValue has still been overwritten.
            if (_methodBeginState == null)
            {
                Log.Trace("Starting transaction on MethodEnd.");
                _methodBeginState = onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
            }
        }
        
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // The mapping is added only once per class name.
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                return;
            }

            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            if (returnValue != null)
            {
                // The invoked object is passed as the second reflector argument, alongside the
                // received message.
                return new JMSMessage(new AzureQueueMessageReflector(returnValue, invokedObject));
            }
            return null;
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override void Cleanup()
        {
            returnValue = null;
            base.Cleanup();
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode.ROOT_NODE;
        }
    }
}
