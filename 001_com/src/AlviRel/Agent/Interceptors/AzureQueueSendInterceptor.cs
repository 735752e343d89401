/*
 * Records sending a message to an Azure queue as a JMS exit call. MethodBegin and MethodEnd
 * forward to the tracked base methods with converted parameters and transformation id -1. The
 * backend is resolved at method begin through a per-thread AzureQueueResolver, which GetResolver
 * creates on demand and MethodEnd discards. Correlation is off at both begin and end and no header
 * carrier is returned, so nothing is attached to the outgoing message. The snapshot detail is the
 * resolver's destination for the invoked object.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class AzureQueueSendInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "Azure Queue Send Exit";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AzureQueueSendInterceptor");
        /// <summary>
        /// Thread-static, so each thread has its own resolver; it stays null until GetResolver
        /// first runs on that thread.
        /// </summary>
        [ThreadStatic]
        private static AzureQueueResolver _resolver = null;

        public string TransactionName { get; set; }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureQueueSendInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Azure Queue Send Exit Interceptor";
        }

        /// <summary>
        /// Hides the base member with new, so only access through this type sees true.
        /// </summary>
        public new bool IsExit => true;

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace("Azure Queue Send Exit transaction started");
            // Parameters pass through ConvertParameters, and -1 is used instead of the
            // environment's transformation context id.
            return this.onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            Log.Trace("Azure Queue Send Exit transaction ended");
            this.onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // Cleared after the exit call ends, so the next send on this thread gets a new
            // resolver.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Asks for the backend to be resolved when the call begins.
            return true;
        }

        /// <summary>
        /// Creates the resolver on first use on a thread and reuses it until MethodEnd clears it.
        /// </summary>
        protected internal AzureQueueResolver GetResolver() => _resolver ?? (_resolver = new AzureQueueResolver());

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver();
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Correlation is disabled here and in the end check below, and together with the null
            // header carrier, no correlation data is sent.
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
            // The destination comes from the same per-thread resolver used for backend resolution.
            exitCallDetail.setDetailString(GetResolver().GetDestination(invokedObject));
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.JMS;
        }
    }
}
