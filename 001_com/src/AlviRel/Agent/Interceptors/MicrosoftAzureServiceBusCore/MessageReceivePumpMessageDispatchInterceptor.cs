/*
 * Entry-point interceptor that turns each Service Bus receive-pump message dispatch into a
 * DOTNET_JMS business transaction. MethodBegin starts the transaction. MethodEnd does not close
 * it; it registers the dispatch with TaskEndInterceptorHelper, and EndTransaction later closes it
 * through onMethodEnd. The received message, taken from the first parameter, is wrapped once in a
 * JMSMessage and cached in an instance field. That cached wrapper serves both as the match payload
 * and as the source of the correlation-header check. Cleanup clears the cache.
 */
using System;

using AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.JmsMessageReflectors;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore
{
    internal class MessageReceivePumpMessageDispatchInterceptor: ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor, ITaskEndInterceptor
    {
        private static readonly LazyLogger
            Log = new LazyLogger("com.alvirel.tm.MessageReceivePumpMessageDispatchInterceptor");

        /// <summary>
        /// Cached wrapper that initPayLoad and isCorrelationHeaderFound share until Cleanup. It
        /// stays null if creation failed, so the next InitMessage call tries again.
        /// </summary>
        private JMSMessage _message;

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getName()
        {
            return "Microsoft Azure Service Bus Core MessageReceivePump Entry MessageDispatchTask";
        }

        public override string getDescription()
        {
            return this.getName() + " Interceptor";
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
            return this.onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues,
                env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Ending is deferred to the task-end helper, so the transaction spans the asynchronous
            // dispatch rather than only the synchronous part of the call.
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // The task argument is not read; the exception and the return value both come from
            // env.
            this.onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues,
                (Exception) env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
        }

        public void InitMessage(object messageObj, object invokedObj)
        {
            // Logs at debug and yields null when either the message or the invoked object is
            // missing, so no reflector is built over a null target.
            JMSMessage GetMessage()
            {
                if (messageObj == null)
                {
                    Log.Debug("Cannot init JMSMessage if message object is not initialized");
                    return null;
                }

                if (invokedObj == null)
                {
                    Log.Debug("Cannot init JMSMessage if invoked object is not initialized");
                    return null;
                }

                return new JMSMessage(new MicrosoftAzureServiceBusJmsMessageReflector(messageObj, invokedObj));
            }

            // Only builds when nothing is cached; a later call with a different message keeps the
            // first wrapper until Cleanup.
            if (_message == null)
            {
                _message = GetMessage();
            }
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject,
            string className, string methodName, object[] paramValues, int transformationId)
        {
            // Treats the first parameter as the message; the payload returned may be null if the
            // wrapper could not be built.
            InitMessage(paramValues[0], invokedObject);
            return _message;
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            InitMessage(paramValues[0], invokedObject);
            // A missing wrapper or a missing header property both give false.
            return _message?.getStringProperty("ralbevelheader") != null;
        }

        /// <summary>
        /// Intentionally empty, so this interceptor adds no display name to snapshots.
        /// </summary>
        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className,
            IMatchPointPayload payload)
        {
        }

        public override void Cleanup()
        {
            // Cleared before base cleanup so the next dispatch builds a fresh wrapper instead of
            // reusing this message.
            _message = null;
            base.Cleanup();
        }
    }
}
