/*
 * Sets up in-process correlation when a custom activity producer method is called. Each callback
 * first filters out excluded threads and failed instrumentation-point validation, then extracts a
 * payload from the call. Only when the call phase (begin or end) matches the activity's
 * configuration does it go further: it either writes correlation info into the payload or tracks
 * the current transaction against it. incrementCorrelationCount enforces a per-transaction cap on
 * in-process segments. On hitting the cap, logAsyncLimitMessageIfNeeded warns once per transaction
 * id, using the loggedAsyncLimits map that all calls on this instance share. The transaction
 * monitor is fetched through the lazy service handle inside each method; only the self-monitoring
 * manager is cached.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.e2elatency;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.util.selfmonitoring;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    /// <summary>
    /// An interceptor implementing <seealso cref="CustomActivityInProcessProducer"/>
    /// callback.
    /// </summary>
    public class ActivityInProcessProducerInterceptor : AInProcessProducerInterceptor
    {
        /// <summary>
        /// Name of the interceptor
        /// </summary>
        private const string NAME = "com.alvirel.ActivityInProcessProducerInterceptor";
        /// <summary>
        /// Description of the interceptor.
        /// </summary>
        private const string DESC = "activity.ActivityInProcessProducerInterceptor";
        // logger ------------------------
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.customactivity.ActivityInProcessProducerInterceptor");

        /// <summary>
        /// Handle to transaction monitor service to access transaction monitor
        /// runtime.
        /// </summary>
        protected internal readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;
        /// <summary>
        /// Instance of <seealso cref="AgentSelfMonitoringManager"/> so that instrumentation point payload
        /// collection feature could be invoked. Value is lazy loaded, instance of which is obtained
        /// from transaction monitor instance.
        /// </summary>
        private AgentSelfMonitoringManager agentSelfMonitoringManager = null;

        /// <summary>
        /// Ids of the transactions for which the async segment limit message has already been logged.
        /// </summary>
        private readonly ADConcurrentHashMap<System.Nullable<long>, ADBoolean> loggedAsyncLimits = new ADConcurrentHashMap<System.Nullable<long>, ADBoolean>();

        /// <summary>
        /// Create an instance of the intercept.
        /// </summary>
        /// <param name="transactionMonitoringService"> handle for transaction monitoring service. </param>
        public ActivityInProcessProducerInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService)
        {
            // Only the lazy handle is stored here; the service is first resolved when a callback
            // needs the transaction monitor.
            this.transactionMonitoringService = transactionMonitoringService;
        }

        /// <summary>
        /// Returns false whenever nothing was set up: excluded thread, failed validation, null
        /// payload, no transaction, segment cap reached, payload already tracked, or no
        /// identification context. Returns true both after a successful setup and when the call
        /// phase does not match the configured phase.
        /// </summary>
        protected internal override bool setUpInProcessCorrelationInfo(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, System.Exception throwable, object returnValue, bool onMethodEnd, int transformationId)
        {
            // The debug flag is read once, so every debug message in this call follows the same
            // decision; trace logging for validation is checked on its own.
            bool isDebugEnabled = this.getLogger().IsDebugEnabled;

            // This local hides the static logger field, so every log call below goes through the
            // overridable getLogger().
            ILogger logger = this.getLogger();
            // Excluded threads are turned away before the transaction monitor is even resolved.
            if (CustomActivityUtil.isExcludedThread())
            {
                if (isDebugEnabled)
                {
                    logger.Debug($"Custom activity excluded from tracking: {className}#{methodName}");
                }

                return false;
            }

            TransactionMonitor txMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();

            // Captured early because it changes later rules: without a current transaction, only a
            // transient BT may continue, and inside a transient BT the segment cap is not applied.
            bool insideTransientBT = txMonitor.getBTContext().isInsideTransientBT();

            // This check uses the instrumentation-point validator; the separate correlation-point
            // validator config is fetched later and handed to the helpers.
            if (!CustomActivityUtil.isValid(activityContext.getInstrumentationPointValidatorConfig(), invokedObject, className, methodName, paramValues))
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace($"InstrumentationPoint validation failed. No in process correlation will be setup at {className}#{methodName}");
                }

                return false;
            }

            // The payload is extracted on both begin and end callbacks, before the phase check, so
            // a null payload rejects the call in either phase.
            object payload = this.extractPayload(activityContext, invokedObject, className, methodName, paramValues, returnValue, transformationId);
            if (payload == null)
            {
                if (isDebugEnabled)
                {
                    logger.Debug($"Payload is null at {className}#{methodName}");
                }

                return false;
            }

            if (isDebugEnabled)
            {
                logger.Debug($"payload extracted {descriptionOf(payload)} at {className}#{methodName}");
            }
            // Passes only when the configured phase equals this call's phase. With apply-on-end
            // true, only the end callback correlates; with it false, only the begin callback does.
            // A mismatch skips to the final return true with nothing set up.
            if ((activityContext.isApplyInstrumentationOnMethodEnd() && onMethodEnd) || (!activityContext.isApplyInstrumentationOnMethodEnd() && !onMethodEnd))
            {
                ICurrentTransactionContext currentContext = txMonitor.getCurrentTransaction();
                // With no current transaction outside a transient BT there is nothing to correlate
                // with; the exception is created only to give the debug log a call chain and is
                // not thrown.
                if (currentContext == null && !insideTransientBT)
                {
                    if (isDebugEnabled)
                    {
                        System.Exception e = new System.Exception("Stack trace for unconfigured transaction");
                        logger.Debug(e, "No BT currentContext, try configuring a custom entry point.  Call chain:");
                    }

                    return false;
                }

                ValidatorConfig correlationPointValidatorConfig = activityContext.getCorrelationPointValidatorConfig();

                // With a payload operation config, correlation info is written into the payload
                // itself. Otherwise the current transaction is tracked for the payload and looked
                // up by the activity's key comparison type.
                if (activityContext.hasPayloadOperationConfig())
                {
                    // Decoration needs a real transaction, so a transient BT with no current
                    // context is rejected here even though it passed the earlier null check.
                    if(insideTransientBT && currentContext == null)
                    {
                        return false;
                    }

                    // The segment slot is claimed before decorating; on refusal nothing is
                    // decorated and the once-per-transaction warning is attempted.
                    if (!incrementCorrelationCount(insideTransientBT, currentContext, txMonitor))
                    {
                        if (currentContext != null)
                        {
                            logAsyncLimitMessageIfNeeded(currentContext, txMonitor);
                        }

                        if (isDebugEnabled)
                        {
                            logger.Debug($"Disabling further correlation using payload decoration, number of in-process segments more than {txMonitor.getMaxInProcessCorrelation()}");
                        }

                        return false;
                    }

                    // Stack collection runs only with a real current transaction, and only after
                    // the cap check has succeeded.
                    if (currentContext != null)
                    {
                        txMonitor.getBTContext().getAnalyticsAutoDataCollector().collectStackTrace();
                    }

                    CustomActivityUtil.decoratePayloadWithInProcessCorrelationInfo(correlationPointValidatorConfig, currentContext, invokedObject, payload, className, methodName, paramValues, throwable, returnValue, activityContext, logger, txMonitor);
                }
                else
                {
                    // Checked before a segment slot is claimed, so a payload that already has
                    // continuation info does not use up the cap.
                    if (this.isContinuationInfoTracked(payload, activityContext.getKeyComparisonType()))
                    {
                        if (isDebugEnabled)
                        {
                            logger.Debug($"Continuation info already tracked, with payload {descriptionOf(payload)}");
                        }

                        return false;
                    }

                    // Same cap rule as the decoration path, but the slot is taken only after the
                    // duplicate check has passed.
                    if (!incrementCorrelationCount(insideTransientBT, currentContext, txMonitor))
                    {
                        if (currentContext != null)
                        {
                           logAsyncLimitMessageIfNeeded(currentContext, txMonitor);
                        }

                        if (isDebugEnabled)
                        {
                            logger.Debug($"Disabling further correlation using payload tracking, number of in-process segments more than {txMonitor.getMaxInProcessCorrelation()}");
                        }

                        return false;
                    }

                    if (currentContext != null)
                    {
                        txMonitor.getBTContext().getAnalyticsAutoDataCollector().collectStackTrace();
                    }

                    // Self-monitoring collection and the actual tracking both happen in this
                    // helper; a null result means no correlation was recorded, and the call
                    // reports false.
                    TransactionIdentificationContext txContext = this.trackInProcessCorreationInfoUsingPayload(correlationPointValidatorConfig, currentContext, activityContext, invokedObject, payload, className, methodName, paramValues, transformationId, throwable, returnValue, insideTransientBT);

                    if (txContext == null)
                    {
                        if (isDebugEnabled)
                        {
                            logger.Debug($"TransactionIdentificationContext is null, with payload {descriptionOf(payload)}");
                        }

                        return false;
                    }
                    else
                    {
                        if (isDebugEnabled)
                        {
                            logger.Debug($"TransactionIdentificationContext created {descriptionOf(txContext)} \nwith payload {descriptionOf(payload)}\nfrom ctc {descriptionOf(currentContext)}");
                        }
                    }

                    // if return value is transaction ID, the exit doesn't need to be setup
                    if (!(txContext is SegmentOriginInfo))
                    {
                        // Whether the transaction is end-to-end-latency defined decides both the
                        // marking here and the timestamp update two lines down.
                        bool isE2ELatencyDefinedTransaction = TransactionMonitorHelper.determineIfETELatencyDefinedTransaction(currentContext);
                        if (isE2ELatencyDefinedTransaction)
                        {
                            TransactionMonitorHelper.markTIContextAsETELatencyTransaction(currentContext, txContext);
                        }

                        // Both helpers may return a timestamp; the checks below decide whether the
                        // new context now holds it.
                        AsyncTimestamp asyncTimestamp = E2ELatencyUtil.updateAsyncTimetamp(currentContext, txContext, logger, txMonitor.getConfigChannel(), TransactionMonitoringService.shouldReportAsyncProcessingTime);
                        ETELatencyTimestamp eteLatencyTimestamp = E2ELatencyUtil.updateETELatencyTimestamp(isE2ELatencyDefinedTransaction, currentContext, txContext, logger, TransactionMonitoringService.getEteLatencyCorrelationDelegator());

                        // The operation count is raised only when the returned timestamp equals
                        // (==) the one the new context holds, so a timestamp not attached to
                        // txContext is left unchanged.
                        if(asyncTimestamp != null && asyncTimestamp == txContext.getAsyncTimestamp())
                        {
                            if (isDebugEnabled)
                            {
                                // RuntimeHelpers.GetHashCode gives the identity hash, ignoring any
                                // GetHashCode override on the invoked object, so log lines can
                                // tell instances apart.
                                int identityHashCode = RuntimeHelpers.GetHashCode(invokedObject);
                                logger.Debug("Adding operation to async timestamp: " + txContext + " for [" + className + "," + identityHashCode + "]");
                            }
                            asyncTimestamp.addOperations(1);
                        }

                        if(eteLatencyTimestamp != null && eteLatencyTimestamp == txContext.getETELatencyTimestamp())
                        {
                            if (isDebugEnabled)
                            {
                                int identityHashCode = RuntimeHelpers.GetHashCode(invokedObject);
                                logger.Debug("Adding operation to E2E timestamp: " + txContext + " for [" + className + "," + identityHashCode + "]");
                            }
                            eteLatencyTimestamp.addOperations(1);
                        }
                        // Runs after both timestamps are updated, for every context that is not a
                        // SegmentOriginInfo.
                        E2ELatencyUtil.associateAsyncConfigWithDownstreamCall(txContext);
                    }
                }
            }
            // Also reached on a phase mismatch, where no correlation step ran.
            return true;
        }

        /// <summary>
        /// Check and obtain instance of <seealso cref="AgentSelfMonitoringManager"/> to support instrumentation
        /// point payload collection automatically.
        /// </summary>
        /// <returns> instance of <seealso cref="AgentSelfMonitoringManager"/> </returns>
        public virtual AgentSelfMonitoringManager getAgentSelfMonitoringManager()
        {
            // The first call resolves the manager through the transaction monitor and caches it;
            // later calls return the cached field.
            if (agentSelfMonitoringManager == null)
            {
                agentSelfMonitoringManager = transactionMonitoringService.get().getTransactionMonitorInstance().getAgentSelfMonitoringManager();
            }
            return agentSelfMonitoringManager;
        }

        /// <summary>
        /// Track the <seealso cref="TransactionIdentificationContext"/> in the thread local.
        /// </summary>
        /// <param name="currentContext"> current context. </param>
        /// <param name="activityContext"> instance of custom activity context </param>
        /// <param name="invokedObject"> invoked object </param>
        /// <param name="payload"> pay load </param>
        /// <param name="className"> class name </param>
        /// <param name="methodName"> method  name </param>
        /// <param name="paramValues"> parameter values </param>
        /// <returns> track in process correlation info using payload </returns>
        protected internal virtual TransactionIdentificationContext trackInProcessCorreationInfoUsingPayload(ValidatorConfig validatorConfig, ICurrentTransactionContext currentContext, CustomActivityContext activityContext, object invokedObject, object payload, string className, string methodName, object[] paramValues, int transformationId, System.Exception throwable, object returnValue, bool insideTransientBT)
        {
            // The payload is reported to self-monitoring before tracking, so it is collected even
            // if tracking then returns null.
            this.getAgentSelfMonitoringManager().collectInstrumentationPointPayload(className, methodName, payload);
            return CustomActivityUtil.trackInProcessCorrelationInfoUsingPayload(validatorConfig, currentContext, activityContext, invokedObject, payload, className, methodName, paramValues, transformationId, throwable, returnValue, insideTransientBT, transactionMonitoringService.get().getTransactionMonitorInstance(), this.getLogger());
        }

        /// <summary>
        /// Check if continuation info is already tracked or not.
        /// </summary>
        /// <param name="payload"> instance of payload </param>
        /// <param name="comparisonType"> payload pointer comparison type </param>
        /// <returns> whether the continuation is tracked or not </returns>
        protected internal virtual bool isContinuationInfoTracked(object payload, KeyComparison? comparisonType)
        {
            // True only when the info found for the payload, using the given comparison type,
            // unwraps to a non-null TransactionIdentificationContext.
            if (CustomActivityUtil.unwrapTransactionIdentificationContext(CustomActivityUtil.locateCorrelationInfo(transactionMonitoringService.get().getTransactionMonitorInstance(), payload, comparisonType)) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Repeat warnings are suppressed per transaction id: an id enters the map only after its
        /// message is sent, so transactions that never hit the cap are never stored.
        /// </summary>
        private void logAsyncLimitMessageIfNeeded(ICurrentTransactionContext ctc, ITransactionMonitor txMonitor)
        {
            // The long id is boxed to a nullable key to match the map's key type.
            long txId = ctc.getTransaction().getId();

            if (!loggedAsyncLimits.containsKey(txId))
            {
                String msg = "BT: " + ctc.getTransactionName() + " has hit the async segment limit of " + txMonitor.getMaxInProcessCorrelation() + " which may result in reduced visibility or new BTs being discovered downstream.";
                //Also log this message to agent.log, so there are no missed messages that lead to an incomplete user experience.
                getLogger().Warn(msg);
                logger.Warn(msg);

                // The same text also goes to the agent event channel with an "Agent Limit Reached:
                // " prefix, through its de-duplicating send.
                transactionMonitoringService.get().getTransactionMonitorInstance().getAgentEventChannel().deDuplicateAndSendAgentEvent("Agent Limit Reached: " + msg);

                loggedAsyncLimits.put(txId, new ADBoolean(true)); //Only add to the map if we print the message, so we stop logging.
            }
        }

        /// <summary>
        /// The activity's payload pointer config chooses which object from the invoked object,
        /// parameters or return value becomes the payload.
        /// </summary>
        protected internal override object extractPayload(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, object returnValue, int transformationId)
        {
            return InstrumentationPointUtil.extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, activityContext.getPayloadPointerConfig());
        }

        /// <summary>
        /// Transient BTs always pass without counting. Otherwise the counter is compared first and
        /// incremented after. With a max of 3, counts 0, 1 and 2 pass and rise to 3; the next call
        /// sees 3 &lt; 3 as false and returns false without incrementing. A null currentContext
        /// cannot reach this point outside a transient BT, because the caller returned false
        /// earlier.
        /// </summary>
        private bool incrementCorrelationCount(bool insideTransientBT, ICurrentTransactionContext currentContext, TransactionMonitor txMonitor)
        {
            if (insideTransientBT)
            {
                return true;
            }

            if (currentContext.getInProcessSegmentsCounter().get() < txMonitor.getMaxInProcessCorrelation())
            {
                currentContext.incrementAndGetInProcessSegmentsCount();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true for every transformation id; the phase that actually correlates is chosen
        /// per activity by isApplyInstrumentationOnMethodEnd in setUpInProcessCorrelationInfo.
        /// </summary>
        protected internal override bool setupCorrelationOnMethodEnd(int transformationId)
        {
            return true;
        }

        /// <summary>
        /// The activity context is looked up in the transaction monitor by transformation id.
        /// </summary>
        protected internal override CustomActivityContext getCustomActivityContext(int transformationId)
        {
            return CustomActivityUtil.getActivityContext(transactionMonitoringService.get().getTransactionMonitorInstance(), transformationId);
        }

        /// <summary>
        /// A subclass can override this to redirect the logging in setUpInProcessCorrelationInfo,
        /// the tracking helper and the first warning in the limit message.
        /// </summary>
        protected internal virtual ILogger getLogger()
        {
            return logger;
        }

        public override int getInterceptorId()
        {
            // The id comes from the boot-time registry.
            return FastInterceptorClassRegistryBoot.getActivityProducerInProcessCorrelationInterceptorId();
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
        /// Parameters are needed on begin, because payload extraction and validation read
        /// paramValues.
        /// </summary>
        public override bool shouldPassParamsToOnMethodBegin()
        {
            return true;
        }

        /// <summary>
        /// The end callback is required so activities configured to apply on method end can
        /// correlate.
        /// </summary>
        public override bool shouldCallOnMethodEnd()
        {
            return true;
        }

        /// <summary>
        /// The return value must reach the end callback because the payload pointer config may
        /// select it.
        /// </summary>
        public override bool shouldPassReturnValueToOnMethodEnd()
        {
            return true;
        }

        /// <summary>
        /// A fixed value, declared virtual rather than overriding a base member.
        /// </summary>
        public virtual int getPriority()
        {
            return 5000;
        }
    }

}
