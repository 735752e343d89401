/*
 * Records asynchronous gRPC client calls as web-service exit calls on top of the async exit point
 * base. The abstract layer fixes the exit point type and resolves backends with one shared
 * GrpcBackendResolver. It also builds a WebServiceCurrentExitCall from service info supplied by
 * the subclass and turns that info into a snapshot detail string and name/value properties.
 * GrpcCoreAsyncExitInterceptor builds the service info by wrapping the invoked object as an async
 * call. It writes correlation headers through an AsyncCallCorrelationSetter and uses the returned
 * call as the correlation object. MethodBegin does nothing while GrpcConfiguration reports gRPC as
 * disabled.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.Grpc;
using AlviRel.Common.Utilities.Reflection;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc.exit;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    #region GrpcAsync_Exit

    /// <summary>
    /// Subclasses supply only the service info and the correlation hooks; exit type, backend
    /// resolution and snapshot details are shared here.
    /// </summary>
    abstract class GrpcAsyncExitInterceptor : AExitPointInterceptorAsyncBegin
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.grpc.GrpcAsyncExitInterceptor");

        /// <summary>
        /// Created on first use and shared by every instance of every subclass.
        /// </summary>
        private static readonly Lazy<IFastBackendResolver> BackendResolver = new Lazy<IFastBackendResolver>(() => new GrpcBackendResolver());

        public override int getInterceptorId()
        {
            return -1;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WEB_SERVICE;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Host resolver to be called on method begin
            return true;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// Ignores all its arguments; every call resolves through the same lazily created resolver.
        /// </summary>
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return BackendResolver.Value;
        }

        #region Common Start

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            WebServiceCurrentExitCall wsce = new WebServiceCurrentExitCall(this);

            // The service info is stored on the exit call at creation, so snapshot handling can
            // read it back later from the transaction monitor.
            wsce.setServiceInfo(createWebserviceInvokeInfo(invokedObject));

            return wsce;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            Log.Debug("Adding snapshot backend details for web service client.");
            // Reads the monitor's current exit call rather than the currentExitCall parameter; the
            // cast requires it to be the WebServiceCurrentExitCall built by createCurrentExitCall.
            IWebServiceInvokeInfo serviceInfo = ((WebServiceCurrentExitCall)txMonitor.getCurrentExitCall()).getServiceInfo();
            // Without service info, only the base snapshot details are added.
            if (serviceInfo != null)
            {
                setSnapshotExitCallDetailString(exitCallDetail, serviceInfo);
                setSnapshotExitCallProperties(exitCallDetail, serviceInfo);
                Log.Debug($"Setting backend detail string for snapshot call [{exitCallDetail.getDetailString()}]");
            }
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        private void setSnapshotExitCallDetailString(SnapshotExitCall exitCallDetail, IWebServiceInvokeInfo serviceInfo)
        {
            // Only gRPC service info supplies a detail string; other IWebServiceInvokeInfo types
            // leave the detail string as it was.
            if (serviceInfo is GrpcServiceInvokeInfo grpcServiceInfo)
            {
                exitCallDetail.setDetailString(grpcServiceInfo.GetDetailString());
            }
        }

        private void setSnapshotExitCallProperties(SnapshotExitCall exitCallDetail, IWebServiceInvokeInfo serviceInfo)
        {
            // Each pair is added only when its value is non-empty, so the array holds zero to four
            // entries, and the operation name is reported as MethodName and the action name as
            // MethodType; for example, a URL and a service name with empty operation and action
            // give just ServiceUrl and ServiceName.
            List<NameValuePair> nameValuePairs = new List<NameValuePair>();

            string endpointUrl = serviceInfo.getServiceURL();
            if (!string.IsNullOrEmpty(endpointUrl))
            {
                nameValuePairs.Add(new NameValuePair("ServiceUrl", endpointUrl));
            }

            string serviceName = serviceInfo.getWebServiceName();
            if (!string.IsNullOrEmpty(serviceName))
            {
                nameValuePairs.Add(new NameValuePair("ServiceName", serviceName));
            }

            string operationName = serviceInfo.getOperationName();
            if (!string.IsNullOrEmpty(operationName))
            {
                nameValuePairs.Add(new NameValuePair("MethodName", operationName));
            }

            string actionName = serviceInfo.getActionName();
            if (!string.IsNullOrEmpty(actionName))
            {
                nameValuePairs.Add(new NameValuePair("MethodType", actionName));
            }

            exitCallDetail.setProperties(nameValuePairs.ToArray());
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            // With gRPC disabled the base begin is bypassed and null is returned as the state.
            if (!GrpcConfiguration.Enabled) return null;
            return base.MethodBegin(env);
        }

        #endregion

        #region Abstract

        /// <summary>
        /// Called once per exit call from createCurrentExitCall with the intercepted object.
        /// </summary>
        protected abstract IWebServiceInvokeInfo createWebserviceInvokeInfo(object invokedObject);

        #endregion

        #region Async Helpers

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            // Correlation key for async gRPC calls is acquired via GetCorrelationObject method.
            Log.Warn("GetContinuationDetails should not have been called");
            return null;
        }

        #endregion
    }

    #endregion

    #region GrpcCoreAsync_Exit

    /// <summary>
    /// Concrete async exit for gRPC core unary calls, using the returned async call object both to
    /// check completion and to correlate.
    /// </summary>
    class GrpcCoreAsyncExitInterceptor : GrpcAsyncExitInterceptor
    {
        public const string Name = "gRPC Core Exit Async";
        /// <summary>
        /// Static activator that wraps an invoked object as an IAsyncCall whose Wrapper feeds
        /// GrpcServiceInvokeInfo.
        /// </summary>
        static readonly TypedReflectorActivator<object, IAsyncCall> _asyncCallActivators = new TypedReflectorActivator<object, IAsyncCall>();

        readonly string _methodType = "Unary"; // Async not implemented for Call Invoker. IInterceptJointPoint.RequestKeyAsync does not have the request parameter
        /// <summary>
        /// One setter per interceptor instance; it is disposed in every MethodEnd.
        /// </summary>
        readonly AsyncCallCorrelationSetter _correlationSetter = new AsyncCallCorrelationSetter();

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "gRPC Core Exit Async Interceptor";
        }

        protected override IWebServiceInvokeInfo createWebserviceInvokeInfo(object invokedObject)
        {
            return new GrpcServiceInvokeInfo(_asyncCallActivators.New(invokedObject).Wrapper, _methodType);
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // The context carries only the invoked object and the parameters; the thrownException
            // and returnValue arguments are not passed on.
            _correlationSetter.SetCorrelationHeader(new Common.MethodContext(invokedObject, paramValues, null, null), headerName, headerValue);
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            return returnValue; // AsyncUnaryCall<TResponse> implemented against IAsyncResult
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            // Completion is read from the returned call viewed as IAsyncResult, the same object
            // GetCorrelationObject returns.
            return (returnValue as IAsyncResult).IsCompleted;
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The correlation setter is disposed before the base end handling runs.
            _correlationSetter?.Dispose();
            base.MethodEnd(state, env);
        }
    }
    #endregion
}
