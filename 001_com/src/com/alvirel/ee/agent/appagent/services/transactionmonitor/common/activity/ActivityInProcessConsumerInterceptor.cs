/*
 * Continues a transaction on the consumer side, within the same process, when an instrumented
 * method begins. It extracts a payload from the call, looks up the correlation info stored for
 * that payload, tags it with the ADD id for the activity name and hands it to the transaction
 * monitor before the base interceptor begins the method. The object returned from begin is the
 * state that end receives: null, a private marker for a transient BT with no correlation, or a
 * byte in which value 1 marks ownership of the request context and value 2 ownership of the
 * transaction context. End clears the transient flag, may reset unused in-process correlation
 * info, ends the E2E latency segment and reports its metrics, then delegates to the base. The
 * consumer configuration and the self-monitoring manager are fetched lazily and cached in fields.
 */
using System;
using System.Runtime.CompilerServices;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.e2elatency;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.selfmonitoring;
using dagger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    public class ActivityInProcessConsumerInterceptor : AInProcessConsumerInterceptor
    {
        private const string NAME = "com.alvirel.ActivityInProcessConsumerInterceptor";
        private const string DESC = "activity.ActivityInProcessConsumerInterceptor";

        /// <summary>
        /// Resolved through get() on each use; every method here reaches the transaction monitor
        /// through it.
        /// </summary>
        protected internal readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;
        /// <summary>
        /// Maps an activity name to its ADD id; a null id makes begin disable downstream detection
        /// instead of continuing the transaction.
        /// </summary>
        private readonly AsyncCorrelationADDRepository asyncCorrelationADDRepository;
        /// <summary>
        /// Filled by getAgentSelfMonitoringManager on its first call.
        /// </summary>
        private AgentSelfMonitoringManager agentSelfMonitoringManager;
        /// <summary>
        /// Stays null until the first begin or end call reads it from the service component.
        /// </summary>
        private ActivityInProcessConsumerConfiguration activityInProcessConsumerConfiguration;

        public ActivityInProcessConsumerInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService,
            AsyncCorrelationADDRepository asyncCorrelationADDRepository)
        {
            this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
            this.transactionMonitoringService = transactionMonitoringService;
            activityInProcessConsumerConfiguration = null;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getActivityConsumerInProcessTransactionContinuationInterceptorId();
        }

        public override string getName()
        {
            return NAME;
        }

        public override string getDescription()
        {
            return DESC;
        }

        /// <summary>
        /// The steps run in a fixed order: thread exclusion, instrumentation point validation,
        /// payload extraction, the existing-CTC check, then correlation lookup. Each early exit
        /// returns null, so no continuation is started.
        /// </summary>
        public override object onMethodBeginTracked(Object invokedObject, String className, String methodName, Object[] paramValues, int transformationId)
        {
            var isDebug = logger.IsDebugEnabled;

            // Excluded threads return before any context lookup, so nothing is consumed or started
            // for them.
            if (CustomActivityUtil.isExcludedThread())
            {
                if (isDebug)
                {
                    logger.Debug($"Custom activity excluded from tracking: {className}#{methodName}");
                }
                return null;
            }

            // Looked up by transformation id; it supplies the validator config, payload pointer,
            // naming rules and key comparison type used below.
            var activityContext = getCustomActivityContext(transformationId);

            if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject,
                    className, methodName, paramValues, null, null))
            {
                if (isDebug)
                {
                    logger.Debug("Instrumentation point validation failed. No continuing transaction will be started");
                }
                return null;
            }

            // A null payload ends the call with null state, so no lookup runs and nothing is
            // removed from the correlation store.
            var payload = extractPayload(activityContext, invokedObject, className, methodName, paramValues,
                transformationId);

            if (payload == null)
            {
                if (isDebug)
                {
                    logger.Debug($"payload is null at {className}#{methodName}");
                }
                return null;
            }


            if (isDebug)
            {
                logger.Debug($"payload extracted {descriptionOf(payload)} at {className}#{methodName}");
            }

            var TransactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            // Read once and cached; end fills the same field if begin has not.
            if (activityInProcessConsumerConfiguration == null)
            {
                var container = getServiceComponent();
                activityInProcessConsumerConfiguration = container?.activityInProcessConsumerConfiguration();
            }


            // When a current transaction already exists and the consumer is not enabled alongside
            // it, no continuation starts; shouldConsumePayloadOnLookup decides whether the stored
            // correlation for the payload is also removed.
            if (!activityInProcessConsumerConfiguration.isConsumerEnabledWhenCtcPresent() &&
                TransactionMonitor.getCurrentTransaction() != null)
            {
                if (activityContext.shouldConsumePayloadOnLookup())
                {
                    CustomActivityUtil.removeInstanceForCorrelation(TransactionMonitor, payload,
                        activityContext.getKeyComparisonType());
                    logger.Debug("CTC is available, so remove CorrelationInfo and return");
                }
                else
                {
                    logger.Debug("CTC is available, do not consume payload and return");
                }

                return null;
            }


            // Exception and return value are passed as null because the intercepted method has not
            // run yet.
            var correlationInfo =
                findCorrelationInfoUsingPayload(activityContext, invokedObject, payload, className, methodName,
                    paramValues, null, null);

            var insideTransient = false;
            // A transient wrapper is unwrapped and marks the BT context as inside a transient BT;
            // insideTransient lets any later null result undo that flag.
            if (correlationInfo is TransientTransactionIdentificationContextWrapper wrapper)
            {
                correlationInfo = wrapper.getInnerTransactionIdentificationContext();
                TransactionMonitor.getBTContext().setInsideTransientBT(true);
                insideTransient = true;
                if (correlationInfo == null)
                {
                    logger.Debug("transient bt no correlation found");
                    // Returned instead of null so that the transient flag stays set while the
                    // method runs.
                    return TRANSIENT_MARKER;
                }
            }

            if (isDebug)
            {
                logger.Debug($"Found correlationInfo : {descriptionOf(correlationInfo)}\nwith payload {descriptionOf(payload)}");
            }

            if (correlationInfo != null)
            {
                // The name built from the context's naming rules is the key for the ADD id lookup.
                var name = CustomActivityUtil.getName(invokedObject, className, methodName, paramValues,
                    activityContext.getNamingRules());
                if (isDebug)
                {
                    logger.Debug($"Found name : {name}");
                }

                var addId = asyncCorrelationADDRepository.getRegisteredIdOrQueueForRegistration(name);
                if (addId != null)
                {
                    // String correlation info is treated as a correlation header; any other type
                    // is cast to ITransactionContinuationInfo, so the lookup has to return one of
                    // these two kinds.
                    if (ReflectionUtility.getClassName(correlationInfo).Equals("java.lang.String"))
                    {
                        var transactionCorrelationHeader = (string)correlationInfo;
                        // When this check returns true, the branch falls through to the null
                        // return at the end of the method.
                        if (!CustomActivityUtil.checkAndDisableDownStreamTxDetection(transactionCorrelationHeader,
                                TransactionMonitor, logger))
                        {
                            // Update the correlation info with addID for downstream correlation
                            transactionCorrelationHeader =
                                CustomActivityUtil.updateCorrelationInfoWithAddId(addId, transactionCorrelationHeader);

                            if (isDebug)
                            {
                                logger.Debug($"found correlation header {transactionCorrelationHeader}");
                            }

                            // The header carrying the ADD id is registered for self-cleanup before
                            // the base interceptor begins the method.
                            TransactionMonitor.setUpCorrelationSelfCleanup(
                                CorrelationHeaders.create(transactionCorrelationHeader));
                            return clearTransientOnNull(setupAffinityAndCallOnMethodBegin(invokedObject, className, methodName, paramValues,
                                transformationId, isDebug, activityContext), insideTransient);
                        }
                    }
                    else
                    {
                        var transactionContinuationInfo = (ITransactionContinuationInfo)correlationInfo;
                        if (!CustomActivityUtil.checkAndDisableDownStreamTxDetection(transactionContinuationInfo, logger,
                                TransactionMonitor))
                        {
                            CustomActivityUtil.updateCorrelationInfoWithAddId(addId, transactionContinuationInfo,
                                TransactionMonitoringService.getComponentIDString());
                            TransactionMonitor.setUpInProcessCorrelation(transactionContinuationInfo);
                            var onMethodBeginTrackedReturn = setupAffinityAndCallOnMethodBegin(invokedObject, className,
                                methodName, paramValues, transformationId, isDebug,
                                activityContext);
                            // Example: a result of 1 (affinity only) gives 1 & 2 = 0, so the
                            // continuation info is abandoned; a result of 3 keeps it because a CTC
                            // was created here.
                            if (onMethodBeginTrackedReturn == null
                                || (onMethodBeginTrackedReturn.Value & 2) == 0 // not own CTC
                               )
                            {
                                abandon(transactionContinuationInfo);
                                if (isDebug)
                                {
                                    logger.Debug($"no ctc created, abandon continuation info {descriptionOf(transactionContinuationInfo)}");
                                }
                            }

                            return clearTransientOnNull(onMethodBeginTrackedReturn, insideTransient);
                        }
                        else
                        {
                            abandon(transactionContinuationInfo);
                            if (isDebug)
                            {
                                logger.Debug($"downstream tx detection disabled, abandon continuation info {descriptionOf(transactionContinuationInfo)}");
                            }
                        }
                    }
                }
                else
                {
                    // Without an ADD id, a segment-origin continuation is disposed and downstream
                    // detection is turned off; control then reaches the final null return.
                    if (correlationInfo is ITransactionContinuationInfo info)
                    {
                        abandon(info);
                    }

                    CustomActivityUtil.disableDownStreamTransactionDetection(
                        $"Could not find addId for name [{name}]. Disabling downstream transaction detection",
                        TransactionMonitor, logger);
                }
            }


            // Also reached when no correlation info was found; clears the transient flag if it was
            // set above.
            return clearTransientOnNull(null, insideTransient);
        }

        /// <summary>
        /// End clears the transient flag only for a non-null state, so a null begin result must
        /// clear it here or the flag would remain set on the BT context.
        /// </summary>
        private object clearTransientOnNull(object result, bool insideTransient)
        {
            if (result == null && insideTransient)
            {
                transactionMonitoringService.get().getTransactionMonitorInstance().getBTContext().setInsideTransientBT(false);
            }
            return result;
        }

        protected internal virtual CustomActivityContext getCustomActivityContext(int transformationId)
        {
            return CustomActivityUtil.getActivityContext(transactionMonitoringService.get().getTransactionMonitorInstance(),
                transformationId);
        }

        /// <summary>
        /// Sets up affinity before calling the base begin, then merges the ownership bits. Example:
        /// the base returns 2 and affinity was set, so (2 | 1) = 3 goes through
        /// getContextOwnershipState; if the base returns null with affinity set, 0 | 1 = 1 is used.
        /// Without affinity, the base result is returned unchanged and may be null.
        /// </summary>
        private byte? setupAffinityAndCallOnMethodBegin(Object invokedObject,
                                                        string className,
                                                        string methodName,
                                                        object[] paramValues,
                                                        int transformationId,
                                                        bool isDebug,
                                                        CustomActivityContext activityContext)
        {
            TransactionMonitor TransactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            var setAffinity = Affinities.setUpAffinity(true, activityContext, activityContext.getLinkedContext(),
                    TransactionMonitor);
            var onMethodBeginTrackedReturn = (byte?)base.onMethodBeginTracked(invokedObject, className, methodName,
                paramValues, transformationId);
            if (isDebug)
            {
                // get current tx and log
                ICurrentTransactionContext ctx =
                    TransactionMonitor.getCurrentTransaction();
                if (ctx != null && ctx.isContinuingTransaction())
                {
                    logger.Debug($"Started continuing transaction : {descriptionOf(ctx)}");
                }
            }
            if (setAffinity)
            {
                onMethodBeginTrackedReturn = ATransactionEntryPointInterceptor.getContextOwnershipState((byte)((onMethodBeginTrackedReturn ?? 0) | 1));
            }

            return onMethodBeginTrackedReturn;
        }

        /// <summary>
        /// Dispose the segment task of the continuation info when it is a segment origin.
        /// </summary>
        private void abandon(ITransactionContinuationInfo continuationInfo) {
            // Only segment-origin info has a segment task disposed here; other continuation types
            // are left as they are.
            if(continuationInfo is SegmentOriginInfo info) {
                transactionMonitoringService.get().getTransactionMonitorInstance().getSegmentManager().disposeTask(info);
            }
        }

        /// <summary>
        /// Virtual so the injector source can be replaced; begin and end call it only while the
        /// cached configuration is null.
        /// </summary>
        protected internal virtual ServiceComponent getServiceComponent()
        {
            return LifeCycleManager.getInjector();
        }

        /// <summary>
        /// Runs after the intercepted method and receives begin's state. The transient flag and the
        /// correlation info are reset before the E2E segment is ended and its metrics are reported,
        /// and the base end runs last.
        /// </summary>
        public virtual void onMethodEndTracked(Object state, Object invokedObject, String className, String methodName,
                                   Object[] paramValues, Exception thrownException, Object returnValue, int transformationId)
        {
            TransactionMonitor TransactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            IBTContext btContext = ((ITransactionMonitor)TransactionMonitor).getBTContext();
            bool isDebug = logger.IsDebugEnabled;
            if (isDebug)
            {
                ICurrentTransactionContext ctx =
                    btContext.getCurrentTransaction();
                if (ctx != null && ctx.isContinuingTransaction())
                {
                    logger.Debug($"Ending continuing transaction : {ctx}");
                }
            }

            // Any non-null state, whether a byte or the transient marker, means begin started a BT
            // or found correlation.
            if (state != null) {    //bt started or correlationFound
                btContext.setInsideTransientBT(false);
            }
            
            // Read once here; the segment end and the metric report below use this reference even
            // if the BT context entry is reset to null in between.
            TransactionIdentificationContext windowsTxId =
                (TransactionIdentificationContext)(object)btContext.getInProcessCorrelationInfo();

            if (activityInProcessConsumerConfiguration == null) {
                var container = getServiceComponent();
                activityInProcessConsumerConfiguration = container?.activityInProcessConsumerConfiguration();
            }

            // Example: the info exists with a BtID of 0, meaning no transaction was created for
            // it, so the BT context entry is cleared while the local reference is kept for segment
            // reporting.
            if (activityInProcessConsumerConfiguration != null && activityInProcessConsumerConfiguration.isResetEnabled()) {
                if (windowsTxId != null  //correlation info is generated
                    && windowsTxId.getBtID() == 0) { //the transaction corresponding to it is not generated
                    btContext.setInProcessCorrelationInfo(null); //reset it to null
                }
            }

            // With no current transaction but correlation info present, the info is cleared only
            // if this call owns the request context and identification is disabled on it.
            if (btContext.getCurrentTransaction() == null
                    && windowsTxId != null
                ) {
                ICurrentRequestContext requestContext = btContext.getCurrentRequestContext();
                // Only a byte state is checked here; null or the transient marker counts as not
                // owning the request context. Bit 1 means this call owns the
                // current request context.
                if (requestContext != null && state is byte ownState && (ownState & 1 /*own CRC*/) > 0) {
                    if (requestContext.isTransactionIdentificationDisabled()) {
                        if (isDebug) {
                            logger.Debug($"transaction continuation info reset due to transaction identification disabled {btContext.getInProcessCorrelationInfo()}");
                        }
                        btContext.setInProcessCorrelationInfo(null);
                    } else if (isDebug) {
                        logger.Debug("no ctc but bt continuation info was created, not reset due to transaction detection not disabled.");
                    }
                } else if (isDebug) {
                    logger.Debug("not ctc but bt continuation info was created, not reset due to not own crc.");
                }
                
            }

            // May be null at this point; it is passed to endSegment, whose success flag drives the
            // metric report.
            ICurrentTransactionContext backendContext = btContext.getCurrentTransaction();
            AsyncMetricReporter asyncMetricReporter =
                ((ITransactionMonitor)TransactionMonitor).getAsyncMetricReporter();
            bool success = E2ELatencyUtil.endSegment(logger, windowsTxId,
                backendContext, asyncMetricReporter);
            E2ELatencyUtil.reportSegmentMetrics(windowsTxId, asyncMetricReporter, success);
            base.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
        }

        /// <summary>
        /// Fetched from the transaction monitor on the first call and reused afterward.
        /// </summary>
        public virtual AgentSelfMonitoringManager getAgentSelfMonitoringManager()
        {
            if (agentSelfMonitoringManager == null)
            {
                agentSelfMonitoringManager =
                    transactionMonitoringService.get().getTransactionMonitorInstance().getAgentSelfMonitoringManager();
            }

            return agentSelfMonitoringManager;
        }

        /// <summary>
        /// Reads the payload through the context's payload pointer config, with a null return value
        /// because extraction happens at method begin.
        /// </summary>
        protected internal override object extractPayload(CustomActivityContext activityContext, object invokedObject, string className,
                                         string methodName, object[] paramValues, int transformationId)
        {
            return InstrumentationPointUtil
                .extractObjectForMethod(invokedObject, className, methodName, paramValues,
                    (object)null, activityContext.getPayloadPointerConfig());
        }

        protected internal override object findCorrelationInfoUsingPayload(CustomActivityContext activityContext, object invokedObject,
                                                     object payload, string className, string methodName,
                                                     object[] paramValues, Exception thrownException, object returnValue)
        {
            // With consume-on-lookup, the payload is removed from the self-monitoring manager
            // before the lookup runs.
            if (activityContext.shouldConsumePayloadOnLookup())
            {
                getAgentSelfMonitoringManager().removePayload(payload);
            }

            TransactionMonitor TransactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            return CustomActivityUtil.findCorrelationInfoUsingPayload(activityContext, invokedObject, payload, className, methodName, paramValues,
                null, null, TransactionMonitor, logger);
        }


        public override int getPriority()
        {
            return 10000;
        }

        public override string getLoggerName()
        {
            return "com.alvirel.tm.correlation.customactivity.ActivityInProcessConsumerInterceptor";
        }

        /// <summary>
        /// A shared sentinel returned from begin. It is non-null but not a byte, so end clears the
        /// transient flag without triggering the ownership-based reset.
        /// </summary>
        private static readonly object TRANSIENT_MARKER = new object();

    }
}
