/*
 * Tracks outgoing calls made inside a monitored request, as a base for interceptors that wrap a
 * client method. On method begin it finds the thread's BT context, reuses or creates a
 * CurrentExitCall held in the request data store, and may resolve the backend, number the call and
 * propagate correlation headers. When this invocation created the exit call, it also opens an
 * OpenTelemetry span. The value returned from begin comes back as the state of onMethodEndTracked,
 * where only the invocation that owns the exit call ends it, reports metrics and snapshot data,
 * clears the store slot and closes the span. Subclasses supply the exit-call factory, backend
 * resolver, header carrier and exit point type.
 */
using AlviRel.Log;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;
using com.alvirel.ee.agent.appagent.services.findentrypoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;
using com.alvirel.opentelemetry.context.propagation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
  using System;
  using System.Collections.Generic;
  
  /// <summary>
  /// Instances are reused across calls and threads. Per-call state lives only in the BT context and
  /// the CurrentExitCall stored on the transaction or request context, never in fields of this
  /// class.
  /// </summary>
  public abstract class AFastTransactionExitPointInterceptor : AFastTrackedMethodInterceptor
  {
    private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.AFastTransactionExitPointInterceptor");
    
    protected internal const int DEFAULT_TRANSFORMATION_ID = -1;
    
    /// <summary>
    /// Separator placed between the context and the method environment text in the trace log lines
    /// built by logTraceTransactionContext, logTraceFirstInChain and reportMetric.
    /// </summary>
    private const string ENV = "< env > ";
    
    /// <summary>
    /// Supplies the exit-call monitoring config, snapshot service, error monitor and metric
    /// reporters that both lifecycle methods consult.
    /// </summary>
    protected internal readonly TransactionMonitor txMonitor;
    
    /// <summary>
    /// Both lifecycle methods and addDataForAnalytics get the per-thread BT context through this
    /// with no null check, so it must be set for interception to work.
    /// </summary>
    protected internal readonly ThreadLocalManager threadLocalManager;
    
    protected internal readonly TraceContextConfiguration traceContextConfiguration;
    
    /// <summary>
    /// Passed to reportTransientStackTraceIfEnabled on method begin, and only when the thread is
    /// not already inside a transient BT.
    /// </summary>
    private readonly TransientBTDiscoveryOperationsHandler transientBTOpHandler;
    
    /// <summary>
    /// Receives exit calls that implement ISocketInfoExitCall once the backend host has been
    /// resolved, at begin or at end.
    /// </summary>
    private readonly NetVizExitNotificationHandler netVizExitNotificationHandler;
    
    /// <summary>
    /// May be null; socket-event work (async-local exit call, netviz registration, exit
    /// notification) happens only when it is non-null and isEnabled() is true.
    /// </summary>
    private readonly SocketEventManager socketEventManager;
    
    /// <summary>
    /// Never null: both constructors fall back to NoopOtelSDK.INSTANCE without an injector, so span
    /// calls need no null check.
    /// </summary>
    protected internal readonly OtelSdk otelSdk;
    
    /// <summary>
    /// Null without an injector, which makes isOpentelemetryTracingEnabled return false and turns
    /// off every span path.
    /// </summary>
    protected internal readonly TorlelinOpenTelemetryConfiguration otelConfiguration;
    
    /// <summary>
    /// When non-null and running, method begin asks the subclass for host and port info and reports
    /// a transient stack trace to findEntryPointEventChannel.
    /// </summary>
    private readonly FindEntryPointConfiguration findEntryPointConfiguration;
    
    private readonly FindEntryPointEventChannel findEntryPointEventChannel;
    
    /// <summary>
    /// Passed to ErrorObjectFactory as the custom exit point id. It equals the default returned by
    /// getCustomExitPointId, which hasCustomExitPoint treats as "none".
    /// </summary>
    protected internal const long NO_CUSTOM_EXIT_POINT = -1L;
    
    /// <summary>
    /// Static, so one generator is shared by every interceptor instance and thread, and is handed
    /// to both transient stack trace reporters on method begin.
    /// </summary>
    private static readonly BasicCallGraphGenerator basicCallGraphGenerator = new BasicCallGraphGenerator();
    
    /// <summary>
    /// Returning null makes onMethodBeginTracked exit with a null result, so no exit call is
    /// tracked for that invocation.
    /// </summary>
    protected internal abstract CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor interceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId);
    
    public abstract override int getInterceptorId();
    
    public abstract override string getName();
    
    public abstract override string getDescription();
    
    /// <summary>
    /// Gates reportMetric and populateSnapshot at method end and analytics collection. It is also
    /// the default answer of isResponseTimeAndErrorReporter.
    /// </summary>
    protected internal abstract bool isMetricsReporter();
    
    /// <summary>
    /// When true, begin runs backend identification on a fresh exit call and abandons the call if
    /// no host is found.
    /// </summary>
    protected internal abstract bool isHostResolverOnMethodBegin(CurrentExitCall exitCall);
    
    /// <summary>
    /// A null or uninitialized resolver makes identifyBackend return false, which the
    /// host-resolution paths treat as an invalid host.
    /// </summary>
    protected internal abstract IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall);
    
    /// <summary>
    /// Together with isTransactionCorrelationOnMethodEnd, selects whether correlation headers are
    /// written before the call runs, after it returns, or both. setupCorrelation runs at most once
    /// per exit call.
    /// </summary>
    protected internal abstract bool isTransactionCorrelationOnMethodBegin(int transformationId);
    
    protected internal abstract bool isTransactionCorrelationOnMethodEnd(int transformationId);
    
    /// <summary>
    /// Object that correlation and trace headers are written onto. Returning null skips both
    /// propagateTransactionContext and propagateTraceContext.
    /// </summary>
    protected internal abstract object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue);
    
    /// <summary>
    /// Called from decorateSnapshotExitCall only while the store's POJO data gatherer limit is not
    /// reached. If the detail string is left empty, the properties string replaces it.
    /// </summary>
    protected internal abstract void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail);

    /// <summary>
    /// Nullable, but getExitPointName reads .Value, so implementations used with the default name
    /// must return a value.
    /// </summary>
    protected internal abstract TransactionExitPointType? getExitPointType();
    
    /// <summary>
    /// Pulls every collaborator from the LifeCycleManager injector, which is looked up again for
    /// each field.
    /// </summary>
    public AFastTransactionExitPointInterceptor()
    {
      this.txMonitor = TransactionMonitoringService.getTransactionMonitor();
      // Without an injector, all collaborators except the OpenTelemetry SDK stay null and an error
      // is logged once per instance.
      if (LifeCycleManager.getInjector() != null) {
        this.netVizExitNotificationHandler = LifeCycleManager.getInjector().netVizExitNotificationHandler();
        this.threadLocalManager = LifeCycleManager.getInjector().getThreadLocalManager();
        this.transientBTOpHandler = LifeCycleManager.getInjector().getTransientBTDiscoveryOperationsHandler();
        this.socketEventManager = LifeCycleManager.getInjector().socketEventManager();
        this.traceContextConfiguration = LifeCycleManager.getInjector().getTraceContextConfiguration();
        this.otelSdk = LifeCycleManager.getInjector().getOpenTelemetryModule().getOtelSdk();
        this.otelConfiguration = LifeCycleManager.getInjector().getTorlelinOpenTelemetryConfiguration();
        this.findEntryPointConfiguration = LifeCycleManager.getInjector().findEntryPointReporter();
        this.findEntryPointEventChannel = LifeCycleManager.getInjector().getFindEntryPointEventChannel();
      }
      else {
        logger.Error("LifeCycleManager.getInjector() is null, setting netVizExitNotificationHandler and threadLocalManager as null.");
        this.netVizExitNotificationHandler = null;
        this.threadLocalManager = null;
        this.transientBTOpHandler = null;
        this.socketEventManager = null;
        this.traceContextConfiguration = null;
        // Uses the no-op SDK rather than null so span methods can be called unguarded.
        this.otelSdk = NoopOtelSDK.INSTANCE;
        this.otelConfiguration = null;
        this.findEntryPointConfiguration = null;
        this.findEntryPointEventChannel = null;
      }
    }
    
    /// <summary>
    /// Takes the core collaborators from the argument object, but still reads the OpenTelemetry and
    /// find-entry-point pieces from the injector, with the same null fallbacks as the parameterless
    /// constructor.
    /// </summary>
    public AFastTransactionExitPointInterceptor(AFTEPConstructorArgs constructorArgs)
    {
      this.txMonitor = constructorArgs.getTransactionMonitor();
      this.transientBTOpHandler = constructorArgs.getTransientBTOpHandler();
      this.netVizExitNotificationHandler = constructorArgs.getNetVizExitNotificationHandler();
      this.threadLocalManager = constructorArgs.getThreadLocalManager();
      this.socketEventManager = constructorArgs.getSocketEventManager();
      this.traceContextConfiguration = constructorArgs.getTraceContextConfiguration();
      ServiceComponent injector = LifeCycleManager.getInjector();
      if (injector != null)
      {
        this.otelSdk = injector.getOpenTelemetryModule().getOtelSdk();
        this.otelConfiguration = injector.getTorlelinOpenTelemetryConfiguration();
        this.findEntryPointConfiguration = injector.findEntryPointReporter();
        this.findEntryPointEventChannel = injector.getFindEntryPointEventChannel();
      }
      else
      {
        this.otelSdk = NoopOtelSDK.INSTANCE;
        this.otelConfiguration = null;
        this.findEntryPointConfiguration = null;
        this.findEntryPointEventChannel = null;
      }
    }
    
    /// <summary>
    /// Null-safe: a missing configuration counts as disabled.
    /// </summary>
    protected internal virtual bool isOpentelemetryTracingEnabled()
    {
      return this.otelConfiguration != null && this.otelConfiguration.isTracingEnabled();
    }
    
    public virtual bool isOpenTelemetrySupportedForFramework()
    {
      return false;
    }
    
    /// <summary>
    /// Both the global tracing setting and the framework flag must hold. The base framework flag is
    /// false, so no span is created unless a subclass overrides
    /// isOpenTelemetrySupportedForFramework.
    /// </summary>
    public virtual bool isOpenTelemetryEnabled()
    {
      return this.isOpentelemetryTracingEnabled() && this.isOpenTelemetrySupportedForFramework();
    }
    
    /// <summary>
    /// Invoked from onMethodBeginTracked only when this invocation created the exit call. It builds
    /// a trace context provider and asks the SDK to open an outgoing span, which endSpan later
    /// closes.
    /// </summary>
    protected internal virtual void createOutgoingSpan(object invokedObject, string className, string methodName, object[] paramValues, int transformationId, CurrentExitCall currentExitCall, IBTContext btContext, ITransactionContinuationInfo correlationInfo)
    {
      if (!this.isOpenTelemetryEnabled())
      {
        return;
      }
      OtelTraceContextProvider otelTraceContextProvider = this.provideAlvirelTraceContextProvider(invokedObject, className, methodName, paramValues, transformationId, currentExitCall);
      this.otelSdk.createOutgoingSpan(otelTraceContextProvider, null);
    }
    
    protected internal virtual bool isFrameworkMQ()
    {
      return false;
    }
    
    /// <summary>
    /// Combines the span name, the propagator and span attributes with the MQ flag. The same flag
    /// later decides in endSpan whether a producer or a client span is ended.
    /// </summary>
    protected internal virtual OtelTraceContextProvider provideAlvirelTraceContextProvider(object invokedObject, string className, string methodName, object[] paramValues, int transformationId, CurrentExitCall currentExitCall)
    {
      string spanName = this.getSpanName(currentExitCall, className, methodName, paramValues);
      // No return value exists yet at method begin, so null is passed.
      OtelPropagator otelPropagator = this.provideAlvirelPropagator(invokedObject, paramValues, null);
      return this.otelSdk.createOtelTraceContextProvider(spanName, otelPropagator, this.provideAlvirelSpanAttributes(invokedObject, paramValues, currentExitCall), this.isFrameworkMQ());
    }
    
    /// <summary>
    /// Uses the subclass name when it is non-empty, otherwise className and methodName. With the
    /// base generator returning "", class Foo and method Send give "Foo:Send".
    /// </summary>
    protected internal virtual string getSpanName(CurrentExitCall currentExitCall, string className, string methodName, object[] paramValues)
    {
      string spanName = this.generateSpanNameFromExitCall(currentExitCall);
      if (StringOperations.isNotEmpty(spanName))
      {
        return spanName;
      }
      logger.Trace("Host not found. Using a default className:methodName span name");
      return className + ":" + methodName;
    }
    
    protected internal virtual string generateSpanNameFromExitCall(CurrentExitCall currentExitCall)
    {
      return "";
    }

    /// <summary>
    /// Default propagator writes nothing, so spans from the base class carry no headers.
    /// </summary>
    protected internal virtual OtelPropagator provideAlvirelPropagator(object invokedObject, object[] paramValues, object returnValue)
    {
      return NoOpPropagator.INSTANCE;
    }
    
    /// <summary>
    /// Returns a new empty list on each call, so callers may add to it.
    /// </summary>
    protected internal virtual IList<OtelSpanAttribute> provideAlvirelSpanAttributes(object invokedObject, object[] paramValues, CurrentExitCall currentExitCall)
    {
      return new List<OtelSpanAttribute>();
    }
    
    protected internal virtual string getHttpMethod(object invokedObject, object[] paramValues)
    {
      return "GET";
    }
    
    /// <summary>
    /// Default null. It is consulted only while find-entry-point is running, and the result is
    /// forwarded as the reported host info.
    /// </summary>
    protected internal virtual HTTPHost getHostAndPortInfo(object invokedObject, string className, string methodName, object[] paramValues)
    {
      return null;
    }
    
    protected internal virtual string provideCorrelationHeader()
    {
      return null;
    }
    
    /// <summary>
    /// Skipped for async interceptors, matching reportMetric, which reports time only for
    /// synchronous calls.
    /// </summary>
    protected internal virtual void recordSpanError(Exception thrownException)
    {
      if (this.isOpenTelemetryEnabled() && !this.isAsync())
      {
        this.otelSdk.recordSpanError(thrownException);
      }
    }
    
    /// <summary>
    /// Called only from the finally block of onMethodEndTracked for the originating invocation. It
    /// ends a producer span when isFrameworkMQ is true and a client span otherwise.
    /// </summary>
    private void endSpan()
    {
      if (!this.isOpenTelemetryEnabled())
      {
        return;
      }
      if (this.isFrameworkMQ())
      {
        this.otelSdk.endProducerSpan();
        return;
      }
      this.otelSdk.endClientSpan();
    }
    
    /// <summary>
    /// These three flags ask the instrumentation for parameters at begin, an end callback, and the
    /// return value at end. Header carriers, backend resolvers and snapshot details all depend on
    /// them.
    /// </summary>
    public override bool shouldPassParamsToOnMethodBegin()
    {
      return true;
    }
    
    public override bool shouldCallOnMethodEnd()
    {
      return true;
    }
    
    public override bool shouldPassReturnValueToOnMethodEnd()
    {
      return true;
    }
    
    /// <summary>
    /// Returns the newly created CurrentExitCall only when this invocation created it. It returns
    /// null for nested calls, disabled monitoring, missing context, invalid hosts and factory
    /// failures. That return value comes back as state to onMethodEndTracked, which uses it to
    /// decide whether this invocation finishes the exit call.
    /// </summary>
    public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
    {
      // Log levels are read once so the many guarded log calls below do not query the logger
      // again.
      bool isDebugEnabled = logger.IsDebugEnabled;
      bool isTraceEnabled = logger.IsTraceEnabled;
      this.logTraceOnMethodBegin(invokedObject, className, methodName, transformationId, isTraceEnabled);
      IBTContext btContext = this.threadLocalManager.heavyDutyExtractOrCreateBTContext();
      ICurrentTransactionContext currentTransaction = btContext.getCurrentTransaction();
      ICurrentRequestContext currentRequestContext = btContext.getCurrentRequestContext();
      // A transient stack trace is offered only outside a transient BT. Its first argument is true
      // when the thread has neither a transaction nor a request context.
      if (!btContext.isInsideTransientBT()) {
        UninstrumentedCodeUtils.reportTransientStackTraceIfEnabled(currentTransaction == null && currentRequestContext == null, this.transientBTOpHandler, AFastTransactionExitPointInterceptor.basicCallGraphGenerator, this.getExitPointName(), this.getExitPointType());
      }
      HTTPHost hostInfo;
      // Find-entry-point reporting happens before any context check, so it covers calls made
      // outside any monitored request too.
      if (this.findEntryPointConfiguration != null && this.findEntryPointConfiguration.isRunning()) {
        hostInfo = this.getHostAndPortInfo(invokedObject, className, methodName, paramValues);
        UninstrumentedCodeUtils.reportTransientStackTraceIfFEPEnabled(this.findEntryPointEventChannel, AFastTransactionExitPointInterceptor.basicCallGraphGenerator, this.getExitPointName(), this.getExitPointType(), hostInfo);
      }
      // No exit call is tracked without a transaction when the request context is missing or was
      // created by a service endpoint. Correlation headers may still be written, with a null
      // context, when correlation happens at begin, downstream detection is disabled and
      // correlation is not disabled for this exit point.
      if (currentTransaction == null && (currentRequestContext == null || currentRequestContext.isCreatedByServiceEndpoint())) {
        if (this.isTransactionCorrelationOnMethodBegin(transformationId) && this.txMonitor.isDownstreamTransactionDetectionDisabled() && !this.txMonitor.getExitCallMonitoringConfig().disableCorrelation(this.getExitPointType(), this.getExitPointName(), null)) {
          this.propagateTransactionContext(invokedObject, className, methodName, paramValues, null, null, null, transformationId);
        }
        this.logRequestStackIfEnabled();
        this.logDebugContextAreNull(className, methodName, isDebugEnabled);
        return null;
      }
      object result = null;
      // Checked only after the early exits, so disabled monitoring still allows the
      // outside-transaction propagation above.
      if (this.disableMonitoring(currentTransaction))
      {
        logger.Debug("onMethodBeginTracked exiting because monitoring is disabled");
        return null;
      }
      try {
        bool isFirstInChainExitCall = false;
        // The transaction is preferred as the store. The request context is used only when there
        // is no transaction, and it is non-null here because of the check above.
        IRequestDataStore requestDataStore = currentTransaction;
        if (currentTransaction == null) {
          requestDataStore = currentRequestContext;
        }
        // An existing exit call means this invocation is nested inside an exit already tracked on
        // this request. It then reuses that call and leaves result null, so it will not own the
        // end-of-call work.
        CurrentExitCall currentExitCall = requestDataStore.getCurrentExitCall();
        if (currentExitCall == null) {
          currentExitCall = this.createCurrentExitCall(btContext, this, invokedObject, className, methodName, paramValues, transformationId);
          // Logs before the null check, so a failed factory call still shows up in trace output.
          logTraceFirstInChain(invokedObject, className, methodName, paramValues, isTraceEnabled, currentTransaction, currentExitCall);
          if (currentExitCall == null) {
            logger.Debug("onMethodBeginTracked exiting because could not create currentExitCall");
            return null;
          }
          // With socket events on, the exit call is put into async-local storage before it is
          // stored on the request, and netviz registration follows only after the store is
          // updated.
          bool socketEventsEnabled = this.socketEventManager != null && this.socketEventManager.isEnabled();
          if (socketEventsEnabled) {
            if (LifeCycleManager.getInjector() != null) {
              LifeCycleManager.getInjector().getAsyncLocalStorageManager().setCurrentExitCall(currentExitCall);
            }
          }
          requestDataStore.setCurrentExitCall(currentExitCall);
          isFirstInChainExitCall = true;
          result = currentExitCall;
          if (socketEventsEnabled) {
            this.socketEventManager.registerExitForNetviz();
          }
        }
        else {
          logTraceTransactionContext(invokedObject, className, methodName, paramValues, isTraceEnabled, currentTransaction);
        }
        // Begin-time host resolution applies only to an exit call that has neither a component id
        // nor exit call info, and that was just created or is not a CustomCurrentExitCall. If the
        // resolver finds no host, correlation may still run, and then the store slot is cleared
        // whether or not this invocation created the call.
        if (this.isHostResolverOnMethodBegin(currentExitCall)) {
          if (isDebugEnabled) {
            logger.Debug($"hostResolver=true, compId={currentExitCall.getComponentID()}");
          }
          if (currentExitCall.getComponentID() == null && currentExitCall.getExitCallInfo() == null && this.isFirstInChainOrNotCustomExitCall(currentExitCall, isFirstInChainExitCall) && !this.identifyBackend(currentExitCall, invokedObject, className, methodName, paramValues, null, null, requestDataStore)) {
            if (this.isTransactionCorrelationOnMethodBegin(transformationId)) {
              this.setupCorrelation(currentTransaction, currentExitCall, invokedObject, className, methodName, paramValues, null, null, transformationId, btContext.isDoNotPropagate());
            }
            requestDataStore.setCurrentExitCall(null);
            if (isDebugEnabled) {
              logger.Debug("onMethodBeginTracked exiting because not validHost");
            }
            return null;
          }
          // Socket-aware exit calls are registered only after a host was resolved, or when
          // resolution was not needed.
          if (currentExitCall is ISocketInfoExitCall) {
            this.netVizExitNotificationHandler.registerExitCall((ISocketInfoExitCall)currentExitCall);
          }
        }
        // Numbering happens only for a newly created exit call. The test reduces to isAsync() or
        // not isSyncExitEnd(). With both false by default, a counter of 3 becomes 4. A sync
        // interceptor with isSyncExitEnd true keeps the current correlated counter.
        if (isFirstInChainExitCall) {
          int exitCallCounter = requestDataStore.getCorrelatedExitCallCounter();
          if (this.isAsync() || (!this.isAsync() && !this.isSyncExitEnd())) {
            exitCallCounter = requestDataStore.incrementAndGetExitCallCounter();
          }
          currentExitCall.setExitCallCounter(exitCallCounter);
          // A begin-side snapshot sample is taken only inside a transaction that has snapshots on,
          // for a call that is not high-volume, and while the exit-call limit is not reached.
          if (currentTransaction != null && currentTransaction.isSnapshotEnabled() && !currentExitCall.isHighVolume() && !currentTransaction.isExitCallLimitReached()) {
            this.txMonitor.getSnapshotService().collectSampleForExitCallBegin(currentTransaction, this.getExitPointType(), currentExitCall);
          }
        }
        // Runs for nested invocations too. setupCorrelation returns early once the exit call is
        // marked as propagated, so headers are written at most once per exit call.
        if (this.isTransactionCorrelationOnMethodBegin(transformationId)) {
          this.setupCorrelation(currentTransaction, currentExitCall, invokedObject, className, methodName, paramValues, null, null, transformationId, btContext.isDoNotPropagate());
        }
        // A span is opened only by the owning invocation, which keeps begin and end spans paired.
        if (result != null) {
          this.createOutgoingSpan(invokedObject, className, methodName, paramValues, transformationId, currentExitCall, btContext, this.getTransactionContinuationInfo(btContext));
        }
        logger.Debug($"Exit call set to {currentExitCall}");
      }
      catch (Exception e) {
        logger.Error(e, $"Error in onMethodBeginTracked for exit call  {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, null, null)} of the type {this.getExitPointType()}, Current TC : {currentTransaction}");
      }
      this.logTraceOnMethodBeginExiting(isTraceEnabled, result);
      return result;
    }
    
    protected internal virtual bool isSyncExitEnd()
    {
      return false;
    }
    
    /// <summary>
    /// Prefers the in-process correlation info on the BT context, then falls back to the
    /// transaction's identification context. A null result is logged and still passed on.
    /// </summary>
    private ITransactionContinuationInfo getTransactionContinuationInfo(IBTContext btContext)
    {
      ITransactionContinuationInfo transactionContinuationInfo = btContext.getInProcessCorrelationInfo();
      if (transactionContinuationInfo == null) {
        ICurrentTransactionContext currentTransaction = btContext.getCurrentTransaction();
        if (currentTransaction != null) {
          transactionContinuationInfo = currentTransaction.getTransactionIdentificationContext();
        }
      }
      if (transactionContinuationInfo == null) {
        logger.Debug("returning ContinuationInfo is null, not able to propagate otelSpan correctly");
      }
      return transactionContinuationInfo;
    }
    
    private void logTraceOnMethodBeginExiting(bool traceEnabled, object methodContext)
    {
      if (traceEnabled) {
        logger.Trace($"onMethodBeginTracked exiting normally with methodContext {methodContext}");
      }
    }
    
    private void logTraceTransactionContext(object invokedObject, string className, string methodName, object[] paramValues, bool traceEnabled, ICurrentTransactionContext ctContext)
    {
      if (traceEnabled) {
        logger.Trace($"** TEXP Nested : Begin Context > {ctContext}{AFastTransactionExitPointInterceptor.ENV}{MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, null, null)}<");
      }
    }
    
    private void logTraceFirstInChain(object invokedObject, string className, string methodName, object[] paramValues, bool traceEnabled, ICurrentTransactionContext context, CurrentExitCall currentExitCall)
    {
      if (traceEnabled) {
        logger.Trace($"## TEXP First in chain: Begin Context > {context}{AFastTransactionExitPointInterceptor.ENV}{MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, null, null)}< + Created Exit Call {currentExitCall}");
      }
    }
    
    private void logTraceOnMethodBegin(object invokedObject, string className, string methodName, int transformationId, bool traceEnabled)
    {
      if (traceEnabled) {
        logger.Trace($"onMethodBeginTracked entered for invoked object {((invokedObject == null) ? "null" : invokedObject.ToString())} className {className}method name {methodName} transformationId {Convert.ToString(transformationId)}");
      }
    }
    
    /// <summary>
    /// True for the invocation that created the exit call, or when the existing call is not a
    /// CustomCurrentExitCall. A nested invocation therefore never re-identifies a custom exit call.
    /// </summary>
    private bool isFirstInChainOrNotCustomExitCall(CurrentExitCall currentExitCall, bool isFirstInChainExitCall)
    {
      return isFirstInChainExitCall || !(currentExitCall is CustomCurrentExitCall);
    }
    
    /// <summary>
    /// Returns without writing anything when correlation is disabled for this exit point,
    /// propagation is suppressed on the BT context, or headers were already written for this exit
    /// call. A call with no component id is flagged to disable propagation before the headers are
    /// produced.
    /// </summary>
    private void setupCorrelation(ICurrentTransactionContext context, CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId, bool isDoNotPropagate)
    {
      if (this.txMonitor.getExitCallMonitoringConfig().disableCorrelation(this.getExitPointType(), this.getExitPointName(), currentExitCall) | isDoNotPropagate || currentExitCall.hasPropogatedContext()) {
        return;
      }
      if (currentExitCall.getComponentID() == null) {
        currentExitCall.setDisablePropogation(true);
      }
      this.propagateTransactionContext(invokedObject, className, methodName, paramValues, thrownException, returnValue, context, transformationId);
      // Trace context headers are written only after the correlation header, and only when
      // propagation is enabled and the transaction has a trace context.
      if (this.traceContextConfiguration.isPropagationEnabled() && context != null && context.getTraceContext() != null) {
        this.propagateTraceContext(invokedObject, paramValues, thrownException, returnValue, context.getTraceContext());
      }
      // Marks the exit call so that later begin or end invocations skip setupCorrelation.
      currentExitCall.setPropogatedContext(true);
    }
    
    /// <summary>
    /// Mirrors onMethodBeginTracked. State is what begin returned, and
    /// currentExitCall.isOriginatingCall(state) selects the invocation that ends the call, reports
    /// it, clears the store slot and closes the span.
    /// </summary>
    public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
    {
      // The nullable level is passed on to reportMetric, populateSnapshot and reportTimeTaken.
      // Lifted comparisons against a null level are false, so the guarded logs are skipped.
      LogLevel? logLevel = new LogLevel?(LoggerExtensions.GetLevel(logger));
      bool isDebugEnabled = logger.IsDebugEnabled;
      bool isTraceEnabled = logger.IsTraceEnabled;
      this.logTraceOnMethodEnd(state, invokedObject, className, methodName, transformationId, isTraceEnabled);
      // Cleared before any early return, so the flag never outlives this call.
      UninstrumentedCodeUtils.clearFlagThreadLocal();
      IBTContext btContext = this.threadLocalManager.heavyDutyExtractOrCreateBTContext();
      ICurrentTransactionContext currentTransaction = btContext.getCurrentTransaction();
      ICurrentRequestContext currentRequestContext = btContext.getCurrentRequestContext();
      // Unlike begin, this exit happens only when both contexts are missing, so a request context
      // created by a service endpoint continues here. Any thrown exception is still reported as an
      // error with no exit point context.
      if (currentTransaction == null && currentRequestContext == null) {
        if (this.isTransactionCorrelationOnMethodEnd(transformationId) && this.txMonitor.isDownstreamTransactionDetectionDisabled() && !this.txMonitor.getExitCallMonitoringConfig().disableCorrelation(this.getExitPointType(), this.getExitPointName(), null)) {
          this.propagateTransactionContext(invokedObject, className, methodName, paramValues, thrownException, returnValue, null, transformationId);
        }
        if (thrownException != null) {
          this.txMonitor.getErrorMonitor().reportError(ErrorObjectFactory.getErrorObject(thrownException, null, new long?(AFastTransactionExitPointInterceptor.NO_CUSTOM_EXIT_POINT)));
        }
        this.logDebugContextAreNull(className, methodName, isDebugEnabled);
        return;
      }
      // Same precedence as begin: the transaction first, then the request context.
      IRequestDataStore requestDataStore = (IRequestDataStore)currentTransaction ?? currentRequestContext;
      CurrentExitCall currentExitCall = requestDataStore.getCurrentExitCall();
      this.logDebugCurrentExitCall(isDebugEnabled, currentExitCall);
      if (currentExitCall == null) {
        logger.Debug("onMethodEndTracked exiting because currentExitCall is null");
        return;
      }
      bool isDBCall = EntryExitPointTypeUtils.isDatabaseType(this.getExitPointType());
      // Set to false only on the invalid-host path. The finally block still passes it to
      // addDataForAnalytics, so that exit call is left out of analytics.
      bool collectDataForAnalytics = true;
      try {
        // End-time host resolution treats a non-null state as "first in chain". On failure it may
        // set up correlation and resumes the transaction's snapshot before returning, and the
        // finally block still clears the slot and ends the span for the owner.
        if (this.isHostResolverOnMethodEnd(currentExitCall))
        {
          if (currentExitCall.getComponentID() == null && currentExitCall.getExitCallInfo() == null && this.isFirstInChainOrNotCustomExitCall(currentExitCall, state != null) && !this.identifyBackend(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, requestDataStore))
          {
            if (this.isTransactionCorrelationOnMethodEnd(transformationId))
            {
              this.setupCorrelation(currentTransaction, currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId, btContext.isDoNotPropagate());
            }
            if (currentTransaction != null)
            {
              this.txMonitor.getSnapshotService().resumeSnapshot(currentTransaction);
            }
            logger.Debug("onMethodEndTracked exiting because not validHost");
            collectDataForAnalytics = false;
            return;
          }
          if (currentExitCall is ISocketInfoExitCall) {
            this.netVizExitNotificationHandler.registerExitCall((ISocketInfoExitCall)currentExitCall);
          }
        }
        if (this.isTransactionCorrelationOnMethodEnd(transformationId)) {
          this.setupCorrelation(currentTransaction, currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId, btContext.isDoNotPropagate());
        }
        // Lets a subclass refine the backend from response data. The base hook does nothing.
        if (this.txMonitor.isBackendResponseDecorationEnabled()) {
          this.reidentifyBackend(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, requestDataStore);
        }
        // Nested invocations stop after correlation. Only the owner finishes timing and reporting.
        if (currentExitCall.isOriginatingCall(state)) {
          try {
            // The exit call is ended before its elapsed time is read, so the time covers the whole
            // call.
            currentExitCall.endExitCall();
            IErrorObject errorObject = null;
            int elapsedTime = currentExitCall.getElapsedTime();
            if (thrownException != null) {
              errorObject = ErrorObjectFactory.getErrorObject(thrownException, currentExitCall.getExitPointContext(), new long? (AFastTransactionExitPointInterceptor.NO_CUSTOM_EXIT_POINT));
            }
            // Metrics are reported before the snapshot is filled. Non-reporters skip both but
            // still collect the stack trace and send notifications.
            if (this.isMetricsReporter()) {
              this.reportMetric(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentTransaction, currentRequestContext, currentExitCall, logLevel, errorObject, elapsedTime);
              this.populateSnapshot(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentTransaction, currentRequestContext, requestDataStore, currentExitCall, isDBCall, elapsedTime, errorObject, logLevel);
            }
            btContext.getAnalyticsAutoDataCollector().collectStackTrace();
            this.notifyExitCall(currentExitCall, currentTransaction);
            // With save-all enabled, the store keeps a summary of this exit call and is told
            // whether it ended with an exception.
            if (this.txMonitor.isSaveAllExitCalls()) {
              requestDataStore.retainExitCallSummaryIfNotSaved(thrownException != null, currentTransaction);
            }
          }
          catch (Exception e) {
            this.logErrorMethodEndThrowable(invokedObject, className, methodName, paramValues, thrownException, returnValue, currentTransaction, e);
          }
        }
      }
      finally
      {
        // Runs on every path past the null check, including the invalid-host return. EUM is
        // notified and analytics fed before the slot is cleared, and span error recording and span
        // closing come last.
        if (currentExitCall.isOriginatingCall(state))
        {
          if (isTraceEnabled) {
            logger.Trace($"onMethodEndTracked is clearing current exit call for {requestDataStore.ToString()}");
          }
          EUMContext.notifyEUMContextOnExitCallEnd(currentTransaction);
          this.addDataForAnalytics(invokedObject, className, paramValues, currentTransaction, currentExitCall, collectDataForAnalytics);
          requestDataStore.setCurrentExitCall(null);
          if (thrownException != null)
          {
            this.recordSpanError(thrownException);
          }
          this.endSpan();
        }
      }
      if (isTraceEnabled) {
        logger.Trace("onMethodEndTracked exiting normally");
      }
    }
    
    private void logErrorMethodEndThrowable(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, Exception e)
    {
      logger.Error(e, $"Error in onMethodEndTracked for exit call  {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, thrownException, returnValue)} of the type {this.getExitPointType()}, Current TC :{context}");
    }

    private void logDebugCurrentExitCall(bool debugEnabled, CurrentExitCall currentExitCall)
    {
      if (debugEnabled) {
        logger.Debug($"onMethodEndTracked found CurrentExitCall {((currentExitCall == null) ? "null" : currentExitCall.ToString())}");
      }
    }
    
    private void logDebugContextAreNull(string className, string methodName, bool debugEnabled)
    {
      if (debugEnabled) {
        logger.Debug($"onMethodBeginTracked exiting because context and request context are null for class={className} and method={methodName}");
      }
    }
    
    private void logTraceOnMethodEnd(object state, object invokedObject, string className, string methodName, int transformationId, bool traceEnabled)
    {
      if (traceEnabled) {
        logger.Trace($"onMethodEndTracked entered for invoked object {((invokedObject == null) ? "null" : invokedObject.ToString())} state {((state == null) ? "null" : state.ToString())} className {className}method name {methodName} transformationId {Convert.ToString(transformationId)}");
      }
    }
    
    /// <summary>
    /// Skipped when socket events are absent or off, matching the registration done at begin.
    /// </summary>
    private void notifyExitCall(CurrentExitCall exitCall, ICurrentTransactionContextBase context)
    {
      if (this.socketEventManager != null && this.socketEventManager.isEnabled()) {
        this.socketEventManager.notifyExitCall(exitCall, context);
      }
    }
    
    /// <summary>
    /// Called only when backend response decoration is enabled. The base implementation does
    /// nothing.
    /// </summary>
    protected internal virtual void reidentifyBackend(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker)
    {
    }
    
    /// <summary>
    /// Fetches the BT context again rather than taking it as a parameter. The call is added only
    /// for synchronous metrics reporters, with an enabled collector, when the transaction should
    /// report to analytics, and unless the host was found invalid.
    /// </summary>
    protected internal virtual void addDataForAnalytics(object invokedObject, string className, object[] paramValues, ICurrentTransactionContext context, CurrentExitCall currentExitCall, bool collectDataForAnalytics)
    {
      IAnalyticsCollector analyticsCollector = this.threadLocalManager.heavyDutyExtractOrCreateBTContext().getAnalyticsCollector();
      if (this.isMetricsReporter() && !this.isAsync() && analyticsCollector.isEnabled() && this.txMonitor.shouldReportToAnalytics(context) && collectDataForAnalytics) {
        analyticsCollector.addExitCall(currentExitCall);
      }
    }
    
    /// <summary>
    /// Time is reported only for synchronous exit calls, while errors are reported for both kinds.
    /// The trace line is skipped when logLevel is null.
    /// </summary>
    protected internal virtual void reportMetric(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, ICurrentRequestContext requestContext, CurrentExitCall currentExitCall, LogLevel? logLevel, IErrorObject errorObject, int timeTaken)
    {
      if (logLevel <= LogLevel.Trace) {
        logger.Trace($"TEXP : End Context > {context}{AFastTransactionExitPointInterceptor.ENV}{MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, thrownException, returnValue)}<");
      }
      if (!this.isAsync()) {
        this.reportTimeTaken(context, currentExitCall, requestContext, invokedObject, className, methodName, paramValues, thrownException, returnValue, timeTaken, logLevel);
      }
      if (thrownException != null)
      {
        this.txMonitor.getErrorMonitor().reportError(errorObject);
      }
    }
    
    /// <summary>
    /// Used while a snapshot is active. A call with nested async calls is always kept. A DB call
    /// needs an error or a time at or above the DB minimum; for example, 12 ms against a 10 ms
    /// minimum is kept. A non-DB call is kept unless it is high-volume and faster than the
    /// exit-call minimum.
    /// </summary>
    protected internal virtual bool shouldTakeExitSnapshot(CurrentExitCall currentExitCall, int timeTaken, bool isDBCall, Exception thrownException)
    {
      if (currentExitCall.hasNestedAsyncCallsWhenSnapshotIsEnabled())
      {
        return true;
      }
      if (isDBCall && (timeTaken >= this.txMonitor.getSnapshotService().getAppropriateMinDurationForJDBCCallSample() || thrownException != null)) {
        return true;
      }
      if (!isDBCall)
      {
        if (!currentExitCall.isHighVolume() || timeTaken >= this.txMonitor.getSnapshotService().getMinDurationForExitCallSave())
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Requires a component id and an exit-call limit not yet reached. DB calls past the SQL
    /// capture limit are dropped unless they have nested async calls. An active snapshot builds a
    /// new SnapshotExitCall. Otherwise slow, failed or nested calls are kept, and for non-DB calls
    /// the store saves its current exit call instead. The result, possibly null, always goes
    /// through decorateSnapshotExitCall.
    /// </summary>
    protected internal virtual SnapshotExitCall populateSnapshot(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, ICurrentRequestContext requestContext, IRequestDataStore exitCallTracker, CurrentExitCall currentExitCall, bool isDBCall, int timeTaken, IErrorObject errorObject, LogLevel? logLevel)
    {
      SnapshotExitCall snapshotExitCall = null;
      bool isSnapshotActive = context != null && context.isSnapshotEnabled();
      bool isDevModeEnabled = context != null && context.isDevModeEnabled();
      if (currentExitCall.getComponentID() != null && !exitCallTracker.isExitCallLimitReached()) {
        if (isDBCall && exitCallTracker.isSQLCaptureLimitReached() && !currentExitCall.hasNestedAsyncCallsWhenSnapshotIsEnabled()) {
          logger.Debug($"DB calls over limit, dropping DB call for snapshot, CEC={currentExitCall}, time taken={timeTaken}");
        } else if (isSnapshotActive) {
          // In dev mode every DB call is captured, whatever its time.
          if ((isDBCall && isDevModeEnabled) || this.shouldTakeExitSnapshot(currentExitCall, timeTaken, isDBCall, thrownException)) {
            logger.Debug($"Populating snapshot with exit call {currentExitCall}, time taken={timeTaken}");
            snapshotExitCall = this.createSnapshotExitCall(context, className, methodName, timeTaken, errorObject, currentExitCall, requestContext);
            exitCallTracker.incrementGlobalExitCallCounter();
          } else {
            logger.Debug($"Dropping exit call for snapshot, CEC={currentExitCall}, time taken={timeTaken}, db_call={isDBCall}");
          }
        } else {
          if (isDBCall && (thrownException != null || timeTaken >= this.txMonitor.getSnapshotService().getAppropriateMinDurationForJDBCCallSample() || currentExitCall.hasNestedAsyncCallsWhenSnapshotIsEnabled())) {
            snapshotExitCall = this.createSnapshotExitCall(context, className, methodName, timeTaken, errorObject, currentExitCall, requestContext);
            exitCallTracker.incrementGlobalExitCallCounter();
          } else if(!isDBCall && (thrownException != null || EntryExitPointTypeUtils.isAsyncMessaging(this.getExitPointType()) || timeTaken >= this.txMonitor.getSnapshotService().getMinDurationForExitCallSave() || currentExitCall.hasNestedAsyncCallsWhenSnapshotIsEnabled())) {
            // Non-DB calls outside an active snapshot reuse the store's snapshot exit call object
            // and save the current exit call with its error instead of building a new one.
            snapshotExitCall = exitCallTracker.getSnapshotExitCall(true);
            exitCallTracker.saveCurrentExitCall(errorObject);
            exitCallTracker.incrementGlobalExitCallCounter();
          } else if(!isDBCall && context == null && requestContext != null && !currentExitCall.isHighVolume()) {
            exitCallTracker.saveCurrentExitCall(errorObject);
            exitCallTracker.incrementGlobalExitCallCounter();
          }
        }
      } else if(currentExitCall.getComponentID() == null) {
        logger.Debug($"The component ID of CEC is null, no snapshot exit call at class {className} method {methodName} is created, CEC: {currentExitCall}");
      } else if(exitCallTracker.isExitCallLimitReached() && logger.IsDebugEnabled) {
        logger.Debug($"Exit call limit {this.txMonitor.getSnapshotService().getMaxExitCalls()} is reached (currently {exitCallTracker.getGlobalExitCallCounter()}) , no snapshot exit calll created");
      }
      snapshotExitCall = this.decorateSnapshotExitCall(snapshotExitCall, currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, context, exitCallTracker, isSnapshotActive, isDBCall, logLevel);
      return snapshotExitCall;
    }
    
    /// <summary>
    /// A non-null entry gets network stats, heap allocations when the heap counter is on, backend
    /// details while under the POJO limit, and query tracking for DB calls, and is reported when
    /// the snapshot is active. With no entry but an active snapshot, the snapshot is resumed
    /// instead.
    /// </summary>
    protected internal virtual SnapshotExitCall decorateSnapshotExitCall(SnapshotExitCall snapshotExitCall, CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, IRequestDataStore exitCallTracker, bool isSnapshotActive, bool isDBCall, LogLevel? logLevel)
    {
      if (snapshotExitCall != null)
      {
        this.addNetworkStatsToSnapshotExitCall(snapshotExitCall, currentExitCall);
        if (AHeapCounter.currentHeapCounter.isEnabled()) {
          this.addHeapAllocationsToSnapshotExitCall(snapshotExitCall, currentExitCall);
        }
        if (!exitCallTracker.isPojoDataGathererLimitReached())
        {
          this.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, snapshotExitCall);
          if (StringOperations.isEmpty(snapshotExitCall.getDetailString()))
          {
            if (logger.IsDebugEnabled) {
              logger.Debug("No detail string for snapshot exit call, adding properties string instead.");
            }
            // An empty detail string falls back to the call's own properties text, so the entry
            // always carries some detail after backend details run.
            snapshotExitCall.setDetailString(snapshotExitCall.getPropertiesAsString());
          }
        }
        if (isDBCall) {
          exitCallTracker.addQuery(snapshotExitCall);
        }
        if (isSnapshotActive) {
          this.reportExitCallForSnapshot(context, invokedObject, className, methodName, paramValues, thrownException, returnValue, snapshotExitCall, currentExitCall, logLevel);
        }
      }
      else if(isSnapshotActive) {
        this.txMonitor.getSnapshotService().resumeSnapshot(context);
      }
      return snapshotExitCall;
    }
    
    private bool isJDBCResultSet(object returnValue)
    {
      return EntryExitPointTypeUtilsHelper.isResultSet(returnValue);
    }
    
    /// <summary>
    /// Closes the begin-side sample taken in onMethodBeginTracked. A result-set return value is
    /// linked to this snapshot entry.
    /// </summary>
    private void reportExitCallForSnapshot(ICurrentTransactionContext context, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall snapshotExitCall, CurrentExitCall currentExitCall, LogLevel? logLevel)
    {
      this.txMonitor.getSnapshotService().collectSampleForExitCallEnd(context, snapshotExitCall, this.getExitPointType(), currentExitCall);
      if (logLevel <= LogLevel.Debug) {
        logger.Debug($"Snapshot reported for {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues, thrownException, returnValue)}: timetaken :{snapshotExitCall.getTimeTakenInMillis()}: type :{this.getExitPointType()}");
      }
      if (this.isJDBCResultSet(returnValue)) {
        ResultSetTracker.trackResultSetWithSECPartOfCGCorrespondingToStmt(returnValue, snapshotExitCall);
      }
    }
    
    /// <summary>
    /// Builds a snapshot entry for the exit call. The sequence counter is the transaction's
    /// correlated sequence plus "|" plus the exit call counter; for example, "1|2" and counter 4
    /// give "1|2|4", and with no transaction just "4".
    /// </summary>
    private SnapshotExitCall createSnapshotExitCall(ICurrentTransactionContext context, string className, string methodName, int timeTaken, IErrorObject errorObject, CurrentExitCall currentExitCall, ICurrentRequestContext requestContext)
    {
      bool isTimeElapsedInNanos = currentExitCall.isTimeElapsedInNanos();
      SnapshotExitCall snapshotExitCall = new SnapshotExitCall();
      if (errorObject != null)
      {
        snapshotExitCall.setErrorCount(1);
        snapshotExitCall.setErrorDetails(this.getErrorMessage(errorObject));
      }
      snapshotExitCall.setCallingMethod(className + "." + methodName);
      int exitCallCounter = currentExitCall.getExitCallCounter();
      string sequenceString = (context != null) ? context.getCorrelatedSequenceString() : null;
      if (sequenceString != null)
      {
        snapshotExitCall.setSnapshotSequenceCounter(sequenceString + "|" + exitCallCounter.ToString());
      }
      else
      {
        snapshotExitCall.setSnapshotSequenceCounter(Convert.ToString(exitCallCounter));
      }
      // Response-time reporters record the time, in nanos plus converted millis when the call was
      // timed in nanos. Async non-reporters get -1 millis, and other non-reporters leave the time
      // unset.
      if (this.isResponseTimeAndErrorReporter())
      {
        if (isTimeElapsedInNanos)
        {
          snapshotExitCall.setTimeTakenInNanos(timeTaken);
          snapshotExitCall.setTimeTakenInMillis((int)ClockUtilsHelper.convertNanoSecstoMilliSecs(timeTaken));
        }
        else
        {
          snapshotExitCall.setTimeTakenInMillis(timeTaken);
        }
      }
      else if (this.isAsync())
      {
        snapshotExitCall.setTimeTakenInMillis(-1);
      }
      snapshotExitCall.setToComponentId(currentExitCall.getComponentIDForSnapshotExitCall());
      snapshotExitCall.setType(this.getExitPointType());
      snapshotExitCall.setExitPointName(this.getExitPointName());
      snapshotExitCall.setCustomExitPointId(this.getCustomExitPointId(currentExitCall));
      // The start time is always attached as a property, after any error details.
      NameValuePair nameValuePair = new NameValuePair("Start Time", Convert.ToString(currentExitCall.getStartTimeInMillis()));
      snapshotExitCall.addProperties(new NameValuePair[]
                               {
                             nameValuePair
                               });
      snapshotExitCall.setNestedAsyncCalls(currentExitCall.getNestedAsyncCallsWhenSnapshotIsEnabled());
      logger.Debug($"Created SnapshotExitCall [{snapshotExitCall}]");
      return snapshotExitCall;
    }
    
    protected internal virtual string getErrorMessage(IErrorObject errorObject)
    {
      return errorObject.getEventSummary();
    }
    
    /// <summary>
    /// Returns true when the exit point type is disabled in the exit-point delegate. When
    /// monitoring is disabled for this type and name, a transaction with snapshots on keeps
    /// monitoring unless snapshots are disabled too. Without an active snapshot it returns true.
    /// </summary>
    protected internal virtual bool disableMonitoring(ICurrentTransactionContext context)
    {
      if (this.txMonitor.getExitCallMonitoringConfig().isDisabledInExitPointDelegate(this.getExitPointType()))
      {
        return true;
      }
      if (this.txMonitor.getExitCallMonitoringConfig().disableMonitoring(this.getExitPointType(), this.getExitPointName()))
      {
        if (context != null && context.isSnapshotEnabled())
        {
          if (this.txMonitor.getExitCallMonitoringConfig().disableSnapshots(this.getExitPointType(), this.getExitPointName()))
          {
            return true;
          }
        }
        else
        {
          if (logger.IsTraceEnabled) {
            logger.Trace($"Exit call monitoring disabled for [{this.getExitPointType()}]");
          }
          return true;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Lets the subclass resolver fill host data into the exit call, handles overflow backends,
    /// then resolves the component id. The result says whether the exit call now has host info.
    /// </summary>
    public virtual bool identifyBackend(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker)
    {
      IFastBackendResolver backendResolver = this.getBackendResolver(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallTracker, currentExitCall);
      if (backendResolver == null) {
        return false;
      }
      if (!backendResolver.isInitialized()) {
        return false;
      }
      backendResolver.identifyBackendHost(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallTracker, currentExitCall);
      // An overflow backend always disables propagation. If it is not registered, identification
      // fails. Otherwise the overflow backend becomes the backend call id before component
      // resolution.
      if (currentExitCall.getExitCallInfo() != null && currentExitCall.getExitCallInfo().isOverflowBackend()) {
        currentExitCall.setDisablePropogation(true);
        if (!currentExitCall.getExitCallInfo().isOverflowBackendRegistered()) {
          return false;
        }
        currentExitCall.setBackendCallID(currentExitCall.getExitCallInfo().getOverflowBackend());
      }
      ComponentResolver.resolveComponentID(currentExitCall);
      return currentExitCall.hasHostInfo();
    }
    
    /// <summary>
    /// Default -1, which hasCustomExitPoint reads as "no custom exit point".
    /// </summary>
    protected internal virtual long getCustomExitPointId(CurrentExitCall exitCall)
    {
      return -1L;
    }
    
    private bool hasCustomExitPoint(CurrentExitCall exitCall)
    {
      return this.getCustomExitPointId(exitCall) != -1L;
    }
    
    /// <summary>
    /// Captures everything needed to report the call later, for exit calls made with only a request
    /// context. The ART and error flag follows the same rule as in reportTimeTaken.
    /// </summary>
    private DeferredExitCallMetric createDeferredExitPointMetric(CurrentExitCall exitCall, Exception thrownException, int timeTaken, string componentId, ExitCallInfo exitCallInfo)
    {
      DeferredExitCallMetric deferredExitCallMetric = new DeferredExitCallMetric();
      deferredExitCallMetric.exitPointType = this.getExitPointType();
      deferredExitCallMetric.customExitPointId = this.getCustomExitPointId(exitCall);
      deferredExitCallMetric.exitPointName = this.getExitPointName();
      deferredExitCallMetric.hasCustomExitPoint = this.hasCustomExitPoint(exitCall);
      deferredExitCallMetric.componentId = componentId;
      deferredExitCallMetric.exitCallInfo = exitCallInfo;
      deferredExitCallMetric.isError = (thrownException != null);
      deferredExitCallMetric.timeTaken = timeTaken;
      bool monitoringDisabled = this.txMonitor.getExitCallMonitoringConfig().disableMonitoring(this.getExitPointType(), this.getExitPointName());
      deferredExitCallMetric.toReportARTAndErrorMetric = (!monitoringDisabled && this.isResponseTimeAndErrorReporter());
      return deferredExitCallMetric;
    }
    
    /// <summary>
    /// With only a request context, the metric is attached to the exit call as deferred, if the
    /// request context's deferred counter can still grow, and nothing else is reported. With a
    /// transaction, calls that have a component id go through the registered path and those without
    /// one through the unregistered path. Failures are logged as warnings.
    /// </summary>
    protected internal virtual void reportTimeTaken(ICurrentTransactionContext context, CurrentExitCall exitCall, ICurrentRequestContext requestContext, object obj, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int timeTaken, LogLevel? logLevel)
    {
      if (context == null && requestContext != null) {
        if (exitCall != null && requestContext.incrementDeferredExitCallCounterIfPossible()) {
          exitCall.setDeferredExitCallMetric(this.createDeferredExitPointMetric(exitCall, thrownException, timeTaken, exitCall.getComponentID(), exitCall.getExitCallInfo()));
        }
        return;
      }
      try {
        string componentID = exitCall.getComponentID();
        IList<ComponentLink> callerComponentList = context.getCallerComponentList();
        AgentBusinessTransaction transaction = context.getTransaction();
        if (transaction != null) {
          bool toReportARTAndErrorMetric = !this.txMonitor.getExitCallMonitoringConfig().disableMonitoring(this.getExitPointType(), this.getExitPointName()) && this.isResponseTimeAndErrorReporter();
          long heapAllocationsInExit = exitCall.getHeapAllocationsInExit();
          if (componentID != null) {
            TransactionExitPointType? transactionExitPointType = this.getExitPointType();
            // The OOTB custom variants are used only for CUSTOM or CUSTOM_ASYNC types that also
            // have a custom exit point id. Every other case, including custom types with id -1,
            // uses the regular reporters.
            if ((transactionExitPointType != TransactionExitPointType.CUSTOM && transactionExitPointType != TransactionExitPointType.CUSTOM_ASYNC) || !this.hasCustomExitPoint(exitCall)) {
              transaction.getPerformanceDataHolder().reportRegisteredExitCallData(context, componentID, this.getExitPointType(), this.getExitPointName(), callerComponentList, toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent(), heapAllocationsInExit);
              this.txMonitor.getComponentMetricReporter().reportRegisteredExitCallData(context, callerComponentList, componentID, this.getExitPointType(), this.getExitPointName(), toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent(), heapAllocationsInExit);
              if (exitCall.getBackendCallID() != null) {
                this.txMonitor.getBackendMetricReporter().reportExitCallData(this.getExitPointType(), this.getExitPointName(), timeTaken, thrownException != null);
              }
            }
            else {
              transaction.getPerformanceDataHolder().reportOOTBCustomRegisteredExitCallData(context, componentID, this.getExitPointType(), callerComponentList, this.getExitPointName(), toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent(), heapAllocationsInExit);
              this.txMonitor.getComponentMetricReporter().reportOOTBCustomRegisteredExitCallData(context, componentID, this.getExitPointType(), callerComponentList, this.getExitPointName(), toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent());
            }
            // Per-thread allocation counts are also passed to the heap allocation tracer only in
            // SLOW mode, and only when a controller and tracer exist.
            if (heapAllocationsInExit > 0L)
            {
              AHeapCounter.Mode? currentMode = AHeapCounter.currentHeapCounter.getCurrentMode();
              if (currentMode.GetValueOrDefault() == AHeapCounter.Mode.SLOW)
              {
                IHeapCountController heapCountController = TransactionMonitoringService.getHeapCountController();
                if (heapCountController != null)
                {
                  IHeapAllocationTracer heapAllocationTracer = heapCountController.getHeapAllocationTracer();
                  if (heapAllocationTracer != null)
                  {
                    heapAllocationTracer.setAllAllocationCountsAtExitEnd(context, exitCall, AHeapCounter.currentHeapCounter.getAllAllocationCountsForCurrentThread());
                  }
                }
              }
            }
            AExitComponent exitComponent = exitCall.getExitComponent();
            // Calls to a foreign component are also reported to the cross-application reporter.
            if (ExitComponentHelper.isForeignComponent(exitComponent))
            {
              this.txMonitor.getCrossAppMetricReporter().reportRegisteredExitCallData(this.getExitPointType(), this.getExitPointName(), toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitComponent);
            }
          }
          else {
            // Reads the exit call info from the transaction's current exit call rather than the
            // parameter. When called from onMethodEndTracked the slot still holds this call,
            // because it is cleared only in that method's finally block.
            ExitCallInfo exitCallInfo = context.getCurrentExitCall().getExitCallInfo();
            if (exitCallInfo != null) {
              TransactionExitPointType? transactionExitPointType = this.getExitPointType();
              if ((transactionExitPointType != TransactionExitPointType.CUSTOM && transactionExitPointType != TransactionExitPointType.CUSTOM_ASYNC) || !this.hasCustomExitPoint(exitCall)) {
                transaction.getPerformanceDataHolder().reportUnregisteredExitCallData(context, exitCallInfo, this.getExitPointType(), this.getExitPointName(), callerComponentList, toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent(), exitCall.getHeapAllocationsInExit());
              }
              else {
                transaction.getPerformanceDataHolder().reportOOTBCustomUnregisteredExitCallData(context, exitCallInfo, this.getExitPointType(), callerComponentList, this.getExitPointName(), toReportARTAndErrorMetric, timeTaken, thrownException != null, exitCall.isTimeElapsedInNanos(), exitCall, exitCall.getExitComponent(), exitCall.getHeapAllocationsInExit());
              }
            }
          }
          if (logLevel <= LogLevel.Debug) {
            logger.Debug($"Reported Exit Point Metrics for bt : {transaction}, toReportARTAndErrorMetric :{toReportARTAndErrorMetric}");
          }
        }
      }
      catch (Exception e) {
        logger.Warn(e, $"Error in reporting exit point metrics for bt {MethodExecutionEnvironment.ToString((object)requestContext, className, methodName, paramValues, thrownException, returnValue)} of exit point type {this.getExitPointType()}, context :{context}");
      }
    }
    
    protected internal virtual bool isResponseTimeAndErrorReporter()
    {
      return this.isMetricsReporter();
    }
    
    protected internal virtual bool isAsync()
    {
      return false;
    }
    
    protected internal virtual bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
    {
      return false;
    }
    
    /// <summary>
    /// Called from begin's no-context path. It walks the stack only when the "find-entry-points"
    /// toggle is on and monitoring is not disabled for this exit point. Errors are logged at debug
    /// level and never escape.
    /// </summary>
    protected internal virtual void logRequestStackIfEnabled()
    {
      try {
        if (this.txMonitor.getTogglePropertyHandler().isPropertyEnabled("find-entry-points") && !this.txMonitor.getExitCallMonitoringConfig().disableMonitoring(this.getExitPointType(), this.getExitPointName()))
        {
          this.walkStackTrace();
        }
      }
      catch (Exception e) {
        logger.Debug(e, "Beanstalk error ");
      }
    }
    
    protected internal virtual void walkStackTrace()
    {
      BeanstalkWalker.walk();
    }
    
    /// <summary>
    /// Writes the correlation header onto the subclass carrier. It does nothing when there is no
    /// carrier or the produced header is empty. The context is null when called from outside a
    /// transaction.
    /// </summary>
    protected internal virtual void propagateTransactionContext(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, int transformationId)
    {
      object headerCarrier = this.getHeaderCarrier(invokedObject, paramValues, returnValue);
      if (headerCarrier == null) {
        return;
      }
      // The base produceCorrelationHeader returns "", so nothing is written unless a subclass
      // supplies a header.
      string correlationHeader = this.produceCorrelationHeader(context, headerCarrier);
      if (StringOperations.isEmpty(correlationHeader)) {
        return;
      }
      this.setHeaderOnCarrier(headerCarrier, "ralbevelheader", correlationHeader);
    }
    
    /// <summary>
    /// Writes W3C trace context headers only when the subclass allows extra headers and provides a
    /// carrier. tracestate is written only after traceparent, and never without it.
    /// </summary>
    protected internal virtual void propagateTraceContext(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, TraceContext traceContext)
    {
      if (!this.canWriteExtraHeaders()) {
        return;
      }
      object headerCarrier = this.getHeaderCarrier(invokedObject, paramValues, returnValue);
      if (headerCarrier == null) {
        return;
      }
      string traceparent = traceContext.getTraceparent();
      if (traceparent == null) {
        return;
      }
      this.setHeaderOnCarrier(headerCarrier, "traceparent", traceparent);
      string tracestate = traceContext.getTracestate();
      if (tracestate == null) {
        return;
      }
      this.setHeaderOnCarrier(headerCarrier, "tracestate", tracestate);
    }
    
    protected internal virtual string produceCorrelationHeader(ICurrentTransactionContext context)
    {
      return "";
    }
    
    /// <summary>
    /// Carrier-aware overload used by propagateTransactionContext. By default it ignores the
    /// carrier and delegates to the context-only version.
    /// </summary>
    protected internal virtual string produceCorrelationHeader(ICurrentTransactionContext context, object carrier)
    {
      return this.produceCorrelationHeader(context);
    }
    
    /// <summary>
    /// Base implementation writes nothing. Subclasses override it to put headers on their carrier
    /// type.
    /// </summary>
    protected internal virtual void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
    {
    }
    
    /// <summary>
    /// Alias kept so callers can add HTTP headers through the same carrier hook.
    /// </summary>
    protected internal virtual void addHttpHeader(object carrier, string headerName, string headerValue)
    {
      this.setHeaderOnCarrier(carrier, headerName, headerValue);
    }
    
    protected internal virtual bool canWriteExtraHeaders()
    {
      return false;
    }
    
    /// <summary>
    /// Derives the name from the enum value of getExitPointType, so a null type throws
    /// InvalidOperationException here.
    /// </summary>
    protected internal virtual string getExitPointName()
    {
      TransactionExitPointType? exitPointType = this.getExitPointType();
      return EnumHelper.getName<TransactionExitPointType>((int)exitPointType.Value, exitPointType);
    }
    
    public virtual int getPriority()
    {
      return 6000;
    }
    
    /// <summary>
    /// Adds properties only when the call did at least one socket read or write, and each property
    /// only when its value is positive. The list capacity matches the six possible entries.
    /// </summary>
    private void addNetworkStatsToSnapshotExitCall(SnapshotExitCall snapshotExitCall, CurrentExitCall currentExitCall)
    {
      if (snapshotExitCall != null && currentExitCall != null && (currentExitCall.getNumSocketReads() > 0L || currentExitCall.getNumSocketWrites() > 0L))
      {
        List<NameValuePair> list = new List<NameValuePair>(6);
        if (currentExitCall.getNumSocketReads() > 0L) {
          list.Add(new NameValuePair("Number of socket reads", Convert.ToString(currentExitCall.getNumSocketReads())));
        }
        if (currentExitCall.getSocketReadBytes() > 0L) {
          list.Add(new NameValuePair("Number of bytes read from socket", Convert.ToString(currentExitCall.getSocketReadBytes())));
        }
        if (currentExitCall.getSocketReadTime() > 0L) {
          list.Add(new NameValuePair("Socket read time", Convert.ToString(currentExitCall.getSocketReadTime())));
        }
        if (currentExitCall.getNumSocketWrites() > 0L) {
          list.Add(new NameValuePair("Number of socket writes", Convert.ToString(currentExitCall.getNumSocketWrites())));
        }
        if (currentExitCall.getSocketWriteBytes() > 0L) {
          list.Add(new NameValuePair("Number of bytes written to socket", Convert.ToString(currentExitCall.getSocketWriteBytes())));
        }
        if (currentExitCall.getSocketWriteTime() > 0L) {
          list.Add(new NameValuePair("Socket write time", Convert.ToString(currentExitCall.getSocketWriteTime())));
        }
        snapshotExitCall.addProperties(list.ToArray());
      }
    }
    
    /// <summary>
    /// Adds the allocation count only when it is positive. decorateSnapshotExitCall calls it only
    /// while the heap counter is enabled.
    /// </summary>
    private void addHeapAllocationsToSnapshotExitCall(SnapshotExitCall snapshotExitCall, CurrentExitCall currentExitCall)
    {
      if (snapshotExitCall != null && currentExitCall != null) {
        long heapAllocationsInExit = currentExitCall.getHeapAllocationsInExit();
        if (heapAllocationsInExit > 0L) {
          snapshotExitCall.addProperties(new NameValuePair[]
          {
            new NameValuePair("Number of Heap Allocations", Convert.ToString(heapAllocationsInExit))
          });
        }
      }
    }
  }
}
