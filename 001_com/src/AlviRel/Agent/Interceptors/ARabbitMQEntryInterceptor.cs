/*
 * Base for entry-point interceptors on received RabbitMQ messages, reported with the DOTNET_JMS
 * entry point type. Subclasses supply MethodBegin, MethodEnd and a message reflector. The payload
 * and the correlation-header check both wrap that reflector in a JMSMessage. The first time a
 * class is seen in a snapshot, it gets a "Message Listener" display name. Cleanup drops the cached
 * message before the base cleanup runs.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    abstract class ARabbitMQEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor
    {
        /// <summary>
        /// Read by InitMessage and cleared by Cleanup.
        /// </summary>
        private JMSMessage _message;

        /// <summary>
        /// Subclasses decide when a transaction starts and ends.
        /// </summary>
        public abstract object MethodBegin(MethodExecutionEnv env);
        public abstract void MethodEnd(object state, MethodExecutionEnv env);

        public override String getEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        public override String getDescription()
        {
            return getName() + " Interceptor";
        }

        protected abstract JMSMessageReflector CreateMessageReflector(object invokedObject, string className, string methodName,
                                                       object[] paramValues);

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, String className, IMatchPointPayload payload)
        {

            // let's see if there's any mapping for this specific class
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                // An existing mapping for the class is left alone, so only the first registration
                // sets the name.
                return;
            }

            // Registers the class as a JMS message listener, with "Message Listener - " put before
            // the class name.
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);

        }

        private JMSMessage InitMessage(object invokedObject, String className, String methodName, Object[] paramValues)
        {
            // When _message is null, a new JMSMessage is built from a fresh reflector and is not
            // stored, so each caller gets its own instance.
            return _message ?? new JMSMessage(CreateMessageReflector(invokedObject, className, methodName, paramValues));
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, Object invokedObject, string className,
                                            string methodName, Object[] paramValues, int transformationId)
        {
            return InitMessage(invokedObject, className, methodName, paramValues);
        }

        protected internal override Boolean isCorrelationHeaderFound(Object invokedObject, String className,
                                                                     String methodName, Object[] paramValues)
        {
            // The correlation header counts as found when the message has this property.
            return InitMessage(invokedObject, className, methodName, paramValues).propertyExists("ralbevelheader");
        }

        public override int getInterceptorId()
        {
            // Returns -1 instead of a registry id.
            return -1;
        }

        public override void Cleanup()
        {
            _message = null;
            // The message is cleared first, then the base cleanup runs.
            base.Cleanup();
        }
    }
}
