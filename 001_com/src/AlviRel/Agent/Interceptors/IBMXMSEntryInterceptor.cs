/*
 * Marks received IBM XMS messages as the start of a .NET JMS entry-point transaction. MethodBegin
 * and MethodEnd log a trace line and forward the raw arguments to the base class's onMethodBegin
 * and onMethodEnd, together with the environment's current transformation context id. The base
 * class calls back to build the match-point payload from a single message argument and to register
 * a snapshot display name for the listener class.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using ContextStoreValue = System.Object;
using ContextStoreKey = System.String;

namespace AlviRel.Agent.Interceptors
{
    internal class IBMXMSEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "IBM XMS Entry";
        static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.IBMXMSEntryInterceptor");

        public override string getName()
        {
            return Name;
        }


        public override string getDescription()
        {
            return "IBM XMS Entry Interceptor";
        }


        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        public ContextStoreValue MethodBegin(MethodExecutionEnv env) {
            Log.Trace("IBM XMS Entry transaction started");
            // Unlike the exit interceptors, this passes ParameterValues unconverted and uses the
            // environment's transformation context id instead of -1.
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues,
                env.CurrentTransformationContextId);
        }


        public void MethodEnd(ContextStoreValue state, MethodExecutionEnv env) {
            Log.Trace("IBM XMS Entry transaction ended");
            // A direct cast, not `as`, so a non-null value that is not an Exception throws
            // InvalidCastException; null passes through.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception,
                env.Returnvalue, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// The lookup makes registration happen once per class name. For a class named Foo, the
        /// mapping is "Message Listener - Foo" with call type JMS_MESSAGE_LISTENER.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // Check to see if class name is already in map, in which case we don't need to add it again
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
                return;

            TransactionMonitoringService.getTransactionMonitor().getSnapshotService()
                                .addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);
        }

        /// <summary>
        /// Only a call with exactly one argument yields a payload, wrapping that argument as the
        /// message. Any other count returns null.
        /// </summary>
        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName,
            object[] paramValues, int transformationId)
        {
            return (paramValues.Length == 1) ?
                new com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessage(
                        new com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessageReflector(paramValues[0])) : null;
        }

        /// <summary>
        /// Returns -1 rather than an id from FastInterceptorClassRegistry.
        /// </summary>
        public override int getInterceptorId()
        {
            return -1;
        }
    }
}
