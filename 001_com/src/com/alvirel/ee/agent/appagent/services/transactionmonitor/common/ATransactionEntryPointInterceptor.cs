/*
 * Base class for interceptors at points where a business transaction can start. On each
 * intercepted call it decides whether to join the transaction already on the BT context or to ask
 * the entry point's transaction acceptor to create one. onMethodBeginTracked builds a match-point
 * payload through the subclass's initPayLoad, accepts or continues the transaction, starts the
 * snapshot and, when enabled, an OpenTelemetry span, then runs transient BT, live mode and service
 * endpoint detection and returns a byte whose bits record what it set up and which contexts it
 * owns. onMethodEndTracked decodes those bits and undoes that work: it ends service endpoints and
 * transient sessions, finishes and reports an owned transaction, and releases payloads and request
 * contexts. Begin and end share state through the transaction monitor's BT context and the
 * lastComponentLinkThreadLocal slot, so each begin relies on its matching end for cleanup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.opentelemetry;
using com.alvirel.opentelemetry.api;
using com.alvirel.opentelemetry.context.propagation;
using ITransactionEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionEntryPointInterceptor;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// A transaction entry point represents any entity which can initiate a business transaction. Eg. a servlet container, a EJB container A transaction entry point knows when to create a new transaction and when to participate in an existing transaction
    /// </summary>
    public abstract class ATransactionEntryPointInterceptor : AFastTrackedMethodInterceptor, IDisposable, ITransactionEntryPointInterceptor
    {

        /// <summary>
        /// Rate-limited wrapper around logger, built in the constructor with a limit of one message
        /// per NESTED_SEP_REPORT_PERIOD. It is used only to report a service endpoint found inside
        /// a local segment context that this call did not create, so a busy nested path produces at
        /// most one such warning per period instead of one per call.
        /// </summary>
        private readonly ILogger nestedSEPsLogger;
        private const int NESTED_SEP_REPORT_PERIOD = 60 * 60 * 1000; // 1 hour

        /// <summary>
        /// Mask over the two low state bits: 1 marks ownership of the request context and 2
        /// ownership of the transaction context. _onMethodEndTracked skips all ownership cleanup
        /// when neither is set. For example, a state of 12 (service endpoint 4 plus transient BT 8)
        /// gives 12 &amp; 3 = 0, so only those two sessions are ended.
        /// </summary>
        public const byte INTERCEPTOR_OWNS_CRC_OR_CTC = 3;

        // logger
        protected internal readonly ILogger logger;

        /// <summary>
        /// Object responsible for monitoring BTs.
        /// 
        /// </summary>
        protected ITransactionMonitor transactionMonitor;

        private IAgentProperties agentProperties;
        private TopBackendsProcessor topBackendsProcessor;

        /// <summary>
        /// this can be null, only for tests.
        /// 
        /// </summary>
        private CurrentSegmentDataProcessorHelper csdProcessorHelper; //Removed readonly because of some error in Cecil

        /// <summary>
        /// This can be null, only for tests.
        /// 
        /// </summary>
        private AsyncConfiguration asyncConfiguration;

        /// <summary>
        /// Never null after construction: either the injector's SDK or NoopOtelSDK.INSTANCE.
        /// </summary>
        protected internal readonly OtelSdk otelSdk;
        /// <summary>
        /// Null when no injector was available, which keeps isOpentelemetryTracingEnabled and
        /// therefore isOpenTelemetryEnabled false.
        /// </summary>
        protected internal readonly TorlelinOpenTelemetryConfiguration otelConfiguration;

        /// <summary>
        /// Holds the last ComponentLink of a newly accepted transaction's caller list so
        /// reportMetrics can credit the incoming call when a continuing context ends. Begin stores
        /// a value only for async messaging or do-not-resolve contexts with a non-empty caller
        /// list. reportMetrics removes it after reading, and Cleanup removes it as well.
        /// </summary>
        private ClearableThreadLocal<ComponentLink> lastComponentLinkThreadLocal = new ClearableThreadLocal<ComponentLink>();

        /// <summary>
        /// Drops only the current value of the component-link slot; the slot itself stays usable
        /// afterwards, unlike after Dispose.
        /// </summary>
        public virtual void Cleanup()
        {
            lastComponentLinkThreadLocal.remove();
        }

        /// <summary>
        /// With disposing true the component-link slot is disposed; with disposing false nothing is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lastComponentLinkThreadLocal.Dispose();
            }
        }

        /// <summary>
        /// SuppressFinalize keeps a finalizer declared in a subclass from running again after an
        /// explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Picks the logger name in this order: a non-empty getLoggerName, else a non-empty
        /// getName, else a fixed fallback name plus a warning. Both methods are virtual and run
        /// before any subclass constructor body, so their overrides must not read subclass fields.
        /// Collaborators come from LifeCycleManager's injector. When the injector is null, the
        /// helper fields stay null, otelSdk becomes the no-op SDK and otelConfiguration stays null,
        /// which keeps OpenTelemetry disabled.
        /// </summary>
        public ATransactionEntryPointInterceptor() : base()
        {
            //getLoggerName() is deprecated and should handle null values in case the implementation does not
            //override and return a non-null value. Using parent interceptor logger also by default has a side-effect
            //of interceptors classes starting with
            //"com.alvirel.ee.agent.appagent.services.transactionmonitor.common.",np
            //"com.alvirel.ee.agent.appagent.services.transactionmonitor.common.base.",
            //"com.alvirel.ee.agent.appagent.services.transactionmonitor.spi." explicitly qualified, which is
            //unneceesary, as anything with a prefix in the list above are implicitly qualified.

            //As of 20.10 getName returns a translation token. We should use this is a logger name since it's unique
            //per interceptor and is easier to make sense of the logs vs using full class name.
            if (StringOperations.isNotEmpty(getLoggerName()))
            {
                logger = new LazyLogger(getLoggerName());
            }
            else if (StringOperations.isEmpty(getName()))
            {
                // Reached when getLoggerName and getName are both null or empty; the warning names
                // the concrete class so the subclass returning the invalid name can be found.
                logger = new LazyLogger("com.alvirel.tm.ATransactionEntryPointInterceptor");
                logger.Warn($"Interceptor getName() return invalid value for class: {AgentReflectionUtility.getClassName(this.GetType())}");
            }
            else
            {
                logger = new LazyLogger(getName());
            }
            // Report unique SEP messages in debug mode only.
            // Cannot use LogDebugRateLimitedNTimes here because the SEP message changes on every snapshot.
            nestedSEPsLogger = LogManager.CreateRateLimitLogger(logger,
                                //one report per period
                                1,
                                NESTED_SEP_REPORT_PERIOD);
            // Defaults come from static singletons; the ATEPConstructorArgs constructor replaces
            // the monitor and agent properties afterwards.
            transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            agentProperties = AgentProperties.getInstance();
            //-- Can not use TransactionMonitorConfigService.getTopBackendsProcessor() in here, because this class maybe loaded be boot loader
            ServiceComponent agentServiceComponents = LifeCycleManager.getInjector();
            // csdProcessorHelper is used when endTransaction runs analytics data gatherers, and
            // topBackendsProcessor when exit calls are handed on at the end of an owned call, so
            // both come only from this injector or, for the processor, from ATEPConstructorArgs.
            if (agentServiceComponents != null)
            {
                topBackendsProcessor = agentServiceComponents.getTopBackendsProcessor();
                csdProcessorHelper = agentServiceComponents.getCsdProcessorHelper();
                asyncConfiguration = agentServiceComponents.getAsyncConfiguration();
                otelSdk = agentServiceComponents.getOpenTelemetryModule().getOtelSdk();
                otelConfiguration = agentServiceComponents.getTorlelinOpenTelemetryConfiguration();
            }
            else
            {
                otelSdk = NoopOtelSDK.INSTANCE;
                otelConfiguration = null;
            }
        }

        /// <summary>
        /// Runs the default constructor first, so the logger, the OpenTelemetry fields and the
        /// injector helpers are set as usual. Only the monitor, the agent properties and the
        /// top-backends processor are then taken from args, and the processor from args replaces
        /// the one from the injector.
        /// </summary>
        public ATransactionEntryPointInterceptor(ATEPConstructorArgs args) : this()
        {

            transactionMonitor = args.getTransactionMonitor();
            agentProperties = args.getAgentProperties();
            topBackendsProcessor = args.getTopBackendsProcessor();
        }

        /// <summary>
        /// Initializes the pay load which will be sent to transaction acceptor in case access is requested<br/>
        /// The method parameters should not be <b>modified</b> and no references should be retained to them, as this could breaking other product functionality.
        /// </summary>
        protected internal abstract IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId);
        /// <summary>
        /// Key used to look up the entry point delegate and its acceptor, the transient BT config
        /// entry and the live mode callback; it also decides isAsyncMessaging.
        /// </summary>
        public abstract string getEntryPointType();

        ///
        /// <param name="btContext"> </param>
        /// <param name="className"> </param>
        /// <param name="payload"> </param>
        /// <since> 3.2 </since>
        protected internal abstract void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload);

        /// <summary>
        /// These three overrides request parameters at begin and the return value at end;
        /// shouldCallOnMethodEnd returning true is what pairs every begin with the end that
        /// performs its cleanup.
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
        /// Overriden by implementing interceptors for which Opentelemetry support exists.
        /// </summary>
        public virtual bool isOpenTelemetrySupportedForFramework()
        {
            return false;
        }

        /// <summary>
        /// False whenever no injector was available at construction, because otelConfiguration is
        /// then null.
        /// </summary>
        public virtual bool isOpentelemetryTracingEnabled() {
            return otelConfiguration != null && otelConfiguration.isTracingEnabled();
        }

        /// <summary>
        /// Spans are handled only when tracing is enabled in configuration and the subclass
        /// declares framework support; both conditions gate createSpan and recordSpanError.
        /// </summary>
        public virtual bool isOpenTelemetryEnabled()
        {
            return isOpentelemetryTracingEnabled()
                   && isOpenTelemetrySupportedForFramework();
        }

        /// <summary>
        /// Gathers the span name, the propagator and the attributes from the overridable provide
        /// methods and hands them to the SDK. isFrameworkMQ is passed along too, matching endSpan's
        /// later choice between a consumer span and a server span.
        /// </summary>
        protected internal virtual OtelTraceContextProvider provideOtelTraceContextProvider(object invokedObject, string className, string methodName, object[] paramValues, int transformationId, IBTContext btContext)
        {
            string spanName = provideSpanName(invokedObject, className, methodName, paramValues, transformationId, btContext);
            OtelPropagator otelPropagator = provideOtelPropagator(invokedObject, paramValues, btContext);
            return otelSdk.createOtelTraceContextProvider(spanName, otelPropagator, provideSpanAttributes(invokedObject, methodName, paramValues, btContext), isFrameworkMQ());
        }

        protected internal virtual IList<OtelSpanAttribute> provideSpanAttributes(object invokedObject, string methodName, object[] paramValues, IBTContext btContext)
        {
            return CollectionHelper.emptySerializableList<OtelSpanAttribute>();
        }

        protected internal virtual OtelPropagator provideOtelPropagator(object invokedObject, object[] paramValues, IBTContext btContext)
        {
            //Return null by default. 
            //Override in entrypoint implementation if otel context info is passed in a specific way (i.e Http headers, message payload etc)
            return null;
        }

        /// <summary>
        /// Prefers the current transaction's internal name, then its display name (used when the
        /// internal name is null or empty). Only when there is no current transaction does it fall
        /// back to class and method joined by a colon, e.g. "OrderService" and "Process" give
        /// "OrderService:Process".
        /// </summary>
        protected internal virtual string provideSpanName(object invokedObject, string className, string methodName, object[] paramValues, int transformationId, IBTContext btContext) 
        {
            ICurrentTransactionContext currentTransactionContext = transactionMonitor.getCurrentTransaction();
            if (currentTransactionContext != null && currentTransactionContext.getTransaction() != null)
            {
                if (StringOperations.isNotEmpty(currentTransactionContext.getTransaction().getInternalName()))
                {
                    return currentTransactionContext.getTransaction().getInternalName();
                }
                else
                {
                    return currentTransactionContext.getTransaction().getDisplayName();
                }
            }
            return className + ":" + methodName;
        }

        protected internal virtual bool isFrameworkMQ()
        {
            return false;
        }

        /// <summary>
        /// When true, acceptTransaction uses the acceptor's pending-transaction path instead of the
        /// normal one.
        /// </summary>
        public virtual bool isBTPendingInitially()
        {
            return false;
        }


        /// <summary>
        /// Wraps the inner begin so that cross-app breadcrumbs are tracked. If no breadcrumb
        /// existed before the call and one exists after it, the inner state is stored inside that
        /// breadcrumb and the breadcrumb is returned instead. onMethodEndTracked unwraps wrapper
        /// states and, for a breadcrumb state, reports the downstream call as ended. A breadcrumb
        /// that was already present before the call is left alone, and the plain state is returned.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            IBTContext btContext = transactionMonitor.getBTContext();
            CrossAppBreadCrumb cbc = btContext.getCrossAppBreadCrumb();
            object state = _onMethodBeginTracked(invokedObject, className, methodName, paramValues, transformationId);
            CrossAppBreadCrumb newCbc = btContext.getCrossAppBreadCrumb();
            if (newCbc != null && cbc == null)
            {
                    newCbc.setWrappedStateObject(state);
                    state = newCbc;
            }
            return state;
        }

        /// <summary>
        /// Returns the packed state from InterceptorStateUtils.calculateState, or null when
        /// acceptance succeeded but no transaction context appeared. It first pops a dangling exit
        /// call if configured, then either continues the existing transaction or tries to create
        /// one. The finally block runs transient, live mode and service endpoint detection so they
        /// happen even after an exception. Ownership of the request context is decided last by
        /// comparing the context object seen at entry with the one present now.
        /// </summary>
        private object? _onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {


            bool isTrace = logger.IsTraceEnabled;
            bool isDebug = logger.IsDebugEnabled;

            // Get existing contexts
            IBTContext btContext = transactionMonitor.getBTContext();
            ICurrentRequestContext requestContext = btContext.getCurrentRequestContext();
            ICurrentTransactionContext transactionContext = btContext.getCurrentTransaction();
            // Keep track of the initial context objects
            ICurrentRequestContext oldRequestContext = requestContext;

            // Payload
            IMatchPointPayload payload = null;
            // SEP context
            ServiceEndPointADD sepContext = null;

            bool setACTCTransientBTIdentificationState = false;
            bool shouldSetupLiveModeBT = false;
            bool ownsRequestContext = false;
            bool ownsTransactionContext = false;

            // When re-entry should not count as part of an exit call, any exit call still open on
            // the current transaction is cleared and snapshot sampling resumed before detection
            // starts.
            if (transactionMonitor.isIgnoreExitCallOnReEntry())
            {
                popExitCallIfExists(transactionContext);
            }
            try
            {
                // A transaction already on the context is joined, not owned:
                // ownsTransactionContext stays false. A payload is built only when a snapshot is
                // running, so that the display name and custom data can be added.
                if (transactionContext != null)
                {
                    // we are already inside a transaction we need to continue this transaction
                    payload = processContinousTransaction(invokedObject, className, methodName, paramValues, transformationId, isTrace, btContext, transactionContext, payload);
                }
                else
                {
                    // A leftover request context that fails isCRCUsable (by default, one carrying
                    // an affinity object) is removed and marked orphaned, so identification starts
                    // with no request context.
                    if (requestContext != null && !isCRCUsable(requestContext, transformationId))
                    {
                        btContext.removeRequestContext();
                        ((CurrentRequestContext) requestContext).orphanedCRCDeleted(CurrentRequestContext.PurgeReason.invalidAffinity);
                        requestContext = null;
                    }
                    // Creation is attempted only when isTxnToBeIdentified passes its chain of
                    // agent, pause, registration, detection, correlation, service endpoint and
                    // transient BT checks.
                    if (isTxnToBeIdentified(requestContext, invokedObject, className, methodName, paramValues, transformationId))
                    {
                        if (isTrace)
                        {
                            logger.Trace($"@@ TEP : Begin CTC Created ENV > {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)}< CTC > {transactionContext}<");
                        }

                        bool isServiceEndPoint = false;
                        // A null payload, such as the one getPayLoad returns for a null
                        // invokedObject, makes acceptTransaction return false and leads to the
                        // non-creating branch.
                        payload = getPayLoad(btContext, invokedObject, className, methodName, paramValues, isServiceEndPoint, transformationId);

                        //reinit the downstream limit since BT is just being detected
                        transactionMonitor.enableDownstreamTransactionDetection();

                        // Captured before acceptance so the non-creating branch can tell whether
                        // this call, rather than an outer one, turned the subordinate-call flag
                        // on.
                        bool subordinateCallCreatesTransactionBefore = btContext.isSubordinateCallCreatesTransaction();
                        // accept tx
                        if (acceptTransaction(payload, transformationId, isBTPendingInitially()))
                        {
                            // set owner
                            transactionContext = btContext.getCurrentTransaction();

                            // Returning inside try still runs the finally block, but the state it
                            // computes is discarded. The null result makes _onMethodEndTracked
                            // return at once.
                            if (transactionContext == null) {
                                logger.Warn("acceptTransaction returned true, but transaction context is null!");
                                return null;
                            }

                            // Copies the call graph root-node anchors from the BT context onto the
                            // new transaction; this is done only on .NET agents.
                            dotNetTransactionContextFlags(transactionContext, btContext);

                            // The end path releases this payload through getOwnerMatchPointPayload
                            // when the transaction ends, unless the context starts async work.
                            transactionContext.setOwnerMatchPointPayload(payload);

                            // Needs the new transaction on the context first, because the BT id is
                            // read from it.
                            setBtIdInCrossAppBreadCrumb(btContext, transactionContext);

                            if (isDebug)
                            {
                                logger.Debug($"Transaction begin for [{transactionContext.getTransactionName()}]");
                            }

                            // log events, create transaction data handler based on type of transaction
                            transactionContext.getDataHandler().initTransaction(this);

                            // prepare the request context for upcoming identification of the rest of the
                            // chain
                            requestContext = btContext.getCurrentRequestContext();
                            //build tic
                            initializeRequestGuid(transactionContext);

                            // snapshotEnabledBefore is read before onTransactionStart because that call can turn
                            // snapshotting off. A debug event is still sent if a snapshot was
                            // enabled beforehand.
                            if (needSnapshot(transformationId))
                            {
                                //check if snapshot should be enabled. Otherwise discard the just created snapshot 
                                bool snapshotEnabledBefore = transactionContext.isSnapshotEnabled();
                                // report tx
                                transactionMonitor.onTransactionStart(transactionContext, getRootNodeDefinition());
                                //send debug event if  a snapshot could have been created
                                if (transactionContext.isSnapshotEnabled() && transactionContext.getSnapshot() != null)
                                {
                                    //report ST
                                    // now the transaction has been reported and sampling has started. We can now set the display name for snapshot for fast transactions
                                    addDisplayNameForSnapshot(btContext, className, payload);

                                    // Debug events are sent only when snapshot listeners exist.
                                    // One is sent either when a snapshot is live now, or when one
                                    // was enabled before onTransactionStart turned it off.
                                    if (AgentDebugEventSender.hasSnapshotListeners)
                                    {
                                        transactionMonitor.getSnapshotService().sendSnapshotDebugEvent();
                                    }
                                }
                                else if (snapshotEnabledBefore && AgentDebugEventSender.hasSnapshotListeners)
                                {
                                    transactionMonitor.getSnapshotService().sendSnapshotDebugEvent();
                                }
                                // Add Custom data to snapshot and analytics event.  Present in All config and Snapshot events regardless of whether thet requires a snapshot to be captured
                                addCustomDataForSnapshotAndAnalytics(btContext, payload, transactionContext.isSnapshotEnabled());
                            }

                            if (isDebug)
                            {
                                // ownsRequestContext is always false at this point, because it is
                                // only decided later in the method.
                                logBTName(btContext, className, methodName, ownsRequestContext);
                            }

                            // default is not continuation, so a new transactionContext is always considered an owner
                            ownsTransactionContext = true;

                            // For async messaging or do-not-resolve transactions, the last entry
                            // of a non-empty caller list is stored for reportMetrics; with three
                            // links, for example, the one at index 2 is kept.
                            if(isAsyncMessaging() || transactionContext.isDoNotResolve()) {
                                if(transactionContext.getCallerComponentList().Count != 0){
                                    int count = transactionContext.getCallerComponentList().Count;
                                    lastComponentLinkThreadLocal.set(transactionContext.getCallerComponentList()[count - 1]);
                                }
                            }
                            // The span is created last so that provideSpanName can read the name
                            // of the transaction that was just accepted.
                            createSpan(invokedObject, className, methodName, paramValues, transformationId, btContext);

                        }
                        else // did not create a transaction
                        {
                            // re-attach to new requestContext, in case subordinate call created
                            // crc
                            requestContext = btContext.getCurrentRequestContext();
                            // A request context left set up for identification after a declined
                            // acceptance gets a start time stamp and this interceptor as its
                            // owner.
                            if (requestContext != null && requestContext.isSetupForIdentification())
                            {
                                requestContext.setStartTimeStamp(ClockUtils.getCurrentTime());
                                requestContext.setTransactionOwner(this);
                            }

                            // The flag turning on during this call means this call created the
                            // state that a subordinate call will complete, so ownership of the
                            // request context, and its cleanup at end, falls to this call.
                            if (btContext.isSubordinateCallCreatesTransaction() && !subordinateCallCreatesTransactionBefore)
                            {
                                ownsRequestContext = true;
                            }
                        }
                    }
                }
            }
            catch (Exception t)
            {
                // An exception anywhere in continuation or acceptance is logged, and the
                // transaction context captured so far is marked ended and removed. The finally
                // block still runs detection afterwards.
                logException(invokedObject, className, methodName, paramValues, isDebug, transactionContext, "onMethodBeginTracked", t, logger);
                //there can be an unbalanced CTC 
                handleExceptionEndTransaction(transactionContext, t);
            }
            finally
            {
                // The inner try keeps failures in transient, live mode or service endpoint
                // detection from reaching the instrumented code; they are only logged.
                try
                {
                    // Transient BT Detection and reporting
                    setACTCTransientBTIdentificationState = identifyTransientBT(invokedObject, className, methodName,
                                        paramValues, transformationId);

                    // The BT context flag can request transient handling even when
                    // identifyTransientBT found nothing; either source sets the transient bit, and
                    // the live mode flag below works the same way.
                    if (btContext.isSetupForTransientBTIdentification())
                    {
                        setACTCTransientBTIdentificationState = true;
                    }
                    shouldSetupLiveModeBT = identifyLiveModeTransientBT(invokedObject, className, methodName,
                                        paramValues, transformationId);

                    if (btContext.isSetupForLiveModeBTIdentification())
                    {
                        shouldSetupLiveModeBT = true;
                    }

                    IEntryPointDelegate entryPointDelegate = TransactionMonitoringService.getEntryPointDelegate(getEntryPointType());
                    // If no earlier step built a payload (a joined transaction without a snapshot,
                    // or identification skipped before building one), a payload flagged as a
                    // service endpoint payload is built here.
                    if (payload == null)
                    {
                        bool serviceEndPoint = true;
                        payload = getPayLoad(btContext, invokedObject, className, methodName, paramValues, serviceEndPoint, transformationId);
                    }


                    // A found service endpoint normally goes onto the BT context's service
                    // endpoint stack and sets the state bit that makes end call
                    // endServiceEndpoint. Inside a local segment context it is instead attached to
                    // the segment's transaction when this call created it, or dropped with a
                    // rate-limited warning. In both local-segment cases sepContext is cleared, so
                    // no end-time bit is set.
                    if (shouldDiscoverServiceEndPoint(transformationId))
                    {
                        sepContext = getTransactionAcceptor().acceptAndIdentifyServiceEndPoint(btContext, transactionContext, invokedObject, className, methodName, paramValues, transformationId, transactionMonitor, entryPointDelegate, payload);
                        if (sepContext != null)
                        {
                            ICurrentTransactionContext currentTransactionContext = btContext.getCurrentTransaction();
                            // Add SEP for the local segments to the txn, if we did not start the txn.
                            if (currentTransactionContext is LocalSegmentContext localSegCtxt)
                            {
                                if (ownsTransactionContext)
                                {
                                    localSegCtxt.txn().associateServiceEndpoint(sepContext);
                                }
                                else
                                {
                                    nestedSEPsLogger.Warn($"Ignoring nested SEP {sepContext.getServiceEndpoint()}");
                                }
                                // We don't want to use localSCs as SEP containers.
                                sepContext = null;
                            }
                            else
                            {
                                btContext.pushServiceEndPoint(sepContext);
                            }
                        }
                    }
                }
                catch (Exception t)
                {
                    logger.Error(t, "Exception detected: ");
                }
                finally
                {
                    // Payloads marked to live until the enclosing transaction ends are kept; all
                    // others are released right after begin.
                    if (payload != null && !payload.shouldReleaseOnEnclosingTransactionEnd())
                    {
                        // release the payload since we are outside the object monitors
                        btContext.releasePayload(payload);
                    }
                }
                // work out our ownership situation
                if (oldRequestContext != btContext.getCurrentRequestContext())
                {
                    // Any change of request context object between entry and now, whether created,
                    // replaced or removed, counts as owning it. The end path then also requires
                    // the context to still exist before cleaning it up.
                    ownsRequestContext = true;
                }

            }
            // mark the return state.
            return InterceptorStateUtils.calculateState(sepContext != null,
                setACTCTransientBTIdentificationState,
                shouldSetupLiveModeBT, ownsRequestContext, ownsTransactionContext);
        }

        /// <summary>
        /// Used when a transaction already exists. When no snapshot is running, it returns the
        /// incoming payload, which the caller passes as null, so the finally block builds a service
        /// endpoint payload instead. With a snapshot running, a fresh non-service-endpoint payload
        /// is built and used for the display name and custom data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IMatchPointPayload? processContinousTransaction(object invokedObject, string className,
                                                string methodName, object[] paramValues, int transformationId,
                                                bool isTrace, IBTContext btContext, ICurrentTransactionContext transactionContext,
                                                IMatchPointPayload payload)
        {
            if (isTrace)
            {
                logger.Trace($"TEP : Nested Begin ENV > {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)}< CTC > {transactionContext}<");
            }

            // if snapshot was started after tx participation
            if (transactionContext.isSnapshotEnabled())
            {
                //payload was not created in the first place has to be done again
                bool isServiceEndPoint = false;
                payload = getPayLoad(btContext, invokedObject, className, methodName, paramValues, isServiceEndPoint, transformationId);
                if (payload != null)
                {
                    addDisplayNameForSnapshot(btContext, className, payload);
                    // Add Custom data to snapshot and analytics event.
                    addCustomDataForSnapshotAndAnalytics(btContext, payload, true);
                }

            }
            return payload;
        }

        /// <summary>
        /// Child classes can override to customize initialization of the general and CDR specific TICs
        /// at the beginning of the current transaction.
        /// </summary>
        ///
        /// <param name="transactionContext">The context we use to store the TIC. The TIC is stored as a public field.</param>
        public virtual void initializeRequestGuid(ICurrentTransactionContext transactionContext)
        {
            // Ensures the context has a transaction identification context; endAsyncSegment and
            // reportAsyncSegmentMetrics read it back at end and skip their work when it is null.
            transactionContext.getRequestGUIDAndCreateTicIfNotExist();
        }

        /// <summary>
        /// Returns at once unless isOpenTelemetryEnabled. Otherwise it creates the incoming span
        /// and debug-logs the value of the "ralbevelheader" baggage entry, or null when that entry
        /// is absent.
        /// </summary>
        private void createSpan(object invokedObject, string className, string methodName, object[] paramValues,
                                int transformationId, IBTContext btContext)
        {
            if (!isOpenTelemetryEnabled())
            {
                return;
            }

            OtelTraceContextProvider otelTraceContextProvider = provideOtelTraceContextProvider(invokedObject, className,
                methodName, paramValues, transformationId, btContext);
            OtelBaggageEntry entry = otelSdk.createIncomingSpan(otelTraceContextProvider).getBaggageEntry("ralbevelheader");
            string value = entry != null ? entry.getValue() : null;
            logger.Debug($"OtelBaggageEntry containing ralbevelheader={value}");
        }

        /// <summary>
        /// Records only when spans are enabled, the same gate that createSpan uses.
        /// </summary>
        private void recordSpanError(Exception thrownException) {
            if (isOpenTelemetryEnabled()) {
                otelSdk.recordSpanError(thrownException);
            }
        }

        /// <summary>
        /// MQ frameworks close a consumer span and all others a server span, mirroring the
        /// isFrameworkMQ flag given at span creation.
        /// </summary>
        private void endSpan(ICurrentTransactionContext ctc) {
            if (isFrameworkMQ()) {
                otelSdk.endConsumerSpan();
            } else {
                otelSdk.endServerSpan();
            }
        }

        private void dotNetTransactionContextFlags(ICurrentTransactionContext transactionContext, IBTContext btContext)
        {
            if (agentProperties.isDotNet())
            {
                transactionContext.setRequiresAsyncRootNodeInCallGraph(btContext.isRequiresAsyncRootNodeInCallGraph());
                transactionContext.setClassNameAnchorForCustomRootNodeInCallGraph(
                                                            btContext.getClassNameAnchorForCustomRootNodeInCallGraph());
                transactionContext.setMethodNameAnchorForCustomRootNodeInCallGraph(
                                                            btContext.getMethodNameAnchorForCustomRootNodeInCallGraph());
            }
        }

        /// <summary>
        /// Returns true only when transient BT discovery is configured and enabled for this entry
        /// point type and the acceptor yields a name, after which the BT is reported. It returns
        /// false with no event manager, inside an existing transient BT (no nesting), with no
        /// discovery config or no entry for this type, with a disabled entry, with a null payload,
        /// or with a null name.
        /// </summary>
        private bool identifyTransientBT(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            AgentTransientEventManager eventManager = LifeCycleManager.getAgentTransientEventManager();
            if (eventManager == null)
            {
                return false;
            }

            IBTContext btContext = transactionMonitor.getBTContext();
            if (btContext.isInsideTransientBT())
            {
                return false; // no nested transient bt
            }

            ITransientBTDiscoveryOperationsHandler handler = eventManager.getTransientBTDiscoveryOperationsHandler();
            TransientBTDiscoveryConfig btDiscoveryConfig = handler.getTransientBTDiscoveryConfig();

            if (btDiscoveryConfig == null)
            {
                return false;
            }

            ADMap<string, TransactionMatchPointConfig> configMap = btDiscoveryConfig.getConfigMap();
            TransactionMatchPointConfig mapPointConfig = null;
            if (configMap != null)
            {
                mapPointConfig = configMap.get(getEntryPointType());
            }

            if (mapPointConfig != null) // transient bt is configured
            {
                if (!mapPointConfig.isEnabled()) // transient bt is disabled for this entry point
                {
                    return false;
                }

                bool isServiceEndPoint = false;
                IMatchPointPayload payload = getPayLoad(btContext, invokedObject, className, methodName, paramValues, isServiceEndPoint, transformationId);

                if (payload != null)
                {
                    // Servlet request payloads are flagged as transient before identification, and
                    // the same flag is passed on to reportTransientBT.
                    bool isRequestPayload = payload is ServletRequest;

                    if (isRequestPayload)
                    {
                        ((ServletRequest)payload).setTransientBTRequest(true);
                    }

                    string btName = getTransactionAcceptor().acceptAndIdentifyTransientBT(payload, transformationId,
                                       new TransientConfigHolder(mapPointConfig), false);

                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"TransientBTName = {btName}");
                    }

                    if (btName != null)
                    {
                        TransientBTUtil.reportTransientBT(btName, logger, getEntryPointType(), isRequestPayload,
                                                          payload, transactionMonitor, agentProperties, handler);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Live mode detection applies only while the live mode handler waits for a callback for
        /// this entry point type. The handler is cast to LiveModeOperationsHandler, so a different
        /// implementation would throw InvalidCastException, which the caller's catch in begin logs.
        /// </summary>
        protected internal virtual bool identifyLiveModeTransientBT(object invokedObject, string className, string methodName,
                                                                    object[] paramValues, int transformationId)
        {
            ITransientSessionOperationsHandler handler = LifeCycleManager.getAgentTransientEventManager()?.getOperationsHandler(TransientOperationConstants.SESSION_TYPE.LIVE_MODE);
            if (handler == null)
            {
                return false;
            }
            LiveModeOperationsHandler liveModeHandler = (LiveModeOperationsHandler)handler;
            //-- Can not use TransactionEntryPointTypeString constants because of cross java to .Net namespace usage in this class
            string entryPointType = getEntryPointType();
            if (!liveModeHandler.isWaitingForCallback(entryPointType))
            {
                return false;
            }

            IBTContext btContext = transactionMonitor.getBTContext();
            IMatchPointPayload payload = getPayLoad(btContext, invokedObject, className, methodName, paramValues, false,
                                                    transformationId);
            ITransactionAcceptor transactionAcceptor = getTransactionAcceptor();
            if (payload == null)
            {
                return false;
            }
            // The result comes entirely from the handler, which receives the payload, the acceptor
            // and the raw parameters.
            return liveModeHandler.handleIntrospectionEvent(invokedObject, paramValues, entryPointType, payload,
                                                            transactionAcceptor,
                                                            transformationId);


        }

        /// <summary>
        /// Publishes the new BT id on an existing breadcrumb as a decimal string, e.g. id 42
        /// becomes "42". An id of 0 is not written, and with no breadcrumb nothing happens.
        /// </summary>
        private void setBtIdInCrossAppBreadCrumb(IBTContext btContext, ICurrentTransactionContext transactionContext)
        {
            CrossAppBreadCrumb cbc = btContext.getCrossAppBreadCrumb();
            if (cbc != null)
            {
                long btId = transactionContext.getTransaction().getId();
                if (btId != 0)
                {
                    cbc.setDownstreamBTid(Convert.ToString(btId));
                }
            }
        }

        /// <summary>
        /// Called from begin's catch block. Marks the context ended under the same lock that
        /// endTransaction uses, force-aborts any snapshot, and then removes the transaction from
        /// the monitor even when the context is null. A failure here is logged together with the
        /// exception t from begin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void handleExceptionEndTransaction(ICurrentTransactionContext transactionContext, Exception t)
        {
            try
            {
                if (transactionContext != null)
                {
                    lock (transactionContext)
                    {
                        transactionContext.setTransactionEnded(true);
                    }

                    if (transactionContext.isSnapshotEnabled())
                    {
                        var snapshot = transactionContext.getSnapshot();
                        if (snapshot != null)
                        {
                            snapshot.forceAbort();
                        }
                    }
                }
                transactionMonitor.removeTransaction();
            }
            catch (Exception)
            {
                logger.Error(t, "Error removing transaction");
            }
        }

        /// <summary>
        /// Returning false skips onTransactionStart, the snapshot debug event, the snapshot display
        /// name and the custom data for a new transaction.
        /// </summary>
        protected internal virtual bool needSnapshot(int transformationId)
        {
            return true;
        }

        /// <summary>
        /// Takes effect only while a transaction is current. It marks the servlet request for
        /// release according to servletRequestSetOnCRC, and the request context for removal, when
        /// that enclosing transaction ends. _onMethodEndTracked performs both actions in its
        /// finally block.
        /// </summary>
        protected internal virtual void checkIfServletRequestAndCRCShouldBeRemovedOnEnclosingTransactionEnd(
                                    bool servletRequestSetOnCRC, ServletRequest servletRequest, ICurrentRequestContext requestContext)
        {
            ICurrentTransactionContext transactionContext = transactionMonitor.getCurrentTransaction();
            if (transactionContext != null)
            {
                servletRequest.setReleaseOnEnclosingTransactionEnd(servletRequestSetOnCRC);
                if (requestContext != null)
                {
                    requestContext.setReleaseOnEnclosingTransactionEnd(true);
                }
            }
        }

        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            object trackState = state;
            if (state is IInterceptorStateObjectWrapper wrapper)
            {
                trackState = wrapper.getWrappedStateObject();
            }
            _onMethodEndTracked(trackState, invokedObject, className, methodName, paramValues, thrownException, returnValue,
                transformationId);
            // Runs after the inner end, and only for a breadcrumb state that begin returned in
            // place of the plain state.
            if (state is CrossAppBreadCrumb cbc)
            {
                transactionMonitor.getCrossAppMetricReporter().reportDownstreamCallEnded();
            }
        }

        /// <summary>
        /// Decodes the byte state: bit 4 ends the service endpoint, bit 8 the transient BT, bit 16
        /// the live mode BT, and bits 1 and 2 (INTERCEPTOR_OWNS_CRC_OR_CTC) mark request and
        /// transaction ownership. Any non-byte state, including null, is ignored. For example,
        /// state 18 ends the live mode BT, then 18 &amp; 3 = 2 makes this call the owner of a
        /// still-present transaction context, which is ended, reported and removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            if (state == null || !(state is byte?))
            {
                return;
            }

            // Analyze context states.

            // Service End point end transaction
            if (((byte?)state & 4) == 4)
            {
                // The flag passed to endServiceEndpoint starts false and becomes true only when a
                // thrown exception maps to an error object whose isTransactionError is true; with
                // no exception, false is passed.
                bool isServiceEndPointSuccessfull = false;
                if (thrownException != null)
                {
                    IErrorObject eo = ErrorObjectFactory.getErrorObject(thrownException, null, -1);
                    if (eo != null)
                    {
                        isServiceEndPointSuccessfull = eo.isTransactionError();
                    }
                }
                getTransactionAcceptor().getServiceEndpointDelegate().endServiceEndpoint(isServiceEndPointSuccessfull);
            }
            // Transient BT
            if (((byte?)state & 8) == 8)
            {
                IBTContext btContext = transactionMonitor.getBTContext();
                endTransientBT(btContext);
            }
            // LiveModeBT
            if (((byte?)state & 16) == 16)
            {
                IBTContext btContext = transactionMonitor.getBTContext();
                endLiveModeBT(btContext);
            }

            // BT  ownership
            if (((byte?)state & INTERCEPTOR_OWNS_CRC_OR_CTC) <= 0)
            {
                // core agent requires to change the state, if it needs to invoke the onMethodEnd only for the version checks
                return;
            }

            // Ownership is re-checked against the live contexts: a bit counts only if its context
            // still exists. For example, state 3 with the request context already removed gives
            // ownsRequestContext false and ownsTransactionContext true.
            IBTContext btCtx = transactionMonitor.getBTContext();
            ICurrentTransactionContext context = btCtx.getCurrentTransaction();
            ICurrentRequestContext requestContext = btCtx.getCurrentRequestContext();
            bool ownsRequestContext = false;
            bool ownsTransactionContext = false;
            // Dot net states can change. So extract ownership info from the passed state parameter
            if (requestContext != null && ((byte?)state & 1) > 0)
            {
                ownsRequestContext = true;
            }
            if (context != null && ((byte?)state & 2) > 0)
            {
                ownsTransactionContext = true;
            }
            try
            {
                // A missing or invalidated context is not ended here. A thrown exception is still
                // reported to the error monitor, with BT id -1.
                if (context != null && !context.isInvalidated()) // when an exception is thrown because of version mismatch , we would have removed the tx
                {
                    if (logger.IsTraceEnabled)
                    {
                        logger.Trace($"TEP : End Env > {MethodExecutionEnvironment.ToString(invokedObject, className, methodName, paramValues)}< CTC > {context}<, isOwnerOfTransaction [{ownsTransactionContext}],                                                                    ownsRequestContext [{ownsRequestContext}]");
                    }
                    // we own the context and report
                    if (ownsTransactionContext)
                    {
                        // Order of steps: the span error and span end come first, then
                        // endTransaction finishes the snapshot and the segment before
                        // reportMetrics reports it. Async segments are closed last, and only for
                        // contexts that are not local segments.
                        if (thrownException != null)
                        {
                            recordSpanError(thrownException);
                        }
                        endSpan(context);
                        endTransaction(btCtx, context, requestContext, thrownException);

                        reportMetrics(context, requestContext);

                        // FALSE => may be a continuing transaction.
                        // if txn ends here, That is not matching segment events.
                        if (!(context is LocalSegmentContext)) {
                            bool segmentEnded = endAsyncSegment(context);
                            reportAsyncSegmentMetrics(context, segmentEnded);
                        }
                        context.setActiveTransaction(false);
                    }
                }
                else
                {
                    // Large scale failures will happen if we try to determine if exception messages are user snapshot
                    // rules match.
                    if (thrownException != null)
                    {
                        transactionMonitor.getErrorMonitor().reportError(ErrorObjectFactory.getErrorObject(thrownException, null, -1L));
                    }
                }
            }
            catch (Exception t)
            {
                logException(invokedObject, className, methodName, paramValues, logger.IsDebugEnabled, context,
                    "onMethodEndTracked", t, logger);
            }
            finally
            {
                // Cleanup runs even when ending or reporting threw, but only for contexts this
                // call owns.
                if (ownsTransactionContext || ownsRequestContext)
                {
                    processExitCallMetricsInRequestContext(context, requestContext, ownsTransactionContext, ownsRequestContext);

                    bool ownerOfPayload = true;
                    if (ownsTransactionContext)
                    {
                        transactionMonitor.removeTransaction(ownsRequestContext);
                    }

                    // Contexts that start async work keep their owner payload (ownerOfPayload
                    // becomes false), which also suppresses both servlet request releases below.
                    if ((btCtx != null && context != null) & ownsTransactionContext)
                    {
                        transactionMonitor.getIdManager().removeTransaction(context);
                        // remove current transaction context, if this only owns a txCtx.
                        if (context.isStartOfAsync())
                        {
                            ownerOfPayload = false;
                        }
                        if (ownerOfPayload)
                        {
                            // release the payload since we are outside the object monitors
                            btCtx.releasePayload(context.getOwnerMatchPointPayload());
                        }
                        ICurrentRequestContext crc = btCtx.getCurrentRequestContext();
                        if (crc != null)
                        {
                            // The servlet request and the request context marked by
                            // checkIfServletRequestAndCRCShouldBeRemovedOnEnclosingTransactionEnd
                            // are released here when the enclosing transaction ends. The servlet
                            // request is detached from the request context, so the request-owned
                            // release below finds nothing when both refer to the same context.
                            ServletRequest servletRequest = crc.getServletRequest();
                            //release sevlet requet which was to be released at the end of this transaction
                            if (ownerOfPayload && servletRequest != null && servletRequest.shouldReleaseOnEnclosingTransactionEnd())
                            {
                                if (logger.IsDebugEnabled)
                                {
                                    logger.Debug($"Releasing Servlet Request [{servletRequest}] inside enclosing transaction [{context}]");
                                }
                                btCtx.releasePayload(servletRequest);
                                crc.setServletRequest(null);
                            }
                            //remove crc which was to be removed at the end of this transaction
                            if (crc.isShouldReleaseOnEnclosingTransactionEnd())
                            {
                                if (logger.IsDebugEnabled)
                                {
                                    logger.Debug($"Removing CRC [{crc}] inside enclosing transaction [{context}]");
                                }
                                btCtx.removeRequestContext();
                            }
                        }
                    }

                    if (requestContext != null & ownsRequestContext)
                    {
                        if (ownerOfPayload)
                        {
                            if (requestContext.getServletRequest() != null)
                            {
                                btCtx.releasePayload(requestContext.getServletRequest());
                            }
                        }
                        // Owning the request context means this call's begin saw the
                        // subordinate-call flag turn on or the context change, so the flag is
                        // reset here.
                        btCtx.setSubordinateCallCreatesTransaction(false);
                    }

                    // Exit calls go to the top backends processor only when no snapshot is
                    // running. The data store is the transaction context if present, else an owned
                    // request context.
                    if (context == null || !context.isSnapshotEnabled())
                    {
                        IRequestDataStore requestDataStore = null;
                        if (context != null)
                        {
                            requestDataStore = context;
                        }
                        else if (ownsRequestContext)
                        {
                            requestDataStore = requestContext;
                        }
                        if (requestDataStore != null)
                        {
                            object[] exitCallsWithSnapshotId = requestDataStore.getExitCallsForBackendMonitoring();
                            topBackendsProcessor.process(exitCallsWithSnapshotId);
                        }
                    }
                    // Removal comes last, after the request context's exit calls and servlet
                    // request have been used.
                    if (ownsRequestContext)
                    {
                        // remove the request context, in case it is there
                        btCtx.removeRequestContext();
                    }
                }
            }
        }

        private void endTransientBT(IBTContext btContext)
        {
            btContext.endTransientBT();
        }

        private void endLiveModeBT(IBTContext btContext)
        {
            btContext.endLiveModeBT();
        }

        /// <summary>
        /// Finishes an owned transaction. Under the context lock it records heap allocation counts,
        /// prepares the snapshot, notifies EUM that a snapshot was taken and marks the transaction
        /// ended. Outside the lock it reports any thrown exception with the BT id (-1 without a
        /// BT), ends the segment and may start a snapshot for sampled errors. Contexts that start
        /// async work only stop resource monitoring and pause sampling; all others feed EUM, the
        /// analytics data gatherers and snapshot completion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void endTransaction(IBTContext btContext, ICurrentTransactionContext context, ICurrentRequestContext currentRequestContext, Exception thrownException)
        {
            IAnalyticsCollector analyticsCollector = btContext.getAnalyticsCollector();
            AgentBusinessTransaction bt = context.getTransaction();
            long btId = -1;
            if (bt != null)
            {
                btId = bt.getId();
            }
            lock (context)
            {
                // Heap counts are stored before the snapshot is prepared, so the Object
                // Allocations property added below reads them from the context.
                if (AHeapCounter.currentHeapCounter.isEnabled())
                {
                    getHeapAllocationData(context);
                }
                if (context.isSnapshotEnabled())
                {
                    var snapshot = context.getSnapshot();
                    if (snapshot != null)
                    {
                        snapshot.prepareFinishSnapshot();

                        if (AHeapCounter.currentHeapCounter.isEnabled())
                        {
                            snapshot.addToProperty("Object Allocations", Convert.ToString(context.getNumberOfHeapAllocations()));
                        }
                    }

                    if (snapshot != null && context.getEUMContext() != null) {
                        context.getEUMContext().notifySnapshotTaken(snapshot.getPolicy(), true);
                    }

                }
                // Set inside the same lock that handleExceptionEndTransaction uses for the same
                // flag.
                context.setTransactionEnded(true);
            }

            if (thrownException != null)
            {
                IErrorObject eo = ErrorObjectFactory.getErrorObject(thrownException, null, btId);
                transactionMonitor.getErrorMonitor().reportError(eo);
            }

            // totalTime is read after endSegment and before any sampled-error snapshot starts; it
            // is the value later passed to EUM's notifyBTEnd.
            context.endSegment(currentRequestContext);

            // capture total time  before sampling starts
            int totalTime = context.getTotalTime();
            if (!context.isSnapshotEnabled() && context.getErrors() != null)
            {
                // we do capture some snapshots even for fast BTs with errors
                transactionMonitor.startSnapshotForSampledError(context, btId);
                if (context.isSnapshotEnabled())
                {
                    // Exit calls saved on the context are fed into a snapshot that only started at
                    // this point.
                    context.getSnapshot().processSavedExitCalls(context);
                    if (thrownException != null)
                    {
                        EUMContext eumContext = context.getEUMContext();
                        if (eumContext != null)
                        {
                            eumContext.notifyUncaughtExceptionFromBTEntryPoint();
                        }
                    }
                }
            }

            // spec 8.4.2 : both  apis and app logs treated alike regarding collectCSD
            if (context.isStartOfAsync())
            {
                // stop transaction monitoring such as resource monitoring
                if (context.isRegistered())
                {
                    context.getDataHandler().getResourceHandler().stopResourceMonitoring();
                    logger.Debug("Resource monitoring stopped for this ctc with startOfAsync = true");
                }
                // do not this data for async user transactions
                if (context.isSnapshotEnabled())
                {
                    context.getSnapshot().pauseCallStackSampling();
                }
            }
            else
            {
                // EUM and analytics run only for contexts not starting async work. The data
                // gatherers run only when the collector is enabled and the monitor says this
                // context should be reported, and they are stored on the context.
                if (AgentEUMConfiguration.getInstance().isEnabled())
                {
                    analyticsCollector.addEumContext(btContext.getEUMContext());
                    btContext.getEUMContext().notifyBTEnd(totalTime);
                }
                if (analyticsCollector.isEnabled() && transactionMonitor.shouldReportToAnalytics(context))
                {
                    var dataGatherers = csdProcessorHelper.createAndRunDataGatherers(
                        context, currentRequestContext, analyticsCollector, bt);
                    context.setDataGatherers(dataGatherers);
                }

                // The snapshot is filled and reported only after the data gatherers have been
                // created.
                if (context.isSnapshotEnabled())
                {
                    transactionMonitor.fillSnapshotWithCSD(context, currentRequestContext);
                    transactionMonitor.onTransactionEnd(context);
                }
            }
            logger.Debug($"Transaction end for [{context.getTransactionName()}], timeTaken [{context.getTotalTime()}]");
        }

        /// <summary>
        /// Reports the segment, then, for continuing transactions in async messaging or
        /// do-not-resolve mode, credits an incoming call to the caller components using the link
        /// stored in lastComponentLinkThreadLocal. The slot is cleared in finally even when reading
        /// it throws, and nothing is credited when it is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void reportMetrics(ICurrentTransactionContext context, ICurrentRequestContext currentRequestContext)
        {
            // report metrics
            context.reportSegmentUnlessInExecutorMode();

            if (context.isContinuingTransaction()) {
                if(isAsyncMessaging() || context.isDoNotResolve()) {
                    ComponentLink lastComponentLink = null;
                    try {
                        lastComponentLink = lastComponentLinkThreadLocal.get();
                    } catch (Exception) {
                        logger.Warn("Getting the lastComponentLink caused an exception");
                    }finally{
                        lastComponentLinkThreadLocal.remove();
                    }
                    if(lastComponentLink != null){
                        transactionMonitor.getComponentMetricReporter().addToIncomingCallOccurrence(lastComponentLink.getFromComponentID(), 
                            context.getCallerComponentList(), 
                            lastComponentLink.getExitPointType(), 
                            lastComponentLink.getExitPointSubType());
                    }
                }

            }

            // Report it to metric reporter
            logger.Debug($"Reported transaction data for [{context.getTransactionName()}]");
        }

        // returns if an async segment was made
        private bool endAsyncSegment(ICurrentTransactionContext context)
        {
            // Without a transaction identification context no async segment is ended, and false is
            // passed on to reportAsyncSegmentMetrics.
            TransactionIdentificationContext tic = context.getTransactionIdentificationContext();

            if (tic == null)
            {
                return false;
            }

            return transactionMonitor.getAsyncMetricReporter().endAsyncSegment(tic);
        }

        private void reportAsyncSegmentMetrics(ICurrentTransactionContext context, bool segmentEnded)
        {
            TransactionIdentificationContext tic = context.getTransactionIdentificationContext();

            if (tic == null)
            {
                return;
            }

            transactionMonitor.getAsyncMetricReporter().reportAsyncSegmentMetrics(tic, segmentEnded);
        }

        // Compatible with Java agent, only Apache MQ use this function, seems like async would be propagated
        // only when this interceptor is an JMS interceptor.
        protected internal virtual bool isAsyncMessaging()
        {
            // True only for the JMS and DOTNET_JMS entry point types; getEntryPointType must not
            // return null here, or Equals throws.
            return getEntryPointType().Equals(TransactionEntryPointTypeString.JMS)
                   || getEntryPointType().Equals(TransactionEntryPointTypeString.DOTNET_JMS);
        }

        /// <summary>
        /// Stores the current thread's allocation count on the context. In SLOW counter mode, and
        /// only when a heap count controller and tracer exist, it also hands all allocation counts
        /// to the tracer.
        /// </summary>
        private void getHeapAllocationData(ICurrentTransactionContext context)
        {
            context.setNumberOfHeapAllocations(AHeapCounter.currentHeapCounter.getForCurrentThread());
            if (AHeapCounter.currentHeapCounter.getCurrentMode() == AHeapCounter.Mode.SLOW)
            {
                IHeapCountController heapCountController = TransactionMonitoringService.getHeapCountController();
                if (heapCountController != null)
                {
                    IHeapAllocationTracer tracer = heapCountController.getHeapAllocationTracer();
                    if (tracer != null)
                    {
                        tracer.setAllAllocationCountsAtTransactionEnd(context, AHeapCounter.currentHeapCounter.getAllAllocationCountsForCurrentThread());
                    }
                }
            }
        }

        /// <summary>
        /// Deferred exit call metrics saved on the request context are reported into the
        /// transaction only when this call owns a non-null transaction context, followed by the
        /// query time totals. The saved list is cleared whenever a request context exists, whether
        /// or not the transaction is owned.
        /// </summary>
        private void processExitCallMetricsInRequestContext(ICurrentTransactionContext context, ICurrentRequestContext crc, bool ownsCTC, bool ownsCRC)
        {
            if (crc != null)
            {
                // addition check to ensure this only happens where the txn has been registered
                if (ownsCTC && context != null)
                {
                    IList<CurrentExitCall> savedExitCalls = crc.getSavedExitCalls();
                    if (savedExitCalls != null)
                    {
                        foreach (CurrentExitCall savedExitCall in savedExitCalls)
                        {
                            DeferredExitCallMetric metric = savedExitCall.getDeferredExitCallMetric();
                            if (metric != null)
                            {
                                ATransactionExitPointInterceptor.reportTimeTaken(context, metric);
                            }
                        }
                    }

                    // add up time taken by all exit point failures so far
                    ATransactionExitPointInterceptor.reportTimeTakenForQueries(crc);
                }

                // remove the calls on exit, so that the calls do not hang around for eternity
                crc.setSavedExitCalls(null);
            }
        }

        /// <summary>
        /// Looked up on every call by entry point type; nothing is cached here.
        /// </summary>
        protected internal virtual ITransactionAcceptor getTransactionAcceptor()
        {
            return TransactionMonitoringService.getEntryPointDelegate(getEntryPointType()).getTransactionAcceptor();
        }

        /// <summary>
        /// A null payload is rejected before the acceptor is touched. The acceptor receives the
        /// same entry point delegate that getTransactionAcceptor came from.
        /// </summary>
        protected internal virtual bool acceptTransaction(IMatchPointPayload matchPointPayload, int transformationId, bool isPendingBT)
        {
            if (matchPointPayload == null)
            {
                return false;
            }
            ITransactionAcceptor acceptor = getTransactionAcceptor();
            //probably cheap to look up transactionMonitorHandle
            if (isPendingBT)
            {
                return acceptor.acceptAndIdentifyPendingTransaction(matchPointPayload, transformationId,
                                               TransactionMonitoringService.getEntryPointDelegate(getEntryPointType()));
            }
            else
            {
                return acceptor.acceptAndIdentifyTransaction(matchPointPayload, transformationId,
                                                             TransactionMonitoringService.getEntryPointDelegate(getEntryPointType()));
            }
        }

        /// <summary>
        /// Returns null whenever invokedObject is null, without calling initPayLoad. Otherwise
        /// afterInitPayLoad runs on the new payload before it is returned, even if initPayLoad
        /// returned null.
        /// </summary>
        public virtual IMatchPointPayload getPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndPoint, int transformationId)
        {
            if (invokedObject != null)
            {
                IMatchPointPayload payLoad = initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId);
                afterInitPayLoad(payLoad, btContext, invokedObject, className, methodName, paramValues, isServiceEndPoint);
                return payLoad;
            }
            return null;
        }

        /// <summary>
        /// This method decides based on agent availability and on incoming transaction detection being enabled,
        /// based the  on incoming transaction property 
        /// </summary>
        protected internal virtual bool isTxnToBeIdentified(ICurrentRequestContext requestContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Checks run in a fixed order, and the first failure returns false. Only the paused
            // and unregistered cases also disable downstream transaction detection. With detection
            // off for this entry point, a correlation header found by isCorrelationHeaderFound
            // still lets identification continue.
            if (!TransactionDiscoveryUtils.isAgentEnabled(transactionMonitor))
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace("Transaction will not be monitored, config channel not initialized");
                }
                return false;
            }

            if (transactionMonitor.isPaused())
            {
                // paused agent does not potentially find downstream transactions,
                // which causes "lonely ut" just by continuing.
                transactionMonitor.disableDownstreamTransactionDetection();

                if (logger.IsTraceEnabled)
                {
                    logger.Trace("Transaction monitoring is paused. Will disable all downstream tx detection.");
                }
                return false;
            }

            if (!TransactionDiscoveryUtils.isAgentRegistered(transactionMonitor))
            {
                // Not registered agent does not potentially find downstream transactions,
                // which causes "lonely ut" just by continuing.
                transactionMonitor.disableDownstreamTransactionDetection();

                if (logger.IsTraceEnabled)
                {
                    logger.Trace("Agent is not registered, will not monitor tx. Will disable all downstream tx detection.");
                }
                return false;
            }

            // We might need to do some unconditional detection (such as time based detection or ETE based detection), and continue detection even if tx detection is disabled
            if (!isTransactionDetectionEnabled() && !isCorrelationHeaderFound(invokedObject, className, methodName, paramValues))
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Transaction will not be identified, as entry point of type [{getEntryPointType()}] is turned off/discovery is off and no custom rules to match");
                }
                return false;
            }
            if (TransactionDiscoveryUtils.isCorrelationDisabled(requestContext))
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("Transaction will not be monitored, as correlation was disabled for this request");
                }
                return false;
            }

            // Service endpoint and transient BT invocations are detected separately in begin's
            // finally block; both hooks default to false.
            if (isThisInvocationAServiceEndPoint(transformationId))
            {
                if (logger.IsDebugEnabled) {
                    logger.Debug("Transaction will not be monitored, as this is a service end point invocation");
                }
                return false;
            }

            if (isThisInvocationATransientBT(transformationId))
            {
                if (logger.IsDebugEnabled) {
                    logger.Debug("Transaction will not be monitored, as this is a service end point invocation");
                }
                return false;
            }

            return true;
        }

        protected internal virtual bool isThisInvocationAServiceEndPoint(int transformationId)
        {
            return false;
        }

        protected internal virtual bool isThisInvocationATransientBT(int transformationId)
        {
            return false;
        }

        /// <summary>
        /// Default false means an entry point with detection disabled never starts a transaction
        /// unless a subclass recognizes a correlation header.
        /// </summary>
        protected internal virtual bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            return false;
        }

        protected internal virtual bool isTransactionDetectionEnabled()
        {
            return !TransactionMonitoringService.getEntryPointDelegate(getEntryPointType()).isTransactionDetectionDisabled();
        }

        /// <summary>
        /// Root node definition passed to onTransactionStart for new transactions.
        /// </summary>
        protected internal virtual RootNode getRootNodeDefinition()
        {
            return RootNode.FAST_INTERCEPTOR_ROOT_NODE;
        }

        protected internal virtual void afterInitPayLoad(IMatchPointPayload matchPointPayload, IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndpoint)
        {
        }


        /// <summary>
        /// Returning false skips service endpoint discovery entirely, so the service endpoint bit
        /// is never set.
        /// </summary>
        protected internal virtual bool shouldDiscoverServiceEndPoint(int transformationId)
        {
            return true;
        }

        /// <summary>
        /// Child classes can override to customize addition of custom data etc. to snapshot and  analytics events.
        /// </summary>
        protected internal virtual void addCustomDataForSnapshotAndAnalytics(IBTContext btContext, IMatchPointPayload payload, bool snapshotEnabled)
        {
        }

        /// <summary>
        /// Called only when debug logging is on, and adds a thread stack summary at trace level.
        /// The transaction lookup sits outside the try, so it relies on begin having just set a
        /// current transaction.
        /// </summary>
        private void logBTName(IBTContext btContext, string className, string methodName, bool ownsRequestContext)
        {
            if (logger.IsTraceEnabled)
            {
                string threadStack = ThreadUtil.getStackSummary(Thread.CurrentThread);
                logger.Trace($"Thread Trace for identification \n{threadStack}");
            }
            AgentBusinessTransaction transaction = btContext.getCurrentTransaction().getTransaction();
            try
            {
                if (transaction != null)
                {
                    logger.Debug($"In TEP : BT '{transaction}' identified for class {className}.{methodName},  ownsRequestContext [{ownsRequestContext}], {btContext.getCurrentTransaction()}");
                }
            }
            catch (Exception e)
            {
                // debug logging failed. no issues
                logger.Debug(e, "Error in debug logging");
            }
        }

        /// <summary>
        /// Clears an exit call left open on the context and resumes snapshot sampling; a null
        /// context, or one with no open exit call, is left untouched.
        /// </summary>
        protected internal virtual void popExitCallIfExists(ICurrentTransactionContext context)
        {
            if (context != null && context.getCurrentExitCall() != null)
            {
                context.setCurrentExitCall(null);
                if (context.isSnapshotEnabled())
                {
                    Snapshot snapshot = context.getSnapshot();
                    if (snapshot != null)
                    {
                        snapshot.resumeSampling();
                    }
                }
            }
        }

        /// <summary>
        /// Default priority for a TEP is 9900 which will come just below remoteservice EP's
        /// <para>
        /// There should be a maximum 100 TEP's. We use 9900 since there are less than 10 RSEP's
        /// </para> </summary>
        /// <returns> int </returns>
        public virtual int getPriority()
        {
            return 9900;
        }

        /// <summary>
        /// Given a parameter from <seealso cref="ITransactionEntryPointInterceptor#onMethodBeginTracked(Object, String, String, Object[], int)"/>
        /// extracts if interceptor owns the Transaction (continues), or responsible for the Transaction (created).
        /// </summary>
        /// <param name="ownership"> The state parameter passed to <seealso cref="ITransactionEntryPointInterceptor#onMethodEndTracked(Object, Object, String, String, Object[], Throwable, Object, int)"/></param>
        /// <returns> State containing ownership information.
        /// @since 3.9.10 </returns>
        public static byte? getContextOwnershipState(byte ownership)
        {
            // Only widens the byte into a nullable byte with the same value, e.g. 3 stays 3, which
            // is the byte? type that _onMethodEndTracked checks for.
            return Convert.ToByte(ownership);
        }

        /// <summary>
        /// Default rule: a request context is usable only when it has no affinity object. Begin
        /// removes unusable ones and marks them orphaned with the invalidAffinity reason.
        /// </summary>
        public virtual bool isCRCUsable(ICurrentRequestContext crc, int transformationId)
        {
            return crc.getAffinityObject() == null;
        }

        //This method is deprecated and will be removed after 21.4
        // Look for exact textual match of getLoggerName with existing acceptable logger names.
        public virtual string getLoggerName()
        {
            // The null default makes the constructor fall back to getName for the logger name.
            return null;
        }

    }
}
