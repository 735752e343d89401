/*
 * Tracks a RabbitMQ publish as an exit call from the current transaction and writes a correlation
 * header onto the outgoing message. When NServiceBus already carries upstream correlation,
 * MethodBegin records that in a thread-static flag and both MethodBegin and MethodEnd skip all
 * tracking. Otherwise the base class correlates at method begin only. It gets its backend resolver
 * from a thread-static RabbitMQResolver built on first use from the parameters, takes the header
 * carrier from the second-to-last parameter, and sets the header in that carrier's header
 * dictionary. The resolver is cleared at both begin and end, so each send on a thread builds its
 * own.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;

using CallType = com.alvirel.ee.controller.api.constants.CallType;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
using System;
using AlviRel.Agent.Interceptors.BackendResolvers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using TransactionIdentificationContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    class RabbitMQExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RabbitMQExitInterceptor");

        /// <summary>
        /// Shared by all threads; after the first failed header write, later failures are not
        /// logged again.
        /// </summary>
        private static bool _dictionaryError = false;

        public const string Name = "RabbitMQ Exit Send";
        /// <summary>
        /// Written by MethodBegin and read by MethodEnd on the same thread, so the begin/end pair
        /// must run on one thread for the skip decisions to match.
        /// </summary>
        [ThreadStatic]
        private static bool _isCorrelatedUpstream;

        /// <summary>
        /// Per-thread resolver for the send in progress; cleared at begin and end so the parameters
        /// of an earlier send are never reused.
        /// </summary>
        [ThreadStatic]
        private static RabbitMQResolver _resolver;

        protected internal override CurrentExitCall
            createCurrentExitCall(IBTContext btContext,
                AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject,
                string className, string methodName, object[] paramValues, int transformationId) =>
            new CurrentExitCall(aFastTransactionExitPointInterceptor);

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.RabbitMQExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "RabbitMQ Exit Send Interceptor";
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.RABBITMQ;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            bool isNsbCorrelation = NServiceBusResolver.HasUpstreamCorrelation(null);
            _isCorrelatedUpstream = isNsbCorrelation;

            if (_isCorrelatedUpstream)
            {
                return null;
            }

            Log.Trace("RabbitMQ Exit Send transaction started");
            // Cleared before tracking starts because GetResolver reuses any instance already
            // present on this thread.
            _resolver = null;
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (_isCorrelatedUpstream)
            {
                return;
            }

            Log.Trace("RabbitMQ Exit Send transaction ended");
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as System.Exception, env.Returnvalue, -1);
            // Cleared only after onMethodEndTracked returns, so anything it reaches through
            // GetResolver still sees this send's resolver.
            _resolver = null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal RabbitMQResolver GetResolver(Object[] paramValues)
        {
            // ??= builds the resolver only when the thread has none, so repeated calls during one
            // send share the instance built from the first paramValues seen.
            return _resolver ??= new(paramValues);
        }

        protected internal override IFastBackendResolver getBackendResolver(Object invokedObject, string className,
            string methodName, object[] paramValues, System.Exception thrownException, object returnValue,
            IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(paramValues);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues,
            object returnValue)
        {
            // The carrier is the second-to-last parameter: with five parameters it is
            // paramValues[3]. With fewer than two there is none, so a debug message is logged and
            // null is returned.
            if (paramValues.Length < 2)
            {
                Log.Debug($"Expected at least 2 parameters in {invokedObject?.GetType()}");
                return null;
            }

            return paramValues[paramValues.Length - 2];
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // The header value is produced by the transaction monitor's correlator for the given
            // transaction context.
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            try
            {
                // RabbitMQResolver finds the carrier's header dictionary, and the indexer adds the
                // header or overwrites an existing value under the same name.
                RabbitMQResolver.GetHeaderDictionary(carrier)[headerName] = headerValue;
            }
            catch (Exception e)
            {
                // Inside this branch _dictionaryError is false, so the message is logged at Warn;
                // setting the flag then silences every later failure in the process.
                if (!_dictionaryError)
                {
                    Log.Log(_dictionaryError ? LogLevel.Trace : LogLevel.Warn, e,
                        "Failure setting correlation header.");
                    _dictionaryError = true;
                }
            }
        }

        protected internal override void addBackendCallDetailsForSnapshot(
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall,
            object invokedObject, string className, string methodName, object[] paramValues,
            System.Exception thrownException, object returnValue,
            com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail string is the destination that the per-thread resolver reports
            // for the invoked object.
            exitCallDetail.setDetailString(GetResolver(paramValues).GetDestination(invokedObject));
        }
    }
}
