/*
 * Generic synchronous exit-call interceptor driven by pluggable parts. MethodBegin and MethodEnd
 * hand the call to the tracked base flow, which calls back here. Backend resolution runs the
 * detector at begin on a fresh method context, the exit point's type and name come from the
 * detector, and the snapshot collector, when present, supplies the detail string and named
 * properties. With a correlation setter, the header is produced at begin and written through a
 * method context wrapping the arguments; without one, no correlation happens.
 */
namespace AlviRel.Agent.Interceptors.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AlviRel.Common.Detection;
    using AlviRel.Common.Utilities;

    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

    using AFastTransactionExitPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AFastTransactionExitPointInterceptor;
    using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
    using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
    using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;

    /// <summary>
    /// Reports a blocking backend call as an exit call. A detector supplies the backend identity, a
    /// snapshot collector the details, and the correlation setter, when given, writes the
    /// correlation header into the outgoing call at begin.
    /// </summary>
    internal class CommonSyncBackendDetectionInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        /// <summary>
        /// Supplies the backend identity, the interceptor's name, and the exit point's type and
        /// sub-type names, so it must not be null.
        /// </summary>
        private readonly IBackendDetector _backendDetector;
        /// <summary>
        /// May be null, in which case snapshots get no detail string or properties.
        /// </summary>
        private readonly ISnapshotCollector _snapshotCollector;
        /// <summary>
        /// Null when the two-argument constructor is used, which turns correlation off.
        /// </summary>
        private readonly IBackendCorrelationSetter _backendCorrelationSetter;

        protected CommonSyncBackendDetectionInterceptor(
            IBackendDetector backendDetector,
            ISnapshotCollector snapshotCollector)
        {
            _backendDetector = backendDetector;
            _snapshotCollector = snapshotCollector;
        }

        protected CommonSyncBackendDetectionInterceptor(
            IBackendDetector backendDetector,
            ISnapshotCollector snapshotCollector,
            IBackendCorrelationSetter backendCorrelationSetter)
        {
            _backendDetector = backendDetector;
            _snapshotCollector = snapshotCollector;
            _backendCorrelationSetter = backendCorrelationSetter;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // -1 is passed as the transformation id; none of the overrides here depend on it.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        }

        /// <summary>
        /// The name comes from the detector's runtime type, as for the asynchronous variant.
        /// </summary>
        public override string getName()
        {
            return _backendDetector.GetType().Name;
        }

        public override string getDescription()
        {
            // For example, a detector class named QueueDetector gives "QueueDetector Interceptor".
            return getName() + " Interceptor";
        }

        public override int getInterceptorId()
        {
            // A fixed -1 rather than a registry id, shared by every instance.
            return -1;
        }

        protected internal sealed override string getExitPointName()
        {
            // Sealed, so subclasses cannot change the name; it is always the detector's
            // SubTypeName.
            return _backendDetector.SubTypeName;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            // Null when the detector's TypeName matches no TransactionExitPointType member.
            return EnumUtils.TryGetEnum<TransactionExitPointType>(_backendDetector.TypeName, out var enumType)
                ? (TransactionExitPointType?)enumType
                : null;
        }

        /// <summary>
        /// A plain exit call with no extra state.
        /// </summary>
        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor interceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(interceptor);
        }

        protected internal sealed override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Sealed to true, so every subclass resolves the backend at begin.
            return true;
        }

        protected internal sealed override bool isMetricsReporter()
        {
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues,
            Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            // The detector runs anew for each call; nothing is cached between calls.
            var backend = _backendDetector.Detect(new MethodContext(invokedObject, paramValues, thrownException, returnValue));
            // Type and name are recomputed from the detector, so a TypeName with no matching enum
            // member passes a null type on.
            return new CommonBackendResolver(getExitPointType(), getExitPointName(), backend);
        }

        /// <summary>
        /// The header goes into the outgoing call before it is sent, so correlation happens at
        /// begin only, and only when a correlation setter was given.
        /// </summary>
        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return _backendCorrelationSetter != null;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // The carrier wraps the arguments so the setter can reach the outgoing message; with
            // no setter there is no carrier and nothing to write.
            return _backendCorrelationSetter == null ? (object)null : new MethodContext(invokedObject, paramValues, null, returnValue);
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // With no transaction context a disabling header tells downstream not to correlate.
            return context == null
                ? txMonitor.getTxCorrelator().getDisablingCorrelationHeader()
                : txMonitor.getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // Only carriers built by getHeaderCarrier are acted on; any other object is ignored.
            if (carrier is IMethodContext methodContext)
            {
                // The null-conditional also skips the write if a carrier arrives while no setter
                // is set.
                _backendCorrelationSetter?.SetCorrelationHeader(methodContext, headerName, headerValue);
            }
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // Without a collector the exit call keeps no details.
            if (_snapshotCollector == null)
            {
                return;
            }

            // A fresh context carries the call's outcome, so the collector can use the exception
            // or return value.
            var snapshotInfo = _snapshotCollector.Collect(new MethodContext(invokedObject, paramValues, thrownException, returnValue));
            exitCallDetail.setDetailString(snapshotInfo.DetailsString);

            var properties = new Dictionary<SnapshotProperty, string>();
            // The snapshot info fills an empty map and so decides which properties appear.
            snapshotInfo.AddProperties(properties);

            // Keys are turned into their enum string names so the snapshot receives plain
            // name/value pairs.
            var propertyValues = properties.Select(pair => new com.alvirel.ee.controller.api.dto.NameValuePair(EnumUtils.ToEnumString(pair.Key), pair.Value)).ToArray();
            exitCallDetail.addProperties(propertyValues);
        }
    }
}
