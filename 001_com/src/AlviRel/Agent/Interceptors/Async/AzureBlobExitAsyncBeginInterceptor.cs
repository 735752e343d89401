/*
 * Records Azure Blob storage calls as asynchronous exit calls, starting from the begin method of a
 * begin/end pair. A thread-static AzureBlobResolver, created lazily from the invoked object,
 * supplies the backend, snapshot details, continuation details and exit point name. MethodEnd
 * discards the resolver so the next call on the thread builds a fresh one. When the begin method
 * has no instance, its first argument is used as the invoked object and the resolver is flagged as
 * an executor class. The returned IAsyncResult is the correlation object, and its IsCompleted
 * tells whether the call already finished.
 */
using System;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AzureBlobExitAsyncBeginInterceptor : AExitPointInterceptorAsyncBegin
    {
        public const string Name = "Azure Blob Exit Async Begin";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureBlobExitAsyncBeginInterceptor");
        /// <summary>
        /// One resolver per thread, shared by every hook during a single begin call; it lives from
        /// the first GetResolver call until MethodEnd sets it to null.
        /// </summary>
        [ThreadStatic]
        private static AzureBlobResolver _resolver;

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureBlobExitAsyncBeginInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Azure Blob Exit Async Begin Interceptor";
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            var asyncResult = returnValue as System.IAsyncResult;
            return asyncResult != null && asyncResult.IsCompleted;
        }

        protected internal AzureBlobResolver GetResolver(object invokedObject)
        {
            // The invoked object passed on the first call decides the resolver. Later calls on the
            // same thread reuse that resolver and ignore their argument until MethodEnd clears it.
            return _resolver ?? (_resolver = new AzureBlobResolver(invokedObject));
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            // With a null This, the first argument becomes This. The resolver is built from it and
            // marked as an executor class before base processing runs.
            if (env.This == null)
            {
                env.SetThis(env.ParameterValues[0]);
                GetResolver(env.This).IsExecutorClass = true;
            }

            return base.MethodBegin(env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (env.This == null)
            {
                // The same substitution as in MethodBegin, so the base end logic sees the same
                // invoked object.
                env.SetThis(env.ParameterValues[0]);
            }

            base.MethodEnd(state, env);
            // Cleared only after base end, so the hooks called inside base.MethodEnd still find
            // the resolver.
            _resolver = null;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The IAsyncResult returned by the begin call links it to the later end call.
            return returnValue;
        }

        /// <summary>
        /// No header is written into the outgoing request.
        /// </summary>
        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // noop
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// The backend is resolved when the method begins, while transaction correlation is not
        /// done at begin.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The resolver's detail string is set before the base adds its own call details.
            exitCallDetail.setDetailString(GetResolver(invokedObject).GetDetails(invokedObject));
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            return GetResolver(invokedObject).GetDetails(invokedObject);
        }

        protected internal override string getExitPointName()
        {
            // Until a resolver exists on this thread, the fixed name AzureBlob is reported.
            return _resolver == null ? "AzureBlob" : _resolver.getExitPointName();
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }
    }
}
