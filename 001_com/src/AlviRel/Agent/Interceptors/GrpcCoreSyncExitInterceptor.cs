/*
 * Records synchronous gRPC core client calls as web-service exit calls through the fast exit point
 * base. MethodBegin and MethodEnd convert the raw environment and call onMethodBeginTracked and
 * onMethodEndTracked with transformation id -1, and the base calls back into the overrides here.
 * Exit calls get GrpcServiceInvokeInfo built by wrapping the invoked object as an async call.
 * Correlation runs only at method begin, writing a header onto a MethodContext carrier through an
 * AsyncCallCorrelationSetter. Snapshot details are built from the stored service info, and the
 * setter is disposed at the start of every MethodEnd.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.Grpc;
using AlviRel.Common.Utilities.Reflection;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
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
    #region GrpcCoreSync_Exit

    /// <summary>
    ///     SYNC client calls apparently DO go through our interceptor on Mono and they do not go through it on Windows ?!
    /// </summary>
    sealed class GrpcCoreSyncExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "gRPC Core Exit Sync";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.grpc.GrpcCoreSyncExitInterceptor");

        /// <summary>
        /// Created on first use and shared by every instance.
        /// </summary>
        private static readonly Lazy<IFastBackendResolver> BackendResolver = new Lazy<IFastBackendResolver>(() => new GrpcBackendResolver());

        /// <summary>
        /// Wraps the invoked object as an IAsyncCall for createWebserviceInvokeInfo.
        /// </summary>
        static readonly TypedReflectorActivator<object, IAsyncCall> _asyncCallActivators = new TypedReflectorActivator<object, IAsyncCall>();

        #region Start of the Common Exit Point

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WEB_SERVICE;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Host resolver to be called on method begin
            return true;
        }

        public override string getName()
        {
            return Name;
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getDescription()
        {
            // Builds on getName, so the result is "gRPC Core Exit Sync Interceptor".
            return getName() + " Interceptor";
        }

        private IWebServiceInvokeInfo createWebserviceInvokeInfo(object invokedObject)
        {
            // _methodType is fixed at "Unary", so every call is reported with that method type.
            return new GrpcServiceInvokeInfo(_asyncCallActivators.New(invokedObject).Wrapper, _methodType);
        }

        #endregion

        #region Correlation

        /// <summary>
        /// A single instance field serves every call handled by this interceptor and is disposed at
        /// each MethodEnd.
        /// </summary>
        readonly AsyncCallCorrelationSetter _correlationSetter = new AsyncCallCorrelationSetter();
        readonly string _methodType = "Unary"; // Async not implemented for Call Invoker. IInterceptJointPoint.RequestKeyAsync does not have the request parameter

        /// <summary>
        /// Correlation is applied only at begin, while headers can still be added to the outgoing
        /// call.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            // No support for methods where return value could contain correlation information
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // Bundles the invoked object, parameters and return value into the carrier, with the
            // exception slot left null.
            return new Common.MethodContext(invokedObject, paramValues, null, returnValue);
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // The header value comes from the global transaction monitor's correlator for the
            // given context.
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // A null carrier means no header is written; otherwise the cast requires the
            // MethodContext made by getHeaderCarrier.
            if (carrier == null) return;
            // Headers need to be set in async case as it's only available before method invocation 
            _correlationSetter.SetCorrelationHeader((Common.MethodContext)carrier, headerName, headerValue);
        }

        protected internal override bool canWriteExtraHeaders()
        {
            return true;
        }

        #endregion

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Passes -1 as the transformation id, matching MethodEnd. Parameters are converted to
            // an object array first, and the returned object comes back as the state in MethodEnd.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The setter is disposed before end tracking runs.
            _correlationSetter?.Dispose();

            object invokedObject = env.This;
            object[] paramValues = MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues);
            // The "as" cast gives null when no exception was recorded or the recorded object is
            // not an Exception.
            Exception thrownException = env.Exception as Exception;
            object returnValue = env.Returnvalue;
            onMethodEndTracked(state, invokedObject, env.DeclaringType, env.MethodName, paramValues, thrownException, returnValue, -1);
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            WebServiceCurrentExitCall wsce = new WebServiceCurrentExitCall(this);

            wsce.setServiceInfo(createWebserviceInvokeInfo(invokedObject));

            return wsce;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return BackendResolver.Value;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            Log.Debug("Adding snapshot backend details for web service client.");
            // Reads the monitor's current exit call; the cast requires the
            // WebServiceCurrentExitCall built by createCurrentExitCall.
            IWebServiceInvokeInfo serviceInfo = ((WebServiceCurrentExitCall)txMonitor.getCurrentExitCall()).getServiceInfo();
            // Details come only from the service info; the base implementation is not called here.
            if (serviceInfo != null)
            {
                setSnapshotExitCallDetailString(exitCallDetail, serviceInfo);
                setSnapshotExitCallProperties(exitCallDetail, serviceInfo);
                Log.Debug($"Setting backend detail string for snapshot call [{exitCallDetail.getDetailString()}]");
            }
        }

        private void setSnapshotExitCallDetailString(SnapshotExitCall exitCallDetail, IWebServiceInvokeInfo serviceInfo)
        {
            // Only gRPC service info supplies a detail string; other IWebServiceInvokeInfo types
            // leave it unchanged.
            if (serviceInfo is GrpcServiceInvokeInfo grpcServiceInfo)
            {
                exitCallDetail.setDetailString(grpcServiceInfo.GetDetailString());
            }
        }

        private void setSnapshotExitCallProperties(SnapshotExitCall exitCallDetail, IWebServiceInvokeInfo serviceInfo)
        {
            // Non-empty values only, with operation mapped to MethodName and action to MethodType;
            // for example, a URL and an operation name give two pairs, ServiceUrl and MethodName.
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
    }
    #endregion
}
