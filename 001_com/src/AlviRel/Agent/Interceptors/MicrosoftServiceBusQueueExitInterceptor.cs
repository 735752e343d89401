/*
 * Tracks a Microsoft Service Bus queue call as a .NET messaging exit call for metrics and
 * snapshots, with no correlation. Each call goes through the base tracked begin and end, with
 * parameters converted and -1 passed as the transformation id. A per-thread resolver, built from
 * the invoked object and the arguments, supplies the backend identity and the snapshot detail. It
 * is cleared after the tracked end. Unlike MicrosoftServiceBusExitInterceptor, this class returns
 * no header carrier and leaves correlation off at both begin and end, so outgoing messages are not
 * changed.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class MicrosoftServiceBusQueueExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "MicrosoftServiceBusQueue Exit";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.MicrosoftServiceBusQueueExitInterceptor");


        /// <summary>
        /// One resolver per thread. It is built on the first GetResolver call and reset in
        /// MethodEnd.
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
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MicrosoftServiceBusQueueExitInterceptor);
        }

        public override string getName() { return MicrosoftServiceBusQueueExitInterceptor.Name; }

        public override string getDescription() { return "MicrosoftServiceBusQueue Exit Interceptor"; }

        public string InterceptorName
        {
            get { return MicrosoftServiceBusQueueExitInterceptor.Name; }
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                       MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // The resolver is cleared after the tracked end, so the next call on this thread
            // builds it from its own object and arguments.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // The invoked object and the arguments are known before the call, so host resolution
            // can run at begin.
            return true;
        }
        protected internal MicrosoftServiceBusResolver GetResolver(object invokedObject, object[] paramValues)
        {
            // The first invokedObject and paramValues seen are used until MethodEnd clears the
            // cache.
            return _resolver ?? (_resolver = new MicrosoftServiceBusResolver(invokedObject, paramValues));
        }
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject, paramValues);
        }

        /// <summary>
        /// Correlation is off in both phases, which is why getHeaderCarrier returns null.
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
        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the resolver's description of the invoked object.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).GetDetails(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            // Reported under the same exit point type as MicrosoftServiceBusExitInterceptor.
            return TransactionExitPointType.DOTNETMessaging;
        }
    }
}
