/*
 * Tracks a send to Microsoft Service Bus as a .NET messaging exit call and writes the correlation
 * header onto the outgoing message. Each call goes through the base tracked begin and end.
 * Correlation happens at begin: the first argument of the intercepted method is the header
 * carrier, the transaction correlator produces the header text, and
 * MicrosoftServiceBusResolver.ReplaceHeader writes it. A per-thread resolver, built from the
 * invoked object and the arguments, supplies the backend identity and the snapshot details. It is
 * cleared at method end.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class MicrosoftServiceBusExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "MicrosoftServiceBus Exit";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.MicrosoftServiceBusExitInterceptor");


        /// <summary>
        /// One resolver per thread. It is built on the first GetResolver call and reset after each
        /// tracked end.
        /// </summary>
        [ThreadStatic]
        private static MicrosoftServiceBusResolver _resolver;

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor,
            object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MicrosoftServiceBusExitInterceptor);
        }

        public override string getName() { return MicrosoftServiceBusExitInterceptor.Name; }

        public override string getDescription() { return "MicrosoftServiceBus Exit Interceptor"; }

        public string InterceptorName
        {
            get { return MicrosoftServiceBusExitInterceptor.Name; }
        }

        protected internal MicrosoftServiceBusResolver GetResolver(object invokedObject, object[] paramValues)
        {
            // The first invokedObject and paramValues seen are used. Later calls on the thread
            // reuse this resolver until MethodEnd clears it.
            return _resolver ?? (_resolver = new MicrosoftServiceBusResolver(invokedObject, paramValues));
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                       MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // The resolver is cleared after the tracked end, so the next send builds its resolver
            // from its own object and arguments.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Both resolver inputs exist before the call runs, so host resolution can happen at
            // begin.
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        /// <summary>
        /// Correlation runs at begin so the header is on the message before it is sent. There is no
        /// second pass at end.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // The intercepted method must have at least one argument, the message. An empty array
            // would throw here.
            return paramValues[0];
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // The header value comes from the transaction monitor's correlator for the given
            // context.
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }
        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // Errors are caught and logged at error level, so a failure to set the header does not
            // fail the send.
            try
            {
                MicrosoftServiceBusResolver.ReplaceHeader(carrier, headerName, headerValue);
            }
            catch (Exception ex)
            {
                Log.Error("Problem setting Transaction Header:, Exception: " +ex?.ToString());
            }
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the resolver's description of the invoked object.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).GetDetails(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETMessaging;
        }
    }
}
