/*
 * An exit-point interceptor for outgoing SOAP calls, recorded as `WEB_SERVICE` exit calls. Both
 * correlation hooks return false and the header carrier is null, so no correlation header is
 * added. A `SOAPResolver` built from the call parameters serves as the backend resolver and the
 * source of the snapshot details. It sits in an instance field that `MethodEnd` does not clear;
 * only `Cleanup` resets it. The snapshot detail is the URL, with ":Service.Operation" and three
 * named properties added when an operation is known.
 */
using System;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class SOAPExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "SOAP Exit";

        /// <summary>
        /// Property names used in the snapshot's name/value pairs.
        /// </summary>
        private const string _serviceName = "Service";
        private const string _operationName = "Operation";
        private const string _url = "URL";

        /// <summary>
        /// An instance field, not thread-static. It keeps the resolver built from the first call's
        /// parameters until `Cleanup` runs.
        /// </summary>
        private SOAPResolver _resolver;
        
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SOAPExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "SOAP Exit Interceptor";
        }

        public bool IsExit { get { return true; } }

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("SOAP Exit transaction started");
            // The parameters are adapted by `ConvertParameters`, and -1 is passed in place of the
            // environment's transformation id.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("SOAP Exit transaction ended");
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Returning true has the backend host resolved when the call begins.
            return true;
        }

        protected internal SOAPResolver GetResolver(object[] paramValues)
        {
            // Once built, the resolver is returned for every call, whatever parameters are passed,
            // until `Cleanup` resets the field.
            return this._resolver ?? (this._resolver = new SOAPResolver(paramValues));
        }
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(paramValues);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // A null carrier goes with both correlation flags being false: there is nowhere to put
            // a header.
            return null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The detail always starts with the URL the resolver gives for the invoked object.
            stringBuilder.Append(GetResolver(paramValues).GetURL(invokedObject));
            String operation = GetResolver(paramValues).GetOperation();
            NameValuePair[] properties = null;
            // Without an operation the detail is just the URL and the properties stay null. For
            // example, URL U, service `Calc` and operation `Add` give "U:Calc.Add" and three
            // pairs.
            if (operation != null)
            {
                stringBuilder.Append(":").Append(GetResolver(paramValues).GetService(invokedObject)).Append(".").Append(operation);
                properties = new NameValuePair[]
                {
                    new NameValuePair(_url, GetResolver(paramValues).GetURL(invokedObject)),
                    new NameValuePair(_serviceName, GetResolver(paramValues).GetService(invokedObject)),
                    new NameValuePair(_operationName, operation)
                };
            }
            exitCallDetail.setDetailString(stringBuilder.ToString());
            // Null is passed when no operation was found.
            exitCallDetail.setProperties(properties);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WEB_SERVICE;
        }
        /// <summary>
        /// The only place the cached resolver is dropped. After it, the next `GetResolver` builds
        /// one from the parameters it is given.
        /// </summary>
        public void Cleanup()
        {
            _resolver = null;
        }
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.SOAPExitInterceptor");
    }
}
