/*
 * Reports IBM XMS calls as JMS exit calls and carries the correlation header as a message
 * property. MethodBegin and MethodEnd forward to the tracked begin and end with transformation id
 * -1. The base class then calls back for a fresh exit call, the per-thread resolver, the carrier,
 * the header value and the snapshot destination. The carrier is chosen by argument count in
 * GetMessage, and the header is written by calling SetObjectProperty through reflection. A failure
 * in either step is logged as an error and swallowed. The header comes from the static
 * TransactionCorrelator, which gives a disabling header when there is no context.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using ContextStoreValue = System.Object;
using AlviRel.Agent.Interceptors.BackendResolvers;

namespace AlviRel.Agent.Interceptors
{
    internal class IBMXMSExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        public const string Name = "IBM XMS Exit";
        /// <summary>
        /// This is the method name invoked by reflection on the carrier, with the parameter types
        /// (string, object).
        /// </summary>
        private const string JMSSetObjectProperty = "SetObjectProperty";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.IBMXMSExitInterceptor");

        /// <summary>
        /// Builds a new exit call every time, with no duplicate check.
        /// </summary>
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, Object invokedObject, System.String className, System.String methodName, Object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.IBMXMSExitInterceptor);
        }


        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "IBM XMS Exit Interceptor";
        }



        public string InterceptorName =>
          Name;

        public object MethodBegin(MethodExecutionEnv env) {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName,
                MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env) {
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
        /// This per-thread slot is filled by GetResolver and cleared at the end of each MethodEnd.
        /// </summary>
        [ThreadStatic]
        private static IBMXMSResolver _resolver;


        protected internal IBMXMSResolver GetResolver()
        {
            return _resolver ?? (_resolver = new IBMXMSResolver());
        }
        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues,
          Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            // Ignores all arguments and returns this thread's cached resolver.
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
        /// An unsupported argument count makes GetMessage throw. The exception is logged here and
        /// null is returned instead of failing the intercepted call.
        /// </summary>
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues,
          object returnValue)
        {
            try
            {
                return GetMessage(paramValues);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Problem retrieving header carrier: {e.Message}");
            }
            return null;
        }


        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // A null context yields the disabling header rather than an exception. Otherwise the
            // header is built from the context and its current exit call.
            return context == null ? TransactionCorrelator.getDisablingCorrelationHeader() :
              TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall());
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            try
            {
                // The two listed parameter types select SetObjectProperty(string, object) on the
                // carrier. Any exception is caught, so a failed write only logs an error.
                ReflectionUtility.invokeSimpleMethodGetter(carrier, JMSSetObjectProperty,
                    new[] {typeof (string), typeof (Object)}, new object[] {headerName, headerValue});
            }
            catch (Exception e)
            {
                Log.Error(e, $"Problem setting header {headerName}: {e.Message}");
            }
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

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.JMS;
        }

        /// <summary>
        /// Argument counts of 1 and 4 put the message first, and counts of 2 and 5 put it second.
        /// Any other count, such as 3 or 0, throws ArgumentException, which getHeaderCarrier logs
        /// before returning null.
        /// </summary>
        private object GetMessage(Object[] paramValues)
        {
            switch (paramValues.Length)
            {
                case 1:
                case 4:
                    return paramValues[0];

                case 2:
                case 5:
                    return paramValues[1];
            }
            throw new ArgumentException("invalid number of parameters");

        }
    }
}
