/*
 * Begin half of an asynchronous Service Bus queue send, reported as a messaging exit call. A
 * per-thread resolver is built from the first call's arguments. Backend resolution, snapshot
 * details and continuation details all reuse it, and it is dropped after the base end processing.
 * The correlation header is written into the first argument, and the call's return value is the
 * object that links this begin to its matching end.
 */
using System;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// Begin side of a QueueClient send (BeginSend, SendAsync): the exit call to the queue, with the
    /// correlation header in the brokered message's properties; the returned async result or task
    /// is what EndSend ("Microsoft ServiceBus Exit Async End") takes.
    /// </summary>
    internal class MicrosoftServiceBusExitAsyncBeginInterceptor : AExitPointInterceptorAsyncBegin
    {
        public const string Name = "Microsoft ServiceBus Exit Async Begin";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MicrosoftServiceBusExitAsyncBeginInterceptor");
        /// <summary>
        /// ThreadStatic keeps each thread's resolver apart; it lives from the first GetResolver of
        /// a call until MethodEnd on that thread.
        /// </summary>
        [ThreadStatic]
        private static MicrosoftServiceBusResolver _resolver;

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MicrosoftServiceBusExitAsyncBeginInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Microsoft ServiceBus Exit Async Begin Interceptor";
        }

        protected internal MicrosoftServiceBusResolver GetResolver(object invokedObject, object[] paramValues)
        {
            // Later calls on the same thread reuse the first resolver and ignore their own
            // arguments until MethodEnd clears it.
            return _resolver ?? (_resolver = new MicrosoftServiceBusResolver(invokedObject, paramValues));
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The base end runs first, so anything it requests from GetResolver still sees this
            // call's resolver; clearing afterwards keeps it from carrying into the next send on
            // this thread.
            base.MethodEnd(state, env);
            _resolver = null;
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            // True only for an IAsyncResult that has already completed; a null or other return
            // value counts as not complete.
            return returnValue is IAsyncResult asyncResult && asyncResult.IsCompleted;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            return returnValue;
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            try
            {
                // The first argument is taken as the message that carries the header.
                MicrosoftServiceBusResolver.ReplaceHeader(paramValues[0], headerName, headerValue);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the application's send goes ahead without
                // the header.
                Log.Error("Problem setting Transaction Header:, Exception: " + ex);
            }
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // The resolver needs only the invoked client and its arguments, both present at begin.
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Details are set before the base runs its own snapshot step.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).GetDetails(invokedObject));
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            // Same text as the snapshot details, taken from the same resolver.
            return GetResolver(invokedObject, paramValues).GetDetails(invokedObject);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETMessaging;
        }
    }
}
