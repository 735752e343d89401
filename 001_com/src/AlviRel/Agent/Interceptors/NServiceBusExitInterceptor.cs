/*
 * An exit-point interceptor for NServiceBus sends, recorded as `MSMQ` exit calls. One
 * `NServiceBusResolver` per thread is built lazily from the first call's invoked object and
 * parameters. Within that call it is shared by the header carrier lookup, the backend resolver,
 * header injection and the snapshot details, and `MethodEnd` then drops it. Correlation happens
 * only at method begin: `getHeaderCarrier` must run first so that the resolver exists when
 * `setHeaderOnCarrier` writes the header onto the first parameter. If the resolver does not exist
 * yet, the header is skipped and a debug line is logged.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;
using AlviRel.Agent.Interceptors.BackendResolvers;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class NServiceBusExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "NServiceBus Exit";    

		/// <summary>
		/// The exit call is bound only to this interceptor. The context, target and parameters are
		/// not used here.
		/// </summary>
		protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			return new CurrentExitCall(aFastTransactionExitPointInterceptor);
		}

		public override int getInterceptorId()
		{
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.NServiceBusExitInterceptor);
        }

		public override string getName()
		{
            return Name;
        }

        public override string getDescription()
		{
			return "NServiceBus Exit Interceptor";
		}

        /// <summary>
        /// Per-call resolver state, kept separately for each thread; it is created lazily and
        /// cleared in MethodEnd.
        /// </summary>
        [ThreadStatic]
        private static NServiceBusResolver _resolver;

        protected internal NServiceBusResolver GetResolver(Object invokedObject, Object[] paramValues)
        {
            // The first call on a thread decides the resolver. Later calls with other arguments
            // get the same instance until `MethodEnd` clears it, so their `invokedObject` and
            // `paramValues` are ignored.
            return _resolver ?? (_resolver = new NServiceBusResolver(invokedObject, paramValues));
        }

        /// <summary>
        /// This property is not read or set by any method in this class.
        /// </summary>
        public string TransactionName { get; set; }

        public bool IsExit { get { return true; }  }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the resolver's destination for the invoked object.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).GetDestination(invokedObject));
        }

        /// <summary>
        /// Returning true has the backend host resolved when the call begins, not when it ends.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        /// <summary>
        /// Correlation runs only at begin (see above), so the header is attached while the outgoing
        /// call is starting, and nothing is added at end.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // Called only so the thread's resolver exists before `setHeaderOnCarrier` runs. The
            // carrier handed back is the first parameter, which must exist.
            GetResolver(invokedObject, paramValues);
            return paramValues[0];
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // The header comes from the transaction monitor's correlator for the given context.
            // Unlike the remoting exit interceptor, there is no special case for a null context
            // here.
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // Without a resolver there is nowhere to write the header, so the call returns instead
            // of failing.
            if (_resolver == null)
            {
                Log.Debug("Attempting to set header on carrier but resolver not created.");
                return;
            }
            // Only the header value is passed on and `headerName` is dropped. The resolver
            // attaches it to the carrier.
            _resolver.AddCorrelationHeader(carrier, headerValue);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.MSMQ;
        }

        public object MethodBegin(MethodExecutionEnv env)
		{
			// `ConvertParameters` adapts the environment's parameters, and -1 stands in for the
			// transformation id in place of `env.CurrentTransformationContextId`.
			return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }
        public void MethodEnd(object state, MethodExecutionEnv env)
		{
			onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
			// Cleared after end processing, so the next call on this thread builds a fresh
			// resolver from its own arguments.
			_resolver = null;
        }

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.NServiceBusExitInterceptor");
    }
}
