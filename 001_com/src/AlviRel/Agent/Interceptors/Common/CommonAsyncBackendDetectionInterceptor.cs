/*
 * Base interceptor that turns an asynchronous backend call into an exit call, using an injected
 * detector to identify the backend and an injected collector to describe the call.
 * GetAsyncExitInfo collects once per thread and caches the result, and the continuation,
 * correlation and completion hooks all read from that cache. MethodEnd clears the cache
 * afterwards. Snapshot details are collected afresh, and header replacement goes through an
 * optional correlation setter.
 */
namespace AlviRel.Agent.Interceptors.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AlviRel.Agent.Interceptors.Async;
    using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
    using AlviRel.Common.Detection;
    using AlviRel.Common.Utilities;
    using AlviRel.Common.Utilities.Reflection;

    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;

    using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
    using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;

    using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;

    internal class CommonAsyncBackendDetectionInterceptor : AExitPointInterceptorAsyncBegin
    {
        private readonly IBackendDetector _backendDetector;
        private readonly IAsyncExitCollector _asyncExitCollector;
        private readonly IBackendCorrelationSetter _backendCorrelationSetter;
        /// <summary>
        /// Per-thread cache of the collected exit info. It is not keyed by arguments, so every hook
        /// on the same thread gets the first collected value until MethodEnd resets it.
        /// </summary>
        private readonly System.Threading.ThreadLocal<IAsyncExitInfo> _asyncExitInfo = new System.Threading.ThreadLocal<IAsyncExitInfo>();

        protected CommonAsyncBackendDetectionInterceptor(
            IBackendDetector backendDetector, 
            IAsyncExitCollector asyncExitCollector)
        {
            this._backendDetector = backendDetector;
            this._asyncExitCollector = asyncExitCollector;
        }

        /// <summary>
        /// Without a correlation setter, as in the first and third overloads, ReplaceHeader does
        /// nothing because the field stays null.
        /// </summary>
        protected CommonAsyncBackendDetectionInterceptor(
            IBackendDetector backendDetector, 
            IAsyncExitCollector asyncExitCollector,
            IBackendCorrelationSetter backendCorrelationSetter)
        {
            this._backendDetector = backendDetector;
            this._asyncExitCollector = asyncExitCollector;
            this._backendCorrelationSetter = backendCorrelationSetter;
        }

        /// <summary>
        /// Only this overload and the next set the base AsyncSnapshotCollector property.
        /// </summary>
        protected CommonAsyncBackendDetectionInterceptor(
            IBackendDetector backendDetector, 
            IAsyncExitCollector asyncExitCollector,
            IAsyncSnapshotCollector snapshotCollectorAsync)
        {
            this._backendDetector = backendDetector;
            this._asyncExitCollector = asyncExitCollector;
            AsyncSnapshotCollector = snapshotCollectorAsync;
        }

        protected CommonAsyncBackendDetectionInterceptor(
            IBackendDetector backendDetector, 
            IAsyncExitCollector asyncExitCollector,
            IAsyncSnapshotCollector snapshotCollectorAsync,
            IBackendCorrelationSetter backendCorrelationSetter)
        {
            this._backendDetector = backendDetector;
            this._asyncExitCollector = asyncExitCollector;
            AsyncSnapshotCollector = snapshotCollectorAsync;
            this._backendCorrelationSetter = backendCorrelationSetter;
        }

        /// <summary>
        /// Collects once per call and caches the result on this instance, for the calling thread,
        /// until the call's begin method has ended.
        /// </summary>
        protected override IAsyncExitInfo GetAsyncExitInfo(object invokedObject, object[] paramValues, Exception thrownException, object returnValue)
        {
            // The assignment sits inside the null-coalescing expression, so the collector runs
            // only while the slot is empty and its result is stored and returned in one step.
            return _asyncExitInfo.Value ?? (
                _asyncExitInfo.Value = _asyncExitCollector.Collect(
                    new MethodContext(invokedObject, paramValues, thrownException, returnValue)));
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            try
            {
                base.MethodEnd(state, env);
            }
            finally
            {
                // This runs in a finally block so the slot is emptied even if base.MethodEnd
                // throws. Otherwise the next intercepted call on this thread would reuse stale
                // info.
                _asyncExitInfo.Value = null;
            }
        }

        public override String getName()
        {
            // The name comes from the detector's runtime type, so each detector class yields its
            // own interceptor name.
            return _backendDetector.GetType().Name;
        }

        public override String getDescription()
        {
            return getName() + " Interceptor";
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        protected internal sealed override String getExitPointName()
        {
            return _backendDetector.SubTypeName;
        }

        protected internal sealed override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal sealed override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(
            object invokedObject,
            string className,
            string methodName,
            object[] paramValues,
            Exception thrownException,
            object returnValue,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IRequestDataStore context,
            CurrentExitCall exitCall)
        {
            // The backend is detected anew on each call from a fresh MethodContext, not from the
            // cached exit info.
            var backend = _backendDetector.Detect(new MethodContext(invokedObject, paramValues, thrownException, returnValue));
            return new CommonBackendResolver(this.getExitPointType(), this.getExitPointName(), backend);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            // A detector TypeName that matches no TransactionExitPointType member gives null, not
            // an exception.
            return EnumUtils.TryGetEnum<TransactionExitPointType>(_backendDetector.TypeName, out var enumType) 
                ? (TransactionExitPointType?)enumType 
                : null;

        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, String className, String methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            base.addBackendCallDetailsForSnapshot(
                currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);

            // This calls the collector directly instead of GetAsyncExitInfo, so the snapshot gets
            // a fresh collection rather than the cached one.
            var exitInfo = _asyncExitCollector.Collect(new MethodContext(invokedObject, paramValues, thrownException, returnValue));
            
            exitCallDetail.setDetailString(exitInfo.DetailsString);

            var properties = new Dictionary<SnapshotProperty, string>();
            // The exit info fills the dictionary itself. Each key is then written out as its enum
            // string, paired with its value.
            exitInfo.AddProperties(properties);

            var propertyValues = properties.Select(pair => new com.alvirel.ee.controller.api.dto.NameValuePair(EnumUtils.ToEnumString(pair.Key), pair.Value)).ToArray();

            exitCallDetail.addProperties(propertyValues);
        }

        protected internal override String GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException,
            object returnValue, CurrentExitCall currentExitCall)
        {
            return GetAsyncExitInfo(invokedObject, paramValues, thrownException, returnValue).ContinuationDetails;
        }

        protected internal override Object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // No exception is passed here. If this call fills the cache, the collected info never
            // sees one.
            return GetAsyncExitInfo(invokedObject, paramValues, null, returnValue).CorrelationObject;
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException,
            object returnValue, string headerName, string headerValue)
        {
            _backendCorrelationSetter?.SetCorrelationHeader(
                new MethodContext(invokedObject, paramValues, thrownException, returnValue),
                headerName,
                headerValue);
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            var asyncResult = GetAsyncExitInfo(invokedObject, paramValues, null, returnValue).AsyncResult;

            // An exit info without an async result counts as not complete, and the task reflector
            // is never consulted.
            return asyncResult != null && TaskReflector.getInstance().IsCompleted(asyncResult);
        }
    }
}
