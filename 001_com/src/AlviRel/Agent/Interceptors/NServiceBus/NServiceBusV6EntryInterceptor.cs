/*
 * Starts a JMS-style business transaction when an NServiceBus version 6 message is received, and
 * closes it once the handling task ends. MethodBegin passes the intercepted call to the base
 * entry-point logic. The isCorrelationHeaderFound and initPayLoad overrides both wrap the first
 * parameter as an IMessageContext and share it through the _messageContext field. The payload is a
 * JMSMessage over NServiceBusV6MessageContextReflector, which addDisplayNameForSnapshot later
 * reads intent and destination from. MethodEnd only registers with the task-end helper,
 * EndTransaction runs the base end logic, and Cleanup clears both cached fields.
 */
using System;
using System.Threading;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Agent.Interceptors.NServiceBus.JmsMessageReflectors;
using AlviRel.Agent.Interceptors.NServiceBus.Reflectors;
using AlviRel.Agent.Interceptors.NServiceBus.Utils;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;


namespace AlviRel.Agent.Interceptors.NServiceBus
{
    internal sealed class NServiceBusV6EntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor, ITaskEndInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NServiceBusV6EntryInterceptor");
        private static readonly ReflectorActivator<object, IMessageContext> MessageContextActivator = new ReflectorActivator<object, IMessageContext>(ReflectorType.Default);

        /// <summary>
        /// Per-instance cache of the wrapped context. Whichever of isCorrelationHeaderFound or
        /// initPayLoad runs first fills it, and Cleanup resets it.
        /// </summary>
        private IMessageContext _messageContext;
        private JMSMessage _jmsMessage;

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.NServiceBusV6Entry);
        }

        public override string getName()
        {
            return "NServiceBus v6 Entry";
        }

        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        protected internal override com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode getRootNodeDefinition()
        {
            return com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode.ROOT_NODE;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return base.onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Completion is handed to the task-end helper instead of ending here. The base end
            // logic runs in EndTransaction, the ITaskEndInterceptor method, with the exception and
            // return value taken from the environment.
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            base.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // EnsureInitialized runs the factory only while the field is null, so a context
            // already wrapped by isCorrelationHeaderFound is reused. The payload is cached the
            // same way, so repeated calls before Cleanup return the same JMSMessage.
            var messageContext = LazyInitializer.EnsureInitialized(ref _messageContext, () => MessageContextActivator.New(paramValues[0]).Wrapper);
            return LazyInitializer.EnsureInitialized(ref _jmsMessage, () => new JMSMessage(new NServiceBusV6MessageContextReflector(messageContext)));
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // A null header dictionary and a missing header both yield false, through the
            // null-conditional access and the ?? fallback.
            return LazyInitializer.EnsureInitialized(ref _messageContext, () => MessageContextActivator.New(paramValues[0]).Wrapper).Headers?.ContainsKey("ralbevelheader") ?? false;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            var snapshot = transactionMonitor.getCurrentTransaction().getSnapshot();

            // When no snapshot is being taken there is nothing to annotate.
            if (snapshot == null)
            {
                return;
            }

            // The cast matches the payload initPayLoad returns, a JMSMessage built over this
            // reflector type.
            var nServiceBusMessageContextReflector = (NServiceBusV6MessageContextReflector)((JMSMessage)payload).getJMSMessageReflector();
            var headers = nServiceBusMessageContextReflector.MessageContext.Headers;
            if (headers.TryGetValue("NServiceBus.MessageIntent", out string intent))
            {
                snapshot.addToProperty(SnapshotProperty.NServiceBusIntent.ToEnumString(), intent);
            }
            else
            {
                Log.Debug(@"Cannot get Intent header from the Incoming Message: ""NServiceBus.MessageIntent""");
                // The header dump is written only at trace level.
                NServiceBusUtils.TraceHeaders(headers, Log);
            }

            var messageDestination = nServiceBusMessageContextReflector.MessageContext.ReceiveAddress();
            snapshot.addToProperty(SnapshotProperty.NServiceBusDestination.ToEnumString(), messageDestination);
        }

        public override void Cleanup()
        {
            // Clearing both caches makes the next intercepted message wrap its own parameter
            // instead of reusing this one's.
            _messageContext = null;
            _jmsMessage = null;
            base.Cleanup();
        }
    }
}
