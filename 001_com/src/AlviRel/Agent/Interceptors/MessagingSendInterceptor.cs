/*
 * Tracks a messaging send as an MSMQ exit call and decides whether the outgoing message should
 * carry a correlation header. Per-thread flags link it to MessagingSendHeaderInterceptor. During
 * the tracked begin, the correlation hook only raises a flag, and the header interceptor adds the
 * header when it sees that flag while the send counter is non-zero. If NServiceBusResolver reports
 * upstream correlation, the send is not tracked, and MethodEnd skips the matching end. The
 * resolver is built from the invoked object, so host resolution can run at method begin.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.Reflectors;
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
    class MessagingSendInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "Messaging exit send";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.MessagingSendHeaderInterceptor");

        /// <summary>
        /// Set at every MethodBegin and read by the header interceptor. MethodEnd clears it only on
        /// the upstream-correlated path.
        /// </summary>
        [ThreadStatic]
        private static bool _isCorrelatedUpstream = false;
        /// <summary>
        /// The number of sends in progress on this thread. Each begin adds one and each end
        /// subtracts one, so the counter is non-zero only inside a send.
        /// </summary>
        [ThreadStatic]
        private static uint _inMessagingSend = 0;

        /// <summary>
        /// Raised by propagateTransactionContext and reset to false at every MethodBegin, so a
        /// request from an earlier send never carries into a new one.
        /// </summary>
        [ThreadStatic]
        private static bool _shouldPropagateCorrelation = false;

        [ThreadStatic]
        private static MessagingResolver _resolver;

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor,
            object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.MessagingSendInterceptor);
        }

        public override string getName() { return Name; }

        public override string getDescription() { return "Messaging exit send Interceptor"; }

        public string TransactionName { get; set; }

        public bool IsExit => true;
        
        /// <summary>
        /// The resolver is cached per thread. The first invokedObject seen is used until MethodEnd
        /// clears it on the tracked path.
        /// </summary>
        protected internal MessagingResolver GetResolver(object invokedObject)
        {
            return _resolver ?? (_resolver = new MessagingResolver(invokedObject));
        }

        public static bool IsCorrelatedUpstream
        {
            get { return _isCorrelatedUpstream; }
            set { _isCorrelatedUpstream = value; }
        }

        /// <summary>
        /// Both checks are needed because the flag is not cleared at end. For example, after one
        /// send the flag may still be true, but the counter is back to 0, so this returns false and
        /// no header is added outside a send.
        /// </summary>
        public static bool IsShouldPropagateCorrelation()
        {
            return _shouldPropagateCorrelation && _inMessagingSend != 0;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // The flag is reset before tracking starts, so only this send's correlation hook can
            // raise it.
            _shouldPropagateCorrelation = false;
            
            _inMessagingSend++;

            
            // Upstream correlation is checked before tracking. When it is found, the send returns
            // null state and is neither timed nor correlated.
            IsCorrelatedUpstream = NServiceBusResolver.HasUpstreamCorrelation(null);
            
            if (IsCorrelatedUpstream)
            {
                return null;
            }
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The decrement comes first on both paths, which keeps the counter balanced with
            // MethodBegin even when tracking was skipped.
            _inMessagingSend--;

            // Matches the early return in MethodBegin: no tracked begin happened, so no tracked
            // end is made. The flag is cleared for the next call.
            if (IsCorrelatedUpstream)
            {
                IsCorrelatedUpstream = false;
                return;
            }
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // The resolver is cleared after the tracked end, so the next send builds its resolver
            // from its own invoked object.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            exitCallDetail.setDetailString(GetResolver(invokedObject).GetDestination(invokedObject));
        }
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(invokedObject);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Correlation happens at begin only. getHeaderCarrier returns null because the header
            // is written by MessagingSendHeaderInterceptor, not through a carrier.
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return null;
        }
        protected internal override void propagateTransactionContext(object invokedObject, string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context, int transformationId)
        {
            // This override only records that propagation is wanted. The actual header is added by
            // MessagingSendHeaderInterceptor while this send is in progress.
            _shouldPropagateCorrelation = true;
        }
        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.MSMQ;
        }
    }
}
