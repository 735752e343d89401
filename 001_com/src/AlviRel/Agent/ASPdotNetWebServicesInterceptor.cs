/*
 * Intercepts entry into ASP.NET web service methods and reports them to the transaction monitor as
 * web service entry points. MethodBegin and MethodEnd unpack the MethodExecutionEnv and hand the
 * receiver, type, method name, arguments and transformation id to the base class's onMethodBegin
 * and onMethodEnd. The overridden hooks supply the web-service-specific parts: a SOAP payload
 * built from the invoked object and its first argument, a check for a correlation header in that
 * argument, and a snapshot display name for the class.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Agent.Interceptors.Entry_Points.ASPdotNETWebService;
using AlviRel.Log;

namespace AlviRel.Agent
{
	internal class ASPdotNetWebServicesInterceptor : ATransactionEntryPointInterceptor, IInterceptor, AlviRel.Agent.Interceptors.ICachedInterceptor
	{
		public override String getName() { return Name; }
		public override String getDescription() { return "ASP.NET Web Services Interceptor"; }
		public Boolean IsExit { get { return false; } }

		public const String Name = "ASP.NET Web Services";
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNetWebServicesInterceptor");

		public override String getEntryPointType()
		{
			return com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE;
		}

		public Object MethodBegin(MethodExecutionEnv env)
		{
			Log.Trace("ASP.NET Web Services transaction started");
			// Returns whatever onMethodBegin yields, unchanged.
			return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
		}

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            var traceMonitor = TransactionMonitoringService.getTransactionMonitor();
            // Registers a class name only once, so repeated calls for the same class do not add
            // duplicate mappings.
            if (traceMonitor.getSnapshotService().hasMappingForClassName(className))
                return;

            // The label is a fixed prefix plus the class name; a class named Orders gets "Web
            // Service -Orders".
            traceMonitor.getSnapshotService().addClassMapping(className, CallType.WEB_SERVICE,
                "Web Service -" + className);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className,
            string methodName, object[] paramValues, int transformationId)
        {
            // The payload object is fetched from the context's cache and re-initialised through
            // init, not created new. The cast throws if the cached instance is not a SOAPPayload.
            var webservicepayload = (SOAPPayload)btContext.getCachedPayloadInstance(typeof(SOAPPayload));
            webservicepayload.init(new DotNetEndPointReflector(invokedObject));
            // Like isCorrelationHeaderFound, this reads paramValues[0], so an empty argument array
            // throws IndexOutOfRangeException.
            webservicepayload.setWebServiceObject(paramValues[0]);
            return webservicepayload;
        }

		public void MethodEnd(
			Object state,
			MethodExecutionEnv env)
		{
			Log.Trace("ASP.NET Web Services transaction ended");
			// env.Exception is cast to System.Exception before it is passed on.
			onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (System.Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
		}

		public override int getInterceptorId()
		{
			return -1;
		}

		protected internal override Boolean isCorrelationHeaderFound(object invokedObject, String className,
		                                                             String methodName, Object[] paramValues)
		{
			// A correlation header counts as found only when the header read from the first
			// argument is non-null.
			return SOAPPayload.getWebServiceHeader(paramValues[0]) != null;
		}

	}
}
