/*
 * Base for the exit-point interceptors that time asynchronous Service Bus sender calls and report
 * them as a custom "Azure Service Bus" exit. All instances share one static
 * MessageSenderBackendResolver, which identifies the backend when the method begins. The task the
 * call returns is the correlation object and the completion check. The resolver's destination
 * string (sender URI joined with the entity path) is used both as the snapshot detail and as the
 * continuation detail. The subclasses below override ReplaceHeader to write the correlation header
 * onto the outgoing messages.
 */
using System;

using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore
{
    internal abstract class
        AMessageSenderInterceptor : AExitPointInterceptorAsyncBegin
    {
        /// <summary>
        /// One resolver instance is shared by every subclass; it is returned from
        /// getBackendResolver and also builds the destination strings used below.
        /// </summary>
        private static readonly MessageSenderBackendResolver BackendResolver = new MessageSenderBackendResolver();

        public override int getInterceptorId()
        {
            // Neither subclass below overrides this, so the ScheduleMessageAsync interceptor
            // reports the same SendAsync registry id.
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com
                .alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id
                .MicrosoftAzureServiceBusCoreMessageSenderSendAsyncInterceptor);
        }

        public override string getName()
        {
            return "Microsoft Azure Service Bus Core MessageSender Exit SendAsync";
        }

        public override string getDescription()
        {
            // Built from getName, so a subclass that overrides only the name still gets a matching
            // description.
            return this.getName() + " Interceptor";
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return (TransactionExitPointType?) TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Azure Service Bus";
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall)
        {
            // Returning true makes backend identification run at method begin, before the returned
            // task has finished.
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall exitCall)
        {
            return BackendResolver;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues,
            object returnValue)
        {
            // The returned task is the correlation object that ties the later asynchronous
            // completion back to this exit call.
            return returnValue;
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues,
            object returnValue)
        {
            var task = returnValue;
            // A null return value counts as not complete; completion is read through the task
            // reflector, so no compile-time Task type is needed.
            return task != null && TaskReflector.getInstance().IsCompleted(task);
        }
        
        protected internal override void addBackendCallDetailsForSnapshot(
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue,
            com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall exitCallDetail)
        {
            // The destination is set before the base call runs; it is null when either the URI or
            // the entity path could not be read.
            exitCallDetail.setDetailString(BackendResolver.GetDestination(invokedObject));
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues,
                thrownException, returnValue, exitCallDetail);
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues,
			Exception thrownException, object returnValue,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall)
        {
            // Continuation details use the same destination string as the snapshot detail, so the
            // two always agree.
            return BackendResolver.GetDestination(invokedObject);
        }
    }
}
