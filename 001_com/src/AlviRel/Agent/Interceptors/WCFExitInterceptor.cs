using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using System.Linq;
using System.ServiceModel.Channels;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor for the WCF Exit point
    //This interceptor tracks all calls from inside a WCF Proxy Class to an AlviRel defined
    // backend.
    //The targeted calls consist of any method that sets the Action property of a WCF Proxy Class.
    internal class WCFExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public new const string Name = "WCF Exit";
        public const string CORRELATION_GLOBAL_HEADER_NAMESPACE = "http://alvirel.com";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.WCFExitInterceptor");

        [ThreadStatic]
        private static WCFSyncResolver _resolver;
        [ThreadStatic]
        private static bool _correlator;

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId() => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.WCFExitInterceptor);

        public override string getName() => Name;

        public override string getDescription() => "WCF Exit Interceptor";

        // Helper function to get the resolver - creates one if null resolver is null
        protected internal WCFSyncResolver GetResolver(object invokedObject, object[] paramValues)
        {
            return _resolver ?? (_resolver = new WCFSyncResolver(invokedObject, paramValues));
        }
        /// <summary>
        /// Correlation is decided here because it cannot be done in method end; the flag is read by
        /// isTransactionCorrelationOnMethodBegin.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env)
        {
            var paramValues = MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues);

            //Unlike other entry/exit points we need to know whether we are correlating in the begin or end
            //We have determined that we can't correlate over in method end, so just record if we are correlating
            //Correlation only happens when the message has a version other than MessageVersion.None
            var message = paramValues[0] as Message;
            // A non-Message first argument disables correlation; a null Version is treated as
            // correlatable, and only MessageVersion.None turns it off.
            _correlator = message != null && (message.Version == null || !message.Version.Equals(MessageVersion.None));

            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, paramValues, -1);
        }

        /// <summary>
        /// The resolver is cleared after the end tracking so the next call on this instance builds
        /// one from its own arguments.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);

            //Clean up our resolver
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true; //Host resolver is before the method runs
        }

        protected internal override IFastBackendResolver getBackendResolver(
            object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return _correlator;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false; //this isn't called because we have a null carrier
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
        }

        /// <summary>
        /// Adds the correlation header to the outgoing Message; this happens only when correlation
        /// was enabled in MethodBegin.
        /// </summary>
        protected internal override void propagateTransactionContext(
            object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue,
            ICurrentTransactionContext context, int transformationId)
        {
            var message = paramValues[0] as Message;
            GetResolver(invokedObject, paramValues).AddCorrelationHeader(message, context);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Both values come from the one cached resolver, so address and operation describe the
            // same call.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).RemoteAddress.ToString());
            exitCallDetail.setProperties(new[] { new com.alvirel.ee.controller.api.dto.NameValuePair("Operation", GetResolver(invokedObject, paramValues).Action) });
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.WCF;
        }
    }
}
