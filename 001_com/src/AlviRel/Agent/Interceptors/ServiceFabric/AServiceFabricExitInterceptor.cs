/*
 * Base for Service Fabric remoting exit interceptors, reporting each call as a custom "Azure
 * Service Fabric" exit. A ServiceFabricBackendResolver supplies backend identity, continuation and
 * snapshot details, and the header writer for correlation. GetResolver creates it lazily from
 * ServiceFabricExitMethodNameInterceptor.ServiceType plus the call's target and arguments, and
 * every callback on that thread reuses it until MethodEnd clears it. Correlation and host
 * resolution happen at method begin, and the returned task serves as both correlation object and
 * completion check. Subclasses only choose the remoting version through IsV2Remoting.
 */
using System;
using System.Threading;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal abstract class AServiceFabricExitInterceptor : AExitPointInterceptorAsyncBegin
    {
        #region abstract properties
        /// <summary>
        /// Passed into every resolver this interceptor builds.
        /// </summary>
        protected abstract bool IsV2Remoting { get; }
        #endregion

        /// <summary>
        /// Built on first use in a call and dropped when the call ends; each thread keeps its own.
        /// </summary>
        private readonly ThreadLocal<ServiceFabricBackendResolver> _resolver = new ThreadLocal<ServiceFabricBackendResolver>();

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Base processing runs first so its callbacks still reach this call's resolver;
            // clearing afterwards keeps the next call on this thread from reusing the previous
            // target and arguments.
            base.MethodEnd(state, env);
            _resolver.Value = null;
        }

        #region Configuration
        public override string getDescription()
        {
            return getName() + " Interceptor";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ServiceFabricExitInterceptor);
        }
        #endregion

        #region Exit call related methods
        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Azure Service Fabric";
        }
        
        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        /// <summary>
        /// Correlation is applied only at begin, never at end, through ReplaceHeader.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            // The resolver's Uri is used as the continuation details and, in snapshots, as the
            // detail string.
            return GetResolver(invokedObject, paramValues).Uri;
        }
        #endregion

        #region Async related methods
        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            var task = returnValue;
            // A null return value counts as not complete; otherwise the task's IsCompleted is read
            // through TaskReflector.
            return task != null && TaskReflector.getInstance().IsCompleted(task);
        }
        #endregion

        #region Transaction correlation related methods
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            var resolver = GetResolver(invokedObject, paramValues);
            // The header is handed to the cached resolver, which was built from this call's target
            // and arguments.
            resolver.AddHeader(headerName, headerValue);
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The returned task itself links the exit call to its completion.
            return returnValue;
        }
        #endregion

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject,
            string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            var resolver = GetResolver(invokedObject, paramValues);

            exitCallDetail.setDetailString(resolver.Uri);

            // Operation joins service type and method name; for example, ServiceType IMyActor and
            // MethodName GetCount give "IMyActor.GetCount".
            exitCallDetail.setProperties(new[]
            {
                new NameValuePair("Operation", $"{resolver.ServiceType}.{resolver.MethodName}")
            });

            // The base implementation runs after the details above have been set.
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        private ServiceFabricBackendResolver GetResolver(object invokedObject, object[] paramValues)
        {
            if (_resolver.Value == null)
            {
                // When no service type is known, the resolver is built with no type, as non-actor
                // and with method id 0.
                var serviceTypeInfo = ServiceFabricExitMethodNameInterceptor.ServiceType;
                _resolver.Value = serviceTypeInfo == null
                    ? new ServiceFabricBackendResolver(null, false, IsV2Remoting, 0, invokedObject, paramValues)
                    : new ServiceFabricBackendResolver(serviceTypeInfo.ServiceType, serviceTypeInfo.IsActor, IsV2Remoting, serviceTypeInfo.MethodId, invokedObject, paramValues);
            }

            return _resolver.Value;
        }
    }
}
