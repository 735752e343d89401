using System;
using System.Linq;
using System.ServiceModel.Channels;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor for the WCFDS Exit point
    //This interceptor tracks all calls from inside a DataService<T> instance from an AlviRel defined
    // backend.
    //This backend is slightly more complicated that the Web Service or generic HTTP outbound calls because
    // there are two ways to make outbound calls to a Data Service Entity. The first is using the proxy pattern
    // below, instantiating a Container, and using the AddUriSegment method to create a unified REST URL
    //The second way to make calls to a DS service is using an HTTP SDK like .NET HttpWebRequest classes.
    internal class WCFDSExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "WCFDS Exit";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFExitInterceptor");

        /// <summary>
        /// The resolver is created lazily and shared by all callbacks of one call; MethodEnd resets
        /// it, and each thread keeps its own.
        /// </summary>
        [ThreadStatic]
        private static WCFDSResolver _resolver;

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId() => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.WCFDSExitInterceptor);

        public override string getName() => Name;

        public override string getDescription() => "WCFDS Exit Interceptor";

        public string InterceptorName => Name;

        public bool IsExit => true;

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Passing -1 as transformation id matches the overrides below, which ignore it.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues),
                env.Exception as Exception, env.Returnvalue, -1);
            _resolver = null;
        }
        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// Backend resolution happens before the call runs, so the resolver is built from the
        /// invoked object and arguments only.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }
        //
        // Begin - Now the WCFDS specific code.
        //
        // Helper function to get the resolver - creates one if null resolver is null
        protected internal WCFDSResolver GetResolver(object invokedObject, object[] paramValues)
        {
            return _resolver ?? (_resolver = new WCFDSResolver(invokedObject, paramValues));
        }

        protected internal override IFastBackendResolver getBackendResolver(
            object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        /// <summary>
        /// Both correlation checks are false and the header carrier is null, so no correlation
        /// header is ever added to data-service calls.
        /// </summary>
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
            return null;
        }

        /// <summary>
        /// The snapshot detail is the remote address, and the resolver's Action is stored under the
        /// "Operation" property.
        /// </summary>
        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {
            var resolver = GetResolver(invokedObject, paramValues);
            exitCallDetail.setDetailString(resolver.GetRemoteAddress());
            exitCallDetail.setProperties(new[] { new com.alvirel.ee.controller.api.dto.NameValuePair("Operation", resolver.Action) });
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WCF;
        }

    }
}
