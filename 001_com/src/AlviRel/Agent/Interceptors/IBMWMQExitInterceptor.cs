/*
 * Reports IBM MQ calls as .NET messaging exit calls. MethodBegin and MethodEnd forward the
 * intercepted call, with transformation id -1, to the base class's tracked begin and end. The base
 * class calls back for a fresh exit call, the per-thread resolver, the header carrier and the
 * snapshot destination. The static UseJmsCid flag governs correlation. When it is off, no carrier
 * is returned. When it is on, the first argument is the carrier, and the header value is written
 * to its JMSCorrelationID property.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.BackendResolvers;
using ContextStoreValue = System.Object;

namespace AlviRel.Agent.Interceptors
{
    internal class IBMWMQExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        /// <summary>
        /// Static and shared by every instance. It defaults to false, in which case
        /// getHeaderCarrier returns null.
        /// </summary>
        public static bool UseJmsCid;

        public const string Name = "IBMWMQ Exit";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.IBMWMQExitInterceptor");

        /// <summary>
        /// Builds a new exit call on every call, with no check for one already in progress on the
        /// same object.
        /// </summary>
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, Object invokedObject, System.String className, System.String methodName, Object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.IBMWMQExitInterceptor);
        }


        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "IBMWMQ Exit Interceptor";
        }



        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.DOTNETMessaging;
        }



        /// <summary>
        /// This per-thread slot is filled by GetResolver and cleared at the end of each MethodEnd.
        /// </summary>
        [ThreadStatic]
        private static IBMWMQResolver _resolver;

        public object MethodBegin(MethodExecutionEnv env) {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, 
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env) {
            // The `as` cast turns a non-Exception value into null, so the tracked end then sees no
            // failure.
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, 
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);

            _resolver = null; //can be reassigned for each call, so need to reset after each MethodEnd
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }


        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }


        /// <summary>
        /// Ignores all arguments and returns this thread's cached resolver.
        /// </summary>
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues,
          Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver();
        }


        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }



        /// <summary>
        /// With the flag on, the first argument is taken as the message. An empty argument array
        /// throws IndexOutOfRangeException here.
        /// </summary>
        protected internal override ContextStoreValue getHeaderCarrier(object invokedObject, object[] paramValues,
          object returnValue)
        {
            if (!UseJmsCid)
            {
                Log.Debug("Native MQ API transaction propagation not enabled");
                return null;
            }

            return paramValues[0];
        }


        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context) {
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        /// <summary>
        /// headerName is ignored. The value always goes into JMSCorrelationID through a reflector
        /// built over the carrier, with null as its second argument.
        /// </summary>
        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue) {
            Log.Debug("Propagating Correlation header for JMSCorrelationID");

            new IBMWMQMessageReflector(carrier, null).setProperty("JMSCorrelationID", headerValue);
        }
        
        /// <summary>
        /// Creates the resolver only when the thread's slot is empty, so repeated lookups within
        /// one call reuse the same instance.
        /// </summary>
        protected internal IBMWMQResolver GetResolver()
        {
            return _resolver ?? (_resolver = new IBMWMQResolver());
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall,
  object invokedObject, string className,
  string methodName, object[] paramValues,
  Exception thrownException, object returnValue,
  SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail is the destination that the resolver reads from the invoked
            // object.
            exitCallDetail.setDetailString(GetResolver().GetDestination(invokedObject));
        }
    }
}
