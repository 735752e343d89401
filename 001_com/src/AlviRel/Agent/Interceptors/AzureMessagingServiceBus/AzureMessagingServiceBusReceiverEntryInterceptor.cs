/*
 * Starts a messaging entry-point transaction when a Service Bus receiver handles a message,
 * described by the receiver's endpoint, entity path and the message's application properties.
 * MethodBegin feeds onMethodBegin, while MethodEnd only registers the call with
 * TaskEndInterceptorHelper, so the transaction is closed later in EndTransaction through
 * onMethodEnd. The wrapped message and its JMSMessage are cached per instance: whichever of
 * isCorrelationHeaderFound and initPayLoad runs first builds _message, and Cleanup clears both.
 */
using System;
using System.Threading;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.JmsMessageReflectors;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus
{
    internal sealed class AzureMessagingServiceBusReceiverEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor, ITaskEndInterceptor
    {
        private static readonly ReflectorActivator<object, IServiceBusReceiver> ReceiverActivator = new ReflectorActivator<object, IServiceBusReceiver>(ReflectorType.Default);
        private static readonly ReflectorActivator<object, IServiceBusReceivedMessage> MessageActivator = new ReflectorActivator<object, IServiceBusReceivedMessage>(ReflectorType.Default);
        /// <summary>
        /// Filled lazily from the first intercepted argument and reused until Cleanup sets it back
        /// to null.
        /// </summary>
        private IServiceBusReceivedMessage _message;
        private JMSMessage _jmsMessage;

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusReceiverEntryInterceptor);
        }

        public override string getName()
        {
            return "Azure Messaging Service Bus Receiver Entry";
        }

        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode.ROOT_NODE;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
        }

        /// <summary>
        /// Leaves closing to EndTransaction, which receives the IAsyncResult; the state returned by
        /// MethodBegin is passed on for it.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // Exception is cast with as, so a non-Exception value in env.Exception reaches
            // onMethodEnd as null.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, String className, String methodName, object[] paramValues, int transformationId)
        {
            // Must run before the factory below, which reads _message; expects the first argument
            // to be the received message.
            LazyInitializer.EnsureInitialized(ref _message, () => MessageActivator.New(paramValues[0]).Wrapper);
            // LazyInitializer only calls the factory while the field is null, so repeat calls
            // return the cached JMSMessage until Cleanup.
            return LazyInitializer.EnsureInitialized(ref _jmsMessage, () =>
            {
                var receiverWrapper = ReceiverActivator.New(invokedObject).Wrapper;
                return new JMSMessage(new ServiceBusReceivedMessageReflector(receiverWrapper.ServiceEndPoint, receiverWrapper.EntityPath, _message));
            });
        }
        
        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            LazyInitializer.EnsureInitialized(ref _message, () => MessageActivator.New(paramValues[0]).Wrapper);

            // Checks for the fixed correlation header key in the message's application properties.
            return _message.ApplicationProperties.Wrapper.ContainsKey("ralbevelheader");
        }

        /// <summary>
        /// Empty override, so this interceptor adds no display name to snapshots.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
        }

        public override void Cleanup()
        {
            // Nulling both fields is what lets the next call wrap its own message, since
            // EnsureInitialized would otherwise keep returning the old ones.
            _message = null;
            _jmsMessage = null;

            base.Cleanup();
        }
    }
}
