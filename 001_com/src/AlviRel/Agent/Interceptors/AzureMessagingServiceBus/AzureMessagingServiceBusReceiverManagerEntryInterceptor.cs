/*
 * Opens a messaging entry-point transaction when an intercepted receiver-manager method handles a
 * message, describing it by the manager's service endpoint and entity path plus the message's
 * application properties. Control runs from MethodBegin to onMethodBegin, then MethodEnd hands the
 * call to TaskEndInterceptorHelper, and EndTransaction later ends it via onMethodEnd with the
 * IAsyncResult it receives. Two instance fields cache the wrapped first argument and the
 * JMSMessage built from it; the correlation check and payload creation share them and Cleanup
 * resets them.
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
    internal sealed class AzureMessagingServiceBusReceiverManagerEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor, ITaskEndInterceptor
    {
        /// <summary>
        /// Wraps the invoked object as IReceiverManager; its property is spelled ServiceEndpoint,
        /// unlike the receiver wrapper's ServiceEndPoint.
        /// </summary>
        private static readonly ReflectorActivator<object, IReceiverManager> ReceiverManagerActivator = new ReflectorActivator<object, IReceiverManager>(ReflectorType.Default);
        private static readonly ReflectorActivator<object, IServiceBusReceivedMessage> MessageActivator = new ReflectorActivator<object, IServiceBusReceivedMessage>(ReflectorType.Default);
        /// <summary>
        /// Whichever of isCorrelationHeaderFound and initPayLoad runs first creates this; the other
        /// reuses it.
        /// </summary>
        private IServiceBusReceivedMessage _message;
        private JMSMessage _jmsMessage;

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusReceiverManagerEntryInterceptor);
        }

        public override string getName()
        {
            return "Azure Messaging Service Bus ReceiverManager Entry";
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
        /// Ending is deferred: the begin state and env go to the task-end helper, and
        /// EndTransaction finishes the transaction.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // The as-cast turns a non-Exception value into null before onMethodEnd sees it.
            onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.Exception as Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, String className, String methodName, object[] paramValues, int transformationId)
        {
            // Ensures _message exists first because the JMSMessage factory below reads it;
            // paramValues[0] is taken as the received message.
            LazyInitializer.EnsureInitialized(ref _message, () => MessageActivator.New(paramValues[0]).Wrapper);

            return LazyInitializer.EnsureInitialized(ref _jmsMessage, () =>
            {
                var receiverWrapper = ReceiverManagerActivator.New(invokedObject).Wrapper;
                // The fully qualified name picks the reflector in the JmsMessageReflectors
                // namespace, which turns endpoint and path into the destination.
                return new JMSMessage(new AlviRel.Agent.Interceptors.AzureMessagingServiceBus.JmsMessageReflectors.ServiceBusReceivedMessageReflector(receiverWrapper.ServiceEndpoint, receiverWrapper.EntityPath, _message));
            });
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            LazyInitializer.EnsureInitialized(ref _message, () => MessageActivator.New(paramValues[0]).Wrapper);

            // True only when the application properties contain the fixed correlation header key.
            return _message.ApplicationProperties.Wrapper.ContainsKey("ralbevelheader");
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
        }

        public override void Cleanup()
        {
            // Without these resets the null-checking initializers would hand the next intercepted
            // call the previous message and payload.
            _message = null;
            _jmsMessage = null;

            base.Cleanup();
        }
    }
}
