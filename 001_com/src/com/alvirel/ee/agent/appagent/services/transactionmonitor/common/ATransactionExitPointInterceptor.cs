/*
 * Turns calls that leave the application into tracked exit calls, producing metrics, error
 * reports, snapshot samples, correlation headers and optional OpenTelemetry client or producer
 * spans. On method begin it reads the current transaction or request context from the transaction
 * monitor, creates or reuses a CurrentExitCall stored on that context, may resolve the backend and
 * inject headers, and opens a span for a new exit call. On method end, only the interceptor that
 * created the exit call stops it, reports time and errors through the static reportTimeTaken
 * overloads and decides which snapshot or query record to keep. A finally block then clears the
 * exit call, ends the span and feeds analytics. Subclasses supply the backend resolver, header
 * carrier, exit point type and the boolean hooks that choose which steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.findentrypoint;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.messagetypes;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;
using com.alvirel.opentelemetry.context.propagation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// This class forms the base functionality for all the transaction exit interceptions.
    /// It implements {@link ATrackedMethodInterceptor} and define methods which are called
    /// while method execution and methods called later.
    /// </summary>
    public abstract class ATransactionExitPointInterceptor : ATrackedMethodInterceptor, ITransactionExitPointInterceptor
    {
        /// <summary>
        /// Shared by every interceptor instance; begin and end read its debug and trace levels
        /// again on each call instead of relying on the cached flags below.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ATransactionExitPointInterceptor");
        /// <summary>
        /// Shared call graph generator passed to both stack-trace reporting helpers in
        /// onMethodBeginTracked.
        /// </summary>
        private static readonly BasicCallGraphGenerator basicCallGraphGenerator = new BasicCallGraphGenerator();

        /// <summary>
        /// Source of the current transaction, request context, configuration, snapshot service and
        /// error monitor; these are looked up again on every begin and end rather than cached.
        /// </summary>
        private readonly TransactionMonitor transactionMonitor;
        private readonly TraceContextConfiguration traceContextConfiguration;
        /// <summary>
        /// Null when no transient event manager exists; it is passed on unchecked to
        /// reportTransientStackTraceIfEnabled.
        /// </summary>
        private readonly TransientBTDiscoveryOperationsHandler transientHandler;
        /// <summary>
        /// May be null; every use first checks for null and isEnabled.
        /// </summary>
        private readonly SocketEventManager socketEventManager;
        /// <summary>
        /// Never null: without an injector it is the no-op SDK, so span calls made after
        /// isOpenTelemetryEnabled still have a target.
        /// </summary>
        protected readonly OtelSdk otelSdk;
        /// <summary>
        /// Null leaves OpenTelemetry tracing disabled through isOpentelemetryTracingEnabled.
        /// </summary>
        private readonly TorlelinOpenTelemetryConfiguration otelConfiguration;
        /// <summary>
        /// Used only with the event channel below; begin checks this for null and isRunning before
        /// it reports to the channel.
        /// </summary>
        private readonly FindEntryPointConfiguration findEntryPointConfiguration;
        private readonly FindEntryPointEventChannel findEntryPointEventChannel;

        /// <summary>
        /// Sentinel that marks no custom exit point. Positive IDs become the custom identifier
        /// string; the sentinel and any other value fall back to the exit point name.
        /// </summary>
        protected const long NO_CUSTOM_EXIT_POINT = -1L;

        /// <summary>
        /// Captured once at construction, so a later change of log level is not seen by
        /// identifyBackend, debugIfNotJDBC, disableMonitoring and the snapshot debug message, which
        /// read these flags.
        /// </summary>
        private bool isDebug = logger.IsDebugEnabled;
        private bool isTrace = logger.IsTraceEnabled;

        /// <summary>
        /// Pulls every collaborator from the LifeCycleManager. Without an injector, all
        /// injector-based collaborators stay null and OpenTelemetry falls back to the no-op SDK, so
        /// the interceptor still runs but skips socket events, trace headers, spans and
        /// find-entry-point reporting.
        /// </summary>
        public ATransactionExitPointInterceptor() : base()
        {
            transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            // Checked before it is dereferenced, so a missing transient event manager leaves the
            // handler null.
            if (LifeCycleManager.getAgentTransientEventManager() != null)
            {
                this.transientHandler = LifeCycleManager.getAgentTransientEventManager().getTransientBTDiscoveryOperationsHandler();
            }
            else
            {
                this.transientHandler = null;
            }
            ServiceComponent serviceComponent = LifeCycleManager.getInjector();
            if (serviceComponent != null)
            {
                socketEventManager = serviceComponent.socketEventManager();
                traceContextConfiguration = serviceComponent.getTraceContextConfiguration();
                otelSdk = serviceComponent.getOpenTelemetryModule().getOtelSdk();
                otelConfiguration = serviceComponent.getTorlelinOpenTelemetryConfiguration();
                findEntryPointConfiguration = serviceComponent.findEntryPointReporter();
                findEntryPointEventChannel = serviceComponent.getFindEntryPointEventChannel();
            }
            else
            {
                socketEventManager = null;
                traceContextConfiguration = null;
                otelSdk = NoopOtelSDK.INSTANCE;
                otelConfiguration = null;
                findEntryPointConfiguration = null;
                findEntryPointEventChannel = null;
            }
        }

        /// <summary>
        /// Takes the monitor, transient handler, socket manager and trace-context configuration
        /// from the arguments; only the OpenTelemetry and find-entry-point collaborators still come
        /// from the injector, with the same no-injector fallbacks as the default constructor.
        /// </summary>
        public ATransactionExitPointInterceptor(AFTEPConstructorArgs constructorArgs) : base()
        {
            transactionMonitor = constructorArgs.getTransactionMonitor();
            transientHandler = constructorArgs.getTransientBTOpHandler();
            socketEventManager = constructorArgs.getSocketEventManager();
            traceContextConfiguration = constructorArgs.getTraceContextConfiguration();
            ServiceComponent serviceComponent = LifeCycleManager.getInjector();
            if (serviceComponent != null)
            {
                otelSdk = serviceComponent.getOpenTelemetryModule().getOtelSdk();
                otelConfiguration = serviceComponent.getTorlelinOpenTelemetryConfiguration();
                findEntryPointConfiguration = serviceComponent.findEntryPointReporter();
                findEntryPointEventChannel = serviceComponent.getFindEntryPointEventChannel();
            }
            else
            {
                otelSdk = NoopOtelSDK.INSTANCE;
                otelConfiguration = null;
                findEntryPointConfiguration = null;
                findEntryPointEventChannel = null;
            }
        }

        /// <summary>
        /// Both tracing configuration and framework support must hold. Because the base framework
        /// check returns false, spans are never created unless a subclass overrides
        /// isOpenTelemetrySupportedForFramework.
        /// </summary>
        public virtual bool isOpenTelemetryEnabled()
        {
            return isOpentelemetryTracingEnabled() && isOpenTelemetrySupportedForFramework();
        }

        protected virtual bool isOpentelemetryTracingEnabled()
        {
            return otelConfiguration != null && otelConfiguration.isTracingEnabled();
        }

        /// <summary>
        /// This flag shows whether OpenTelemetry is supported by the framework. This is decided by the interceptor. 
        /// OpenTelemetry code should work only if both flags are true. Note that OpenTelemetry is configuration setting by the user, 
        /// while this flag is set by interceptor to determine whether OpenTelemetry should be used.
        /// </summary>
        /// <returns>whether OpenTelemetry is supported by the framework</returns>
        public virtual bool isOpenTelemetrySupportedForFramework()
        {
            return false;
        }

        /// <summary>
        /// Chooses between ending a producer span and ending a client span in endSpan, and is
        /// passed to createOtelTraceContextProvider.
        /// </summary>
        protected virtual bool isFrameworkMQ()
        {
            return false;
        }

        /// <summary>
        /// Sets up the exit call before the intercepted method runs. Any exception after the
        /// context checks is caught and logged, so the intercepted call is never disturbed by a
        /// tracking failure.
        /// </summary>
        public override void onMethodBeginTracked(MethodExecutionEnvironment env)
        {
            bool isDebugEnabled = logger.IsDebugEnabled;
            bool isTraceEnabled = logger.IsTraceEnabled;
            if (isTraceEnabled) {
                logger.Trace($"onMethodBeginTracked entered for MethodExecutionEnvironment {((env != null) ? env.ToString() : "null")}");
            }

            ICurrentTransactionContext ctc = transactionMonitor.getCurrentTransaction();
            // Stored on the inherited field so that later work in this interceptor, such as
            // notifyExitCall in the end path, sees the same transaction.
            this.context = ctc;
            ICurrentRequestContext currentRequestContext = transactionMonitor.getCurrentRequestContext();
            IBTContext bt = transactionMonitor.getBTContext();
            // Stack traces for transient discovery are skipped inside a transient BT; rootEntity
            // is true only when there is neither a transaction nor a request context.
            if (!bt.isInsideTransientBT())
            {
                bool rootEntity = (ctc == null && currentRequestContext == null); 
                UninstrumentedCodeUtils.reportTransientStackTraceIfEnabled(rootEntity, transientHandler, basicCallGraphGenerator, getExitPointName(), getExitPointType());
            }

            if (findEntryPointConfiguration != null && findEntryPointConfiguration.isRunning())
            {
                UninstrumentedCodeUtils.reportTransientStackTraceIfFEPEnabled(findEntryPointEventChannel, basicCallGraphGenerator, getExitPointName(), getExitPointType(), null);
            }

            // With no transaction, and no request context or one created by a service endpoint, no
            // exit call is tracked. A correlation header may still be sent with a null context,
            // but only when downstream detection is disabled and correlation is not disabled for
            // this exit type.
            if (ctc == null && (currentRequestContext == null || currentRequestContext.isCreatedByServiceEndpoint())) {
                if (isTransactionCorrelator() && transactionMonitor.isDownstreamTransactionDetectionDisabled()
                        && !transactionMonitor.getExitCallMonitoringConfig().disableCorrelation(getExitPointType(), getExitPointName(), null)) {
                    propagateTransactionContext(env, null);
                }
                logRequestStackIfEnabled();
                return;
            }
            // A true result from disableMonitoring leaves the call untracked, so the end path
            // finds no exit call and reports nothing.
            if (disableMonitoring(ctc)) {
                return;
            }
            // Because of the return above, a null transaction here means the request context is
            // non-null, so exitCallTracker is never null below.
            IRequestDataStore exitCallTracker = ctc;
            if (ctc == null) {
                exitCallTracker = currentRequestContext;
            }
            try {
                if (isTraceEnabled) {
                    logger.Trace($"TEXP : Begin Context > {ctc}< env > {env}<");
                }
                bool isNewExitCall = false;
                // Nested interceptions of one outgoing call share the existing CurrentExitCall.
                // Only the creating pass sets isNewExitCall, so the counter, the snapshot begin
                // sample and the span happen once per exit call.
                CurrentExitCall currentExitCall = exitCallTracker.getCurrentExitCall();
                if (currentExitCall == null) {
                    currentExitCall = createCurrentExitCall(env);
                    // A subclass may return null from createCurrentExitCall to decline tracking
                    // this call.
                    if (currentExitCall == null) {
                        logger.Debug ("No exit call detected");
                        return;
                    }
                    bool isSocketEventEnabled = socketEventManager != null && socketEventManager.isEnabled();
                    // The exit call is also placed in async-local storage before it is stored on
                    // the tracker, but only when socket events are enabled.
                    if (isSocketEventEnabled && LifeCycleManager.getInjector() != null) {
                        LifeCycleManager.getInjector().getAsyncLocalStorageManager().setCurrentExitCall(currentExitCall);
                    }
                    exitCallTracker.setCurrentExitCall(currentExitCall);
                    isNewExitCall = true;
                    if (isSocketEventEnabled) {
                        socketEventManager.registerExitForNetviz();
                    }
                    if (logger.IsDebugEnabled) {
                        logger.Debug($"onMethodBeginTracked created CurrentExitCall {currentExitCall}");
                    }
                } else {
                    if (logger.IsDebugEnabled) {
                        logger.Debug($"onMethodBeginTracked found pre-existing CurrentExitCall {currentExitCall}");
                    }
                }
                // Begin-time resolution runs only while nothing is resolved yet, meaning there is
                // no component ID and no exit call info.
                if (isHostResolverOnMethodBegin() && (currentExitCall.getComponentID() == null) && (currentExitCall.getExitCallInfo() == null)) {
                    bool backendResolved = identifyBackend(currentExitCall, env, exitCallTracker);
                    // If the backend is unresolved, correlation is still attempted for a
                    // transaction. The exit call is then cleared, even one that existed before, so
                    // the end path returns early and no metrics are reported.
                    if (!backendResolved) {
                        if (ctc != null && isTransactionCorrelator() && isTransactionCorrelatorOnMethodBegin()) {
                            setupCorrelation(ctc, currentExitCall, env);
                        }
                        else if (ctc == null) {
                            logger.Debug("No current transaction, will not attempt to setupCorrelation.");
                            if (logger.IsTraceEnabled) {
                                logger.Trace(new Exception(),"Request stack:");
                            }
                        }
                        exitCallTracker.setCurrentExitCall(null);
                        return;
                    }
                }
                // Only new exit calls inside a transaction are numbered. For example, the third
                // new exit call in a transaction gets counter 3, which createSnapshotExitCall
                // later uses in the snapshot sequence string.
                if ((ctc != null) && isNewExitCall) {
                    int currentCount = ctc.incrementAndGetExitCallCounter();
                    currentExitCall.setExitCallCounter(currentCount);
                    // The begin sample is collected only while snapshots are on and the exit call
                    // limit is not hit.
                    if (ctc.isSnapshotEnabled() && !ctc.isExitCallLimitReached()) {
                        transactionMonitor.getSnapshotService().collectSampleForExitCallBegin(ctc, getExitPointType(), currentExitCall);
                    }
                }
                // ctc can be null here when tracking on a request context; setupCorrelation then
                // sends a header built from a null context. Repeat propagation is blocked inside
                // setupCorrelation.
                if (isTransactionCorrelator() && isTransactionCorrelatorOnMethodBegin()) {
                    setupCorrelation(ctc, currentExitCall, env);
                }
                if (isDebugEnabled) {
                    debugIfNotJDBC("Exit call for " + getName() + " set to " + ((currentExitCall == null)? null: currentExitCall.ToString()));
                }
                // Opening the span only for a new exit call keeps nested interceptors from opening
                // extra spans that endSpan would not pair up.
                if (isNewExitCall) {
                    this.createOutgoingSpan(env, ctc, currentExitCall);
                }
            } catch (Exception t) {
                // InterceptorExceptionLogging decides between error level and debug level; the
                // exception is never rethrown.
                if (InterceptorExceptionLogging.LogAtErrorLevel(t)) {
                    logger.Error(t, $"Error in onMethodBeginTracked for exit call  {env} of the type {getExitPointType()}, Current TC : {ctc}");
                }
                else if (logger.IsDebugEnabled)  {
                    logger.Debug(t, $"Error in onMethodBeginTracked for exit call  {env} of the type {getExitPointType()}, Current TC : {ctc}");
                }
            }
        }

        /// <summary>
        /// Does nothing unless OpenTelemetry is enabled. The linked span passed to the SDK is
        /// always null on this path.
        /// </summary>
        protected virtual void createOutgoingSpan(MethodExecutionEnvironment env, ICurrentTransactionContext txContext, CurrentExitCall currentExitCall)
        {
            if (!isOpenTelemetryEnabled())
            {
                return;
            }
            OtelTraceContextProvider otelTraceContextProvider = provideAlvirelTraceContextProvider(env.getInvokedObject(), env.getClassName(), env.getMethodName(), env.getParamValues(), currentExitCall);
            OtelSpan linkedSpan = null;

            otelSdk.createOutgoingSpan(otelTraceContextProvider, linkedSpan);
        }

        /// <summary>
        /// Builds the context provider from the span name, the propagator, the span attributes and
        /// the MQ flag, which are all subclass hooks.
        /// </summary>
        protected virtual OtelTraceContextProvider provideAlvirelTraceContextProvider(Object invokedObject, String className, String methodName, Object[] paramValues, CurrentExitCall currentExitCall)
        {
            String spanName = getSpanName(currentExitCall, className, methodName, paramValues);
            OtelPropagator propagator = provideAlvirelPropagator(invokedObject, paramValues);
            return (otelSdk.createOtelTraceContextProvider(spanName, propagator, provideAlvirelSpanAttributes(currentExitCall), isFrameworkMQ()));
        }

        /// <summary>
        /// A non-empty subclass name wins. Otherwise the name falls back to class and method, so
        /// class "Client" with method "Send" gives "Client:Send".
        /// </summary>
        protected virtual String getSpanName(CurrentExitCall currentExitCall, String className, String methodName, Object[] paramValues)
        {
            String spanName = generateSpanNameFromExitCall(currentExitCall);
            if (StringOperations.isNotEmpty(spanName))
            {
                return spanName;
            }

            logger.Trace("Host not found. Using a default className:methodName span name");

            return className + ":" + methodName;
        }

        /// <summary>
        /// The base returns an empty string, which always forces the className:methodName fallback
        /// in getSpanName.
        /// </summary>
        protected virtual String generateSpanNameFromExitCall(CurrentExitCall currentExitCall)
        {
            return "";
        }

        /// <summary>
        /// The default propagator does nothing; subclasses that can carry headers supply a real
        /// one.
        /// </summary>
        protected virtual OtelPropagator provideAlvirelPropagator(Object invokedObject, Object[] paramValues)
        {
            return NoOpPropagator.INSTANCE;
        }

        /// <summary>
        /// A fresh empty list for each call, so spans get no extra attributes unless this is
        /// overridden.
        /// </summary>
        protected virtual IList<OtelSpanAttribute> provideAlvirelSpanAttributes(CurrentExitCall currentExitCall)
        {
            return new List<OtelSpanAttribute>();
        }

        protected virtual String provideCorrelationHeader()
        {
            return null;
        }

        /// <summary>
        /// Finishes the exit call after the intercepted method returns or throws. Any exception is
        /// logged at error level and swallowed, and cleanup in the finally block always runs once
        /// an exit call has been found.
        /// </summary>
        public override void onMethodEndTracked(MethodExecutionEnvironment env)
        {
            bool isDebugEnabled = logger.IsDebugEnabled;
            bool isTraceEnabled = logger.IsTraceEnabled;
            if (isTraceEnabled) {
                logger.Trace($"onMethodEndTracked entered for MethodExecutionEnvironment {((env != null) ? env.ToString() : "null")}");
            }
            // The thread-local flag is cleared before any early return, so it never outlives this
            // call.
            UninstrumentedCodeUtils.clearFlagThreadLocal();
            ICurrentTransactionContext ctc = transactionMonitor.getCurrentTransaction();
            this.context = ctc;
            ICurrentRequestContext currentRequestContext = transactionMonitor.getCurrentRequestContext();
            // With no context at all, only a thrown exception is reported, with no exit point
            // context; no exit call metrics exist to report.
            if (ctc == null && currentRequestContext == null) {
                //Test if we should build the error object and report it
                if (env.getThrownException() != null) {
                    transactionMonitor.getErrorMonitor().reportError(ErrorObjectFactory.getErrorObject(env.getThrownException(), null, NO_CUSTOM_EXIT_POINT));
                }
                return;
            }
            IRequestDataStore exitCallTracker = ctc;
            if (ctc == null) {
                exitCallTracker = currentRequestContext;
            }
            CurrentExitCall currentExitCall = exitCallTracker.getCurrentExitCall();
            // Only the interceptor that created the exit call finishes it. Nested interceptors
            // return here without clearing it, so the outer interceptor's finally block does the
            // cleanup.
            if (currentExitCall == null || !currentExitCall.isOriginatingCall(this)) {
                return;
            }
            // Database exit points follow the query-capture branches below instead of the general
            // saved-exit-call branch.
            bool isDatabaseExitPoint = EntryExitPointTypeUtils.isDatabaseType(getExitPointType());
            // Gates analytics in the finally block; it becomes false only when end-time backend
            // resolution fails.
            bool reportAtInterval = true;
            try {
                // endExitCall runs before getElapsedTime is read below.
                currentExitCall.endExitCall();
                // After end-time resolution fails, the snapshot is resumed and the method returns;
                // the finally block still clears the exit call and ends the span. When resolution
                // succeeds, correlation may run at end for interceptors that opt in.
                if (isHostResolverOnMethodEnd()) {
                    bool backendResolved = identifyBackend(currentExitCall, env, exitCallTracker);
                    if (!backendResolved) {
                        if (ctc != null) {
                            transactionMonitor.getSnapshotService().resumeSnapshot(ctc);
                        }
                        // No information about the backend has been collected. Not reporting any exit call related metrics.
                        reportAtInterval = false;
                        return;
                    }
                    else {
                        if (isTransactionCorrelatorOnMethodEnd()) {
                            setupCorrelation(ctc, currentExitCall, env);
                        }
                    }
                }
                int timeTaken = currentExitCall.getElapsedTime();
                IErrorObject errorObject = null;
                SnapshotExitCall snapshotExitCall = null;
                // isError is overridable; the base treats any thrown exception as an error.
                if (isError(env)) {
                    errorObject = ErrorObjectFactory.getErrorObject(env.getThrownException(), currentExitCall.getExitPointContext(), NO_CUSTOM_EXIT_POINT);
                }
                // A snapshot record is built only for a resolved component while the exit call
                // limit is not reached. The limit comes from the transaction when present and from
                // the request context otherwise.
                if (currentExitCall.getComponentID() != null) {
                    if ((ctc != null) ? (ctc.isExitCallLimitReached() == false) : (currentRequestContext.isExitCallLimitReached() == false)) {
                        snapshotExitCall = createSnapshotExitCall(ctc, env, timeTaken, errorObject);
                    }
                }
                // The socket manager receives the context field set at the start of this method,
                // which holds the same transaction as ctc.
                if (socketEventManager != null && socketEventManager.isEnabled()) {
                    socketEventManager.notifyExitCall(currentExitCall, context);
                }
                // Everything below, including error reporting and snapshot saving, happens only
                // for interceptors that report metrics.
                if (isMetricsReporter()) {
                    if (isTraceEnabled) {
                        logger.Trace($"TEXP : End Context > {ctc}< env > {env}<");
                    }
                    reportTimeTaken(ctc, currentRequestContext, env, timeTaken, currentExitCall);
                    if (ctc != null) {
                        reportCustomMetrics(ctc, env);
                    }
                    if (errorObject != null) {
                        transactionMonitor.getErrorMonitor().reportError(errorObject);
                    }
                    if (currentExitCall.getComponentID() != null) {
                        if ((ctc != null) ? (ctc.isExitCallLimitReached() == false) : (currentRequestContext.isExitCallLimitReached() == false)) {
                            // The full snapshot branch needs a snapshot-enabled transaction and
                            // skips fast high-volume calls. With a 10 ms minimum, a high-volume
                            // call taking 4 ms misses this branch and falls through to the checks
                            // below.
                            if (ctc != null && ctc.isSnapshotEnabled()
                                    && !(currentExitCall.isHighVolume() && timeTaken < transactionMonitor.getSnapshotService().getMinDurationForExitCallSave())) {
                                // Once the SQL capture limit is reached, a database call only
                                // resumes sampling and is not recorded.
                                if (isDatabaseExitPoint && ctc.isSQLCaptureLimitReached()) {
                                    ctc.getSnapshot().resumeSampling(); //cannot collect any more SQLs - skip this call
                                }
                                else {
                                    addBackendCallDetailsForSnapshot(env, snapshotExitCall);
                                    reportExitCallForSnapshot(ctc, env, snapshotExitCall, currentExitCall);
                                    if (isDatabaseExitPoint) {
                                        exitCallTracker.addQuery(snapshotExitCall);
                                    }
                                    exitCallTracker.incrementGlobalExitCallCounter();
                                }
                            }
                            else if (isDatabaseExitPoint && 
                                    (env.getThrownException() != null || timeTaken >= transactionMonitor.getSnapshotService().getAppropriateMinDurationForJDBCCallSample())) {
                                // A database call outside the full snapshot branch is kept only if
                                // it threw or met the database sample threshold, and only while
                                // the tracker's SQL capture limit allows it; otherwise sampling is
                                // resumed for a snapshot-enabled transaction.
                                if (exitCallTracker.isSQLCaptureLimitReached() == false) {
                                    addBackendCallDetailsForSnapshot(env, snapshotExitCall);
                                    exitCallTracker.addQuery(snapshotExitCall);
                                    exitCallTracker.incrementGlobalExitCallCounter();
                                }
                                else {
                                    if (ctc != null && ctc.isSnapshotEnabled()) {
                                        ctc.getSnapshot().resumeSampling();
                                    }
                                }
                            }
                            else if (!isDatabaseExitPoint 
                                    && ((env.getThrownException() != null) 
                                            || (getExitPointType() == TransactionExitPointType.JMS) 
                                            || (getExitPointType() == TransactionExitPointType.CUSTOM_ASYNC) 
                                            || AsyncMessagingType.isCustomAsyncMessagingService(getExitPointName()) 
                                            || timeTaken >= transactionMonitor.getSnapshotService().getMinDurationForExitCallSave())) {
                                // Non-database calls are kept when they threw, are JMS or custom
                                // async, use a custom async messaging service, or are slow enough.
                                // This branch fills the tracker's own snapshot exit call, not the
                                // local snapshotExitCall.
                                addBackendCallDetailsForSnapshot(env, exitCallTracker.getSnapshotExitCall(true));
                                exitCallTracker.saveCurrentExitCall(errorObject);
                                exitCallTracker.incrementGlobalExitCallCounter();
                            }
                        }
                    }
                }
                // In save-all mode, a summary is retained for any exit call that was not already
                // saved, along with whether it threw.
                if (transactionMonitor.isSaveAllExitCalls()) {
                    exitCallTracker.retainExitCallSummaryIfNotSaved(env.getThrownException() != null, ctc);
                }
            } catch (Exception t) {
                // Unlike begin, end failures are always logged at error level.
                logger.Error(t, $"Error in onMethodEndTracked for exit call  {env} of the type {getExitPointType()}, Current TC :{ctc}");
            }
            finally {
                // The exit call is always cleared, including after the early return for an
                // unresolved backend, so the next call on this context starts fresh.
                exitCallTracker.setCurrentExitCall(null);
                if (env.getThrownException() != null) {
                    // The span error is recorded before the span ends; both steps do nothing when
                    // OpenTelemetry is disabled.
                    recordSpanError(env.getThrownException());
                }
                endSpan(currentExitCall);
                if (isDebugEnabled) {
                    logger.Debug($"onMethodEndTracked cleared CurrentExitCall from {((exitCallTracker == null) ? null : exitCallTracker.ToString())}");
                }
                // Called with ctc even when only a request context exists, in which case ctc is
                // null.
                EUMContext.notifyEUMContextOnExitCallEnd(ctc);
                if (reportExitCallToAnalytics()) {
                    IAnalyticsCollector analyticsCollector = transactionMonitor.getBTContext().getAnalyticsCollector();
                    // Analytics needs this interceptor to report metrics, an enabled collector,
                    // the monitor's approval for this transaction, and a resolved backend, as
                    // tracked by reportAtInterval.
                    if (isMetricsReporter() && analyticsCollector.isEnabled() && transactionMonitor.shouldReportToAnalytics(ctc) && reportAtInterval) {
                        analyticsCollector.addExitCall(currentExitCall);
                        addSqlDataForAnalytics(currentExitCall, env, analyticsCollector, TransactionMonitoringService.getConfigurationChannel());
                    }
                }
            }
        }

        /// <summary>
        /// Empty by default; subclasses can add SQL details to the analytics record.
        /// </summary>
        protected virtual void addSqlDataForAnalytics(CurrentExitCall currentExitCall, MethodExecutionEnvironment env, IAnalyticsCollector analyticsCollector, TransactionConfigChannel configChannel)
        {
        }

        /// <summary>
        /// Subclasses return false to keep their exit calls out of analytics entirely.
        /// </summary>
        protected virtual bool reportExitCallToAnalytics()
        {
            return true;
        }

        /// <summary>
        /// Empty by default; called only for metrics reporters that have a transaction.
        /// </summary>
        protected virtual void reportCustomMetrics(ICurrentTransactionContext context, MethodExecutionEnvironment env)
        {
            /* NOOP */
        }

        /// <summary>
        /// Subclasses return a real ID to route metrics through the custom exit point paths.
        /// </summary>
        protected virtual long getCustomExitPointId()
        {
            return NO_CUSTOM_EXIT_POINT;
        }

        private bool hasCustomExitPoint()
        {
            return !(getCustomExitPointId() == NO_CUSTOM_EXIT_POINT);
        }

        /// <summary>
        /// Gets the resolver from the subclass; a null or uninitialized resolver, or no host, means
        /// unresolved. A component ID is preferred; otherwise exit call info from the host is
        /// copied only if none is set. The result is hasHostInfo on the exit call after these
        /// updates, not whether a component ID was found.
        /// </summary>
        protected virtual bool identifyBackend(CurrentExitCall currentExitCall, MethodExecutionEnvironment env,
                IRequestDataStore exitCallTracker) {
            IBackendResolver backendResolver = getBackendResolver(env, exitCallTracker);
            if (backendResolver == null || !backendResolver.isInitialized()) {
                return false;
            }
            HostInfo domain = backendResolver.identifyBackendHost(currentExitCall);
            if (domain == null) {
                return false;
            }
            String componentId = ComponentResolver.resolveComponentID(domain);
            if (componentId != null) {
                currentExitCall.setComponentID(componentId);
            }
            else {
                if ((domain.getExitCallInfo() != null) && (currentExitCall.getExitCallInfo() == null)) {
                    currentExitCall.setExitCallInfo(domain.getExitCallInfo());
                }
                if (isDebug) {
                    logger.Debug($"Component id not available, setting exit call info to {domain.getExitCallInfo()}");
                }
            }
            return currentExitCall.hasHostInfo();
        }

        /// <summary>
        /// With only a request context, the metric is stored on the exit call as a deferred metric
        /// if the context's deferred counter allows one more. With a transaction, values read from
        /// the context's current exit call go to the static reporter. Monitoring must be enabled
        /// and this must be a response-time reporter for average response time and error metrics.
        /// </summary>
        protected virtual void reportTimeTaken(ICurrentTransactionContext context, ICurrentRequestContext requestContext,
                MethodExecutionEnvironment env, int timeTaken, CurrentExitCall exitCall)
        {
            if (context == null && requestContext != null) {
                if (exitCall != null && requestContext.incrementDeferredExitCallCounterIfPossible()) {
                    exitCall.setDeferredExitCallMetric(createDeferredExitPointMetric(env, timeTaken, exitCall.getComponentID(), exitCall.getExitCallInfo()));
                }
            }
            else {
                if(context != null) {
                    bool toReportARTAndErrorMetric = !transactionMonitor.getExitCallMonitoringConfig().disableMonitoring(getExitPointType(), getExitPointName())
                            && isResponseTimeAndErrorReporter();
                    reportTimeTaken(context, context.getTransaction(), context.getCallerComponentList(),
                            context.getCurrentExitCall().getComponentID(), context.getCurrentExitCall().getExitType(),
                            context.getCurrentExitCall().getExitCallInfo(), exitCall, timeTaken,
                            isError(env), hasCustomExitPoint(), getCustomExitPointId(), getExitPointName(),
                            toReportARTAndErrorMetric, context.getCurrentExitCall().isTimeElapsedInNanos(),
                            context.getCurrentExitCall().getExitComponent());
                }
            }
        }

        /// <summary>
        /// Captures everything the static reportTimeTaken overload needs, so the metric can be
        /// replayed later with a transaction context.
        /// </summary>
        private DeferredExitCallMetric createDeferredExitPointMetric(MethodExecutionEnvironment env,
                int timeTaken, string componentId, ExitCallInfo exitCallInfo)
        {
            DeferredExitCallMetric deferredMetric = new DeferredExitCallMetric();
            deferredMetric.exitPointType = getExitPointType();
            deferredMetric.customExitPointId = getCustomExitPointId();
            deferredMetric.hasCustomExitPoint = hasCustomExitPoint();
            deferredMetric.componentId = componentId;
            deferredMetric.exitPointName = getExitPointName();
            deferredMetric.exitCallInfo = exitCallInfo;
            deferredMetric.isError = isError(env);
            deferredMetric.timeTaken = timeTaken;
            bool disableMonitoring = transactionMonitor.getExitCallMonitoringConfig().disableMonitoring(getExitPointType(), getExitPointName());
            deferredMetric.toReportARTAndErrorMetric = !disableMonitoring && isResponseTimeAndErrorReporter();
            return deferredMetric;
        }

        /// <summary>
        /// Defaults to the enum name of the exit point type; subclasses override it for their own
        /// names.
        /// </summary>
        protected internal virtual String getExitPointName()
        {
            return EnumHelper.getName<TransactionExitPointType>((int)getExitPointType().Value, getExitPointType());
        }

        /// <summary>
        /// Chooses CRC queries when a transaction exists and plain queries otherwise. Each
        /// aggregated call is reported once per occurrence with the average time: three calls
        /// totalling 100 ms are reported three times at 33 ms each, because integer division drops
        /// the remainder.
        /// </summary>
        public static void reportTimeTakenForQueries(IRequestDataStore requestDataStore)
        {
            ICurrentTransactionContext ctc = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            ICollection<SnapshotExitCall> queries = (ctc != null) ? requestDataStore.getCRCQueries() : requestDataStore.getQueries();
            foreach (SnapshotExitCall call in queries) {
                int timeTakenPerCall = call.getTimeTakenInMillis() / call.getCount();
                for (int i = 0; i < call.getCount(); i++) {
                    if (ctc != null) {
                        // Response-time and error reporting is always on for these replays, and
                        // times are treated as milliseconds.
                        reportTimeTaken(ctc, ctc.getTransaction(), ctc.getCallerComponentList(), call.getToComponentId(),
                            call.getType(), null, null, timeTakenPerCall,
                            (call.getErrorCount() > 0), !(call.getCustomExitPointId() == NO_CUSTOM_EXIT_POINT), call.getCustomExitPointId(),
                            call.getExitPointName(), true, false, null);
                    }
                    else {
                        // Without a transaction the BT is null, so the static reporter sends these
                        // only to the component metric reporter.
                        reportTimeTaken(ctc, null, null, call.getToComponentId(),
                            call.getType(), null, null, timeTakenPerCall,
                            (call.getErrorCount() > 0), !(call.getCustomExitPointId() == NO_CUSTOM_EXIT_POINT), call.getCustomExitPointId(),
                            call.getExitPointName(), true, false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Replays a stored deferred metric; a null context gives a null BT and caller chain, which
        /// takes the component-reporter-only path.
        /// </summary>
        public static void reportTimeTaken(ICurrentTransactionContext context, DeferredExitCallMetric deferredMetric)
        {
            reportTimeTaken(context, (context != null) ? context.getTransaction() : null, 
                                (context != null) ? (context.getCallerComponentList()) : null, 
                                deferredMetric.componentId,
                                deferredMetric.exitPointType, 
                                deferredMetric.exitCallInfo, 
                                null, 
                                deferredMetric.timeTaken, 
                                deferredMetric.isError,
                                deferredMetric.hasCustomExitPoint, 
                                deferredMetric.customExitPointId, 
                                deferredMetric.exitPointName, 
                                deferredMetric.toReportARTAndErrorMetric, 
                                false, 
                                null);
        }

        /// <summary>
        /// The central metric sink. With a BT, registered exit calls (with a component ID) go to
        /// the BT's performance holder and the component reporter, and unregistered ones (with only
        /// exit call info) go to the holder alone. Without a BT, only the component reporter is
        /// used. Failures are logged as warnings and never thrown.
        /// </summary>
        public static void reportTimeTaken(ICurrentTransactionContext ctc, AgentBusinessTransaction bt,
                IList<ComponentLink> callerChain, string componentId, TransactionExitPointType? exitPointType, ExitCallInfo exitCallInfo,
                CurrentExitCall currentExitCall, int timeTaken, bool isError, bool hasCustomExitPoint, long customExitPointId,
                string exitPointName, bool toReportARTAndErrorMetric, bool isElapsedTimeInNanos, AExitComponent exitComponent)
        {
            try
            {
                if (bt != null) {
                    // Heap allocations count as zero when no exit call is passed, as in both
                    // replay paths.
                    long heapAllocationsInExit = (currentExitCall == null) ? 0L : currentExitCall.getHeapAllocationsInExit();

                    if (componentId != null) {
                        if ((exitPointType == TransactionExitPointType.CUSTOM || exitPointType == TransactionExitPointType.CUSTOM_ASYNC) && hasCustomExitPoint) {
                            // A custom exit point with ID 42 is identified as "42"; an ID of zero
                            // or below falls back to the exit point name.
                            string customExitPointIdentifier = (customExitPointId > 0) ? System.Convert.ToString(customExitPointId) : exitPointName;
                            bt.getPerformanceDataHolder().reportOOTBCustomRegisteredExitCallData(ctc, componentId, exitPointType, callerChain, customExitPointIdentifier,
                                    toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent, heapAllocationsInExit);
                            // The component reporter receives the plain exit point name, not the
                            // custom identifier used for the BT holder.
                            TransactionMonitoringService
                                    .getTransactionMonitor()
                                    .getComponentMetricReporter()
                                    .reportOOTBCustomRegisteredExitCallData(ctc, componentId, exitPointType, callerChain, exitPointName, 
                                            toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent);
                        }
                        else {
                            bt.getPerformanceDataHolder().reportRegisteredExitCallData(ctc, componentId, exitPointType, exitPointName, callerChain,
                                    toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent, heapAllocationsInExit);
                            TransactionMonitoringService
                                    .getTransactionMonitor()
                                    .getComponentMetricReporter()
                                    .reportRegisteredExitCallData(ctc, callerChain, componentId, exitPointType, exitPointName, toReportARTAndErrorMetric,
                                            timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent, heapAllocationsInExit);
                            // Calls to a foreign component are also reported to the cross-app
                            // metric reporter.
                            if (ExitComponentHelper.isForeignComponent(exitComponent)) {
                                TransactionMonitoringService
                                        .getTransactionMonitor()
                                        .getCrossAppMetricReporter()
                                        .reportRegisteredExitCallData(exitPointType, exitPointName, toReportARTAndErrorMetric, timeTaken,
                                                isError, isElapsedTimeInNanos, exitComponent);
                            }
                            // Backend metrics are reported only when the transaction's current
                            // exit call has a backend call ID.
                            if (isExitCallBackendUnresolved(ctc)) {
                                TransactionMonitoringService.getTransactionMonitor().getBackendMetricReporter()
                                        .reportExitCallData(exitPointType, exitPointName, timeTaken, isError);
                            }
                        }
                    }
                    else if (exitCallInfo != null) {
                        // Unregistered exit calls go only to the BT performance holder; no
                        // component or cross-app reporting happens for them.
                        if ((exitPointType == TransactionExitPointType.CUSTOM || exitPointType == TransactionExitPointType.CUSTOM_ASYNC) && hasCustomExitPoint) {
                            string customExitPointIdentifier = (customExitPointId > 0) ? System.Convert.ToString(customExitPointId) : exitPointName;
                            bt.getPerformanceDataHolder().reportOOTBCustomUnregisteredExitCallData(ctc, exitCallInfo, exitPointType, callerChain, customExitPointIdentifier,
                                    toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent, heapAllocationsInExit);
                        }
                        else {
                            bt.getPerformanceDataHolder().reportUnregisteredExitCallData(ctc, exitCallInfo, exitPointType, exitPointName,
                                    callerChain, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent, heapAllocationsInExit);
                        }
                    }
                    // Per-thread allocation counts are attached only in SLOW heap counting mode
                    // and only when this exit call allocated something.
                    if (heapAllocationsInExit > 0L && AHeapCounter.currentHeapCounter.getCurrentMode() == AHeapCounter.Mode.SLOW) {
                        IHeapCountController heapCountController = TransactionMonitoringService.getHeapCountController();
                        if (heapCountController != null) {
                            IHeapAllocationTracer heapAllocationTracer = heapCountController.getHeapAllocationTracer();
                            if (heapAllocationTracer != null) {
                                heapAllocationTracer.setAllAllocationCountsAtExitEnd(ctc, currentExitCall,
                                        AHeapCounter.currentHeapCounter.getAllAllocationCountsForCurrentThread());
                            }
                        }
                    }
                    // Database exit points are left out of this debug line.
                    if (logger.IsDebugEnabled && EntryExitPointTypeUtils.isDatabaseType(exitPointType) == false) {
                        logger.Debug($"Reported Exit Point Metrics for bt : {bt}, toReportARTAndErrorMetric :{toReportARTAndErrorMetric}");
                    }
                }
                else if (customExitPointId == NO_CUSTOM_EXIT_POINT) {
                    // No BT and no custom exit point: the metric goes straight to the component
                    // reporter as a registered exit call.
                    TransactionMonitoringService
                            .getTransactionMonitor()
                            .getComponentMetricReporter()
                            .reportRegisteredExitCallData(ctc, callerChain, componentId, exitPointType, exitPointName, toReportARTAndErrorMetric,
                                    timeTaken, isError, isElapsedTimeInNanos, currentExitCall, exitComponent,
                                    (currentExitCall == null) ? 0L : currentExitCall.getHeapAllocationsInExit());
                }
                else {
                    // No BT but a custom exit point: the same ID-or-name rule picks the identifier
                    // for the component reporter.
                    string customExitPointIdentifier = (customExitPointId > 0) ? System.Convert.ToString(customExitPointId) : exitPointName;
                    TransactionMonitoringService
                            .getTransactionMonitor()
                            .getComponentMetricReporter()
                            .reportOOTBCustomRegisteredExitCallData(ctc, componentId, exitPointType, callerChain,
                                    customExitPointIdentifier, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos,
                                    currentExitCall, exitComponent);
                }
            }
            catch (Exception t) {
                logger.Warn(t,
                        $"Error in reporting exit point metrics for bt {((bt != null)? bt.getInternalName() : "-")} of exit point type {exitPointType}");
            }
        }

        /// <summary>
        /// True only when the transaction, its current exit call and that call's backend call ID
        /// are all non-null.
        /// </summary>
        private static bool isExitCallBackendUnresolved(ICurrentTransactionContext ctc)
        {
            return ctc!=null && ctc.getCurrentExitCall() != null && ctc.getCurrentExitCall().getBackendCallID() != null;
        }

        /// <summary>
        /// Database-type messages are written only at trace level, based on the flag cached at
        /// construction; all other messages go to Debug without a level check of their own.
        /// </summary>
        private void debugIfNotJDBC(String msg)
        {
            if (EntryExitPointTypeUtils.isDatabaseType(getExitPointType()))
            {
                if (isTrace)
                {
                    logger.Trace(msg);
                }
            }
            else
            {
                logger.Debug(msg);
            }
        }

        /// <summary>
        /// Skips the call when correlation is disabled for this exit point, the BT must not
        /// propagate, or the context was already propagated. An exit call with no component ID
        /// still sends this header but is marked to disable further propagation. Setting the
        /// propagated flag at the end makes a second call, at begin or end, a no-op.
        /// </summary>
        protected virtual void setupCorrelation(ICurrentTransactionContext context,
                CurrentExitCall currentExitCall, MethodExecutionEnvironment env) {
            
            IBTContext btContext = transactionMonitor.getBTContext();
            
            if (transactionMonitor.getExitCallMonitoringConfig().disableCorrelation(getExitPointType(), getExitPointName(), currentExitCall)
                    || btContext.isDoNotPropagate()
                    || currentExitCall.hasPropogatedContext()) {
                return;
            }
            if (currentExitCall.getComponentID() == null) {
                currentExitCall.setDisablePropogation(true);
            }
            propagateTransactionContext(env, context);
            // W3C trace headers follow the correlation header, and only when trace propagation is
            // enabled and a trace context exists. A null configuration, as the no-injector
            // constructor leaves it, sends no trace headers.
            if (traceContextConfiguration != null && traceContextConfiguration.isPropagationEnabled() && context != null && context.getTraceContext() != null) {
                propagateTraceContext(env, context.getTraceContext());
            }
            currentExitCall.setPropogatedContext(true);
        }

        /// <summary>
        /// Does nothing without a header carrier. The header value comes from
        /// produceCorrelationHeader, which may receive a null context, and is written under a fixed
        /// header name.
        /// </summary>
        protected void propagateTransactionContext(MethodExecutionEnvironment env,
                ICurrentTransactionContext context)
        {
            Object headerCarrier = getHeaderCarrier(env);
            if (headerCarrier == null) {
                return;
            }
            String correlationHeader = produceCorrelationHeader(context);
            setHeaderOnCarrier(headerCarrier, "ralbevelheader", correlationHeader);
        }

        /// <summary>
        /// Writes traceparent first, then tracestate only if traceparent was written; a null
        /// traceparent sends neither header.
        /// </summary>
        protected void propagateTraceContext(MethodExecutionEnvironment env,
                TraceContext traceContext) {
            Object headerCarrier = getHeaderCarrier(env);
            if (headerCarrier == null) {
                return;
            }
            String traceparentVal = traceContext.getTraceparent();
            if (traceparentVal == null) {
                return;
            }
            setHeaderOnCarrier(headerCarrier, "traceparent", traceparentVal);
            String tracestateVal = traceContext.getTracestate();
            if (tracestateVal == null) {
                return;
            }
            setHeaderOnCarrier(headerCarrier, "tracestate", tracestateVal);
        }

        /// <summary>
        /// Passes the finished record to the snapshot service and logs through debugIfNotJDBC when
        /// debug was enabled at construction.
        /// </summary>
        protected virtual void reportExitCallForSnapshot(ICurrentTransactionContext context, MethodExecutionEnvironment env, SnapshotExitCall snapshotExitCall, CurrentExitCall currentExitCall) {
            transactionMonitor.getSnapshotService().collectSampleForExitCallEnd(context, snapshotExitCall, getExitPointType(), currentExitCall);
            if (isDebug) {
                debugIfNotJDBC("Snapshot reported for " + env + ": timetaken :" + snapshotExitCall.getTimeTakenInMillis() + ": type :"
                        + getExitPointType());
            }
        }

        /// <summary>
        /// Reads the exit call from the transaction monitor, not from a parameter. An error sets
        /// the count to 1 with the summary as details. The sequence joins the correlated sequence
        /// and the counter: correlated "5" with counter 3 gives "5|3", and no correlated sequence
        /// gives "3". Time is set only for response-time reporters.
        /// </summary>
        protected virtual SnapshotExitCall createSnapshotExitCall(ICurrentTransactionContext context, MethodExecutionEnvironment env,
                int timeTaken, IErrorObject errorObject)
        {
            CurrentExitCall currentExitCall = transactionMonitor.getCurrentExitCall();
            SnapshotExitCall snapshotExitCall = new SnapshotExitCall();
            if (errorObject != null) {
                snapshotExitCall.setErrorCount(1);
                snapshotExitCall.setErrorDetails(getErrorMessage(errorObject));
            }
            snapshotExitCall.setCallingMethod(env.safeGetClassName() + "." + env.getMethodName());
            int currentCount = currentExitCall.getExitCallCounter();
            String correlatedSequenceString = (context != null) ? context.getCorrelatedSequenceString() : null;
            if (correlatedSequenceString != null) {
                snapshotExitCall.setSnapshotSequenceCounter(correlatedSequenceString + "|" + currentCount);
            }
            else {
                snapshotExitCall.setSnapshotSequenceCounter(System.Convert.ToString(currentCount));
            }
            if (isResponseTimeAndErrorReporter()) {
                snapshotExitCall.setTimeTakenInMillis(timeTaken);
            }
            //The logic to select which componentID to be used when backend is unresolved (convenience API or component calls).
            snapshotExitCall.setToComponentId(currentExitCall.getComponentIDForSnapshotExitCall());
            snapshotExitCall.setType(getExitPointType());
            snapshotExitCall.setExitPointName(getExitPointName());
            snapshotExitCall.setTimestamp(currentExitCall.getStartTimeInMillis());
            return (snapshotExitCall);
        }

        protected virtual bool isError(MethodExecutionEnvironment env)
        {
            return (env.getThrownException() != null);
        }

        /// <summary>
        /// Defaults to the error object's event summary; subclasses may return a different message.
        /// </summary>
        protected virtual String getErrorMessage(IErrorObject errorObject)
        {
            return errorObject.getEventSummary();
        }

        /// <summary>
        /// Disabled in the exit point delegate always stops tracking. Otherwise disabled monitoring
        /// still allows tracking for a snapshot-enabled transaction unless snapshots are also
        /// disabled for this exit point. In every other case monitoring stays on.
        /// </summary>
        protected virtual bool disableMonitoring(ICurrentTransactionContext context)
        {
            if (transactionMonitor.getExitCallMonitoringConfig().isDisabledInExitPointDelegate(getExitPointType())) {
                return true;
            }
            if (transactionMonitor.getExitCallMonitoringConfig().disableMonitoring(getExitPointType(), getExitPointName())) {
                if (context != null && context.isSnapshotEnabled()) {
                    if (transactionMonitor.getExitCallMonitoringConfig().disableSnapshots(getExitPointType(), getExitPointName())) {
                        return true;
                    }
                }
                else {
                    if (isTrace) {
                        logger.Trace($"Exit call monitoring disabled for [{getExitPointType()}]");
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Defaults to the metrics reporter setting; it controls the average response time and
        /// error metrics and the snapshot's time taken.
        /// </summary>
        protected virtual bool isResponseTimeAndErrorReporter()
        {
            return isMetricsReporter();
        }

        /// <summary>
        /// Subclasses return true to resolve the backend after the call, when results or responses
        /// may identify it.
        /// </summary>
        protected virtual bool isHostResolverOnMethodEnd()
        {
            return false;
        }

        /// <summary>
        /// Walks the request stack when the find-entry-points toggle is on and monitoring is not
        /// disabled for this exit point; any failure is logged at debug level and ignored.
        /// </summary>
        protected virtual void logRequestStackIfEnabled() {
            try {
                if (transactionMonitor.getTogglePropertyHandler().isPropertyEnabled("find-entry-points")
                        && !transactionMonitor.getExitCallMonitoringConfig().disableMonitoring(getExitPointType(), getExitPointName())) {
                    BeanstalkWalker.walk();
                }
            }
            catch (Exception t) {
                logger.Debug(t, "Beanstalk error ");
            }
        }

        /// <summary>
        /// Passes this interceptor to the new exit call; the end path later checks it with
        /// isOriginatingCall.
        /// </summary>
        protected virtual CurrentExitCall createCurrentExitCall(MethodExecutionEnvironment env) {
            return new CurrentExitCall(this);
        }

        /// <summary>
        /// Returns null for a null input or for an exit call of the wrong type, so callers can
        /// treat a mismatch like no exit call.
        /// </summary>
        protected virtual CurrentExitCall getValidatedExitCall(CurrentExitCall currentExitCall, Type expectedClass) {
            if (currentExitCall == null) {
                return null;
            }
            if (ReflectionUtility.isInstance(expectedClass, currentExitCall) == false) {
                if (isDebug) {
                    logger.Debug("Unexpected CurrentExitCall type returned, caught during validation - type was " + ReflectionUtility.getClassName(currentExitCall.GetType())
                            + "  expected type was " + ReflectionUtility.getClassName(expectedClass));
                }
                return null;
            }
            return currentExitCall;
        }

        protected virtual void recordSpanError(Exception thrownException)
        {
            if (isOpenTelemetryEnabled())
            {
                otelSdk.recordSpanError(thrownException);
            }
        }

        /// <summary>
        /// Ends a producer span for messaging frameworks and a client span otherwise, matching the
        /// MQ flag given when the span was created.
        /// </summary>
        private void endSpan(CurrentExitCall exitCall)
        {
            if (isOpenTelemetryEnabled())
            {
                if (isFrameworkMQ())
                {
                    otelSdk.endProducerSpan();
                }
                else
                {
                    otelSdk.endClientSpan();
                }
            }
        }

        /// <summary>
        /// The base header value is empty; subclasses build the real correlation value from the
        /// context.
        /// </summary>
        protected virtual string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            return "";
        }

        /// <summary>
        /// Empty by default, so the base propagation methods write nothing until a subclass knows
        /// how to set headers on its carrier.
        /// </summary>
        protected virtual void setHeaderOnCarrier(Object carrier, string headerName, string headerValue)
        { }

        public override int getPriority()
        {
            return 3000;
        }

        /// <summary>
        /// Correlation runs at begin by default; it runs only if isTransactionCorrelator is also
        /// true.
        /// </summary>
        protected virtual bool isTransactionCorrelatorOnMethodBegin()
        {
            return true;
        }

        /// <summary>
        /// End-time correlation is off by default and is checked only after a successful end-time
        /// backend resolution.
        /// </summary>
        protected virtual bool isTransactionCorrelatorOnMethodEnd()
        {
            return false;
        }

        /// <summary>
        /// Gates all metric, error and snapshot reporting in the end path, and analytics reporting.
        /// </summary>
        protected abstract bool isMetricsReporter();

        /// <summary>
        /// When true, begin resolves the backend and drops the exit call if resolution fails.
        /// </summary>
        protected abstract bool isHostResolverOnMethodBegin();

        /// <summary>
        /// May return null or an uninitialized resolver; identifyBackend then treats the backend as
        /// unresolved.
        /// </summary>
        protected abstract IBackendResolver getBackendResolver(MethodExecutionEnvironment env, IRequestDataStore context);

        /// <summary>
        /// When false, begin never injects correlation headers, even for calls without a
        /// transaction.
        /// </summary>
        protected abstract bool isTransactionCorrelator();

        /// <summary>
        /// Returning null makes both propagation methods skip writing headers.
        /// </summary>
        protected abstract object getHeaderCarrier(MethodExecutionEnvironment env);

        /// <summary>
        /// Fills backend details on the snapshot record before it is saved or added as a query.
        /// </summary>
        protected abstract void addBackendCallDetailsForSnapshot(MethodExecutionEnvironment env, SnapshotExitCall exitCallDetail);

        /// <summary>
        /// Nullable; drives monitoring configuration lookups, metric routing and the default exit
        /// point name.
        /// </summary>
        protected internal abstract TransactionExitPointType? getExitPointType();

    }
}
