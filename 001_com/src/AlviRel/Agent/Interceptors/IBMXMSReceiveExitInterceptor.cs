/*
 * Times a message-receive call as a JMS-type exit call and reports its metrics, taking the backend
 * identity from the message that the call returns. MethodBegin and MethodEnd pass each call to the
 * base class's tracked begin and end. Because the resolver is built from the returned message,
 * host resolution waits until method end. A per-thread resolver is created on first use and
 * cleared once the call is finished, so the next receive on the thread starts fresh. No
 * correlation header is read or written in either phase.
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
    class IBMXMSReceiveExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "IBM XMS Receive Exit";

        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.IBMXMSExitInterceptor");

        /// <summary>
        /// One resolver per thread. It lives from the first GetResolver call until MethodEnd resets
        /// it, so calls on other threads never see it.
        /// </summary>
        [ThreadStatic]
        private static IBMXMSIMessageResolver _resolver;

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor,
            object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.IBMXMSReceiveExitInterceptor);
        }

        public override string getName() { return IBMXMSReceiveExitInterceptor.Name; }

        public override string getDescription() { return "IBM XMS Receive Exit Interceptor"; }

        public string InterceptorName
        {
            get { return IBMXMSReceiveExitInterceptor.Name; }
        }


        public object MethodBegin(MethodExecutionEnv env)
        {
            // Parameters are converted before they are passed on. This method and MethodEnd both
            // pass -1 as the transformation id.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // The reset comes after the tracked end, so any resolver lookups made during the end
            // reuse one instance. It also keeps the next call on this thread from seeing this
            // call's message.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return false;
        }
        /// <summary>
        /// Host resolution runs at end because the resolver is built from the returned message,
        /// which does not exist yet at method begin.
        /// </summary>
        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return true;
        }
        /// <summary>
        /// The resolver is cached on first call: whichever returnValue arrives first is wrapped.
        /// Later calls on the same thread get that same resolver and ignore their argument until
        /// MethodEnd clears it.
        /// </summary>
        protected internal IBMXMSIMessageResolver GetResolver(object returnValue)
        {
            return _resolver ?? (_resolver = new IBMXMSIMessageResolver(returnValue));
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(returnValue);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail is the destination that the resolver reads from the invoked
            // object.
            exitCallDetail.setDetailString(GetResolver(returnValue).GetDestination(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.JMS;
        }
        /// <summary>
        /// Neither phase takes part in transaction correlation, so getHeaderCarrier below supplies
        /// no carrier.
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
    }
}
