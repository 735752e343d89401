/*
 * Collects end-user-monitoring metadata for one web request and sends it to the response as
 * headers or cookies through EUMMetadataInjector, and into the footer script through
 * generateFooter. A request begins with notifyFilterStart, or with notifyBTStart when no request
 * is active; this sets the state and a fresh client GUID. notifyGotRequestResponse then loads
 * CurrentRequestFacts once and replays every value recorded so far. Each business transaction
 * between notifyBTStart and notifyBTEnd adds its id, start time, estimate and duration under a
 * cookie name numbered by the BT count. notifyFilterEnd, or the end of a single-BT request, clears
 * the per-request state through endEndUserRequest.
 */
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
public class EUMContext : IEndUserDataContext
{
    private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.eum.EUMContext");

    /// <summary>
    /// Values of the server snapshot type metadata: PARTIAL_SNAPSHOT for in-flight slow session
    /// snapshots and FULL_SNAPSHOT for every other non-hotspot policy, as chosen by
    /// getEumSnapshotString.
    /// </summary>
    private const string PARTIAL_SNAPSHOT = "p";
    private const string FULL_SNAPSHOT = "f";
    /// <summary>
    /// Upper bound on numBTsSeen for which injectBtMetadata still writes; the sixth and later BTs
    /// of one request are only logged.
    /// </summary>
    private const int maxBTsToInject = 5;

    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration;
    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor;
    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMJSGenerator jsGenerator;
    private readonly EUMMetadataInjector metadataInjector;
    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme uriNamingScheme;

    /// <summary>
    /// Count of non-continuing BTs started in this request. notifyBTStart increments it before
    /// writing BT metadata, so the first BT writes under ADRUM_BT1; endEndUserRequest resets it to
    /// 0.
    /// </summary>
    internal int numBTsSeen = 0;
    internal string clientRequestGUID;
    /// <summary>
    /// While this is NO_REQUEST, injectMetadata does nothing and notifyGotRequestResponse returns
    /// early; only startEndUserRequest moves it out of that value.
    /// </summary>
    internal System.Nullable<State> state = State.NO_REQUEST;
    /// <summary>
    /// Maps a BT id to the clock time at which notifyIsResponseCommittedInternal last reported its
    /// duration, so a repeat report within 2 time units is dropped.
    /// </summary>
    internal com.alvirel.ee.util.csspecific.collections.ADMap<long?, long?> prevBtEnd = new com.alvirel.ee.util.csspecific.collections.ADHashMap<long?, long?>();

    /// <summary>
    /// Holds the request and response objects and flags; a non-null request field marks that
    /// notifyGotRequestResponse has already loaded this request.
    /// </summary>
    internal readonly CurrentRequestFacts currentRequestFacts;
    internal EUMTransactionContext currentTransactionContext;
    /// <summary>
    /// Matcher built from ADRUM_METADATA_COOKIE_PATTERN and passed to deleteStaleMetadataCookies to
    /// select cookies for removal; static fields initialize before instance fields, so the pattern
    /// declared further down is ready here.
    /// </summary>
    internal readonly com.alvirel.ee.util.stringop.StringRegexOperations.Matcher ADRUM_METADATA_COOKIE_REGEX = ADRUM_METADATA_COOKIE_PATTERN.matcher("");
    /// <summary>
    /// Every metadata value injected during the request, keyed by EUMMetadataKey; replayed to the
    /// response header once request facts are loaded and encoded into the footer by generateFooter.
    /// </summary>
    internal com.alvirel.ee.util.csspecific.collections.ADMap<EUMMetadataKey, object> responseMetadata = new AlviRel.Utils.Collections.LinkedHashMap<EUMMetadataKey, object>();
    internal string transactionEntryPointType;
    /// <summary>
    /// Makes BT id, estimate and start time be written once per BT; set in tryInjectBtInfoMetadata
    /// and cleared in notifyBTEnd so the next BT of the same request writes its own.
    /// </summary>
    internal bool hasInjectedBtInfoMetadata = false;
    /// <summary>
    /// When true, injectBtMetadata drops all BT-numbered metadata; recomputed for each BT in
    /// notifyBTStart.
    /// </summary>
    internal bool btHeaderInjectionExcludedByRule = false;

    /// <summary>
    /// Atomic because notifySnapshotTaken sets it from a non-BT thread while the BT thread consumes
    /// it in safeToWritePendingMetadataToResponseStream.
    /// </summary>
    private readonly com.alvirel.ee.util.spi.IAgentAtomicBoolean needToInjectMetadataOnPartialSnapshot = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);

    /// <summary>
    /// Main constructor; the overloads below supply a new CurrentRequestFacts and
    /// EUMMetadataInjector, or the process-wide configuration, transaction monitor and JS
    /// generator.
    /// </summary>
    public EUMContext(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMJSGenerator jsGenerator,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme uriNamingScheme,
            CurrentRequestFacts currentRequestFacts, EUMMetadataInjector metadataInjector)
    {
        this.agentEUMConfiguration = agentEUMConfiguration;
        this.transactionMonitor = transactionMonitor;
        this.jsGenerator = jsGenerator;
        this.uriNamingScheme = uriNamingScheme;
        this.metadataInjector = metadataInjector;
        this.currentRequestFacts = currentRequestFacts;
    }

    public EUMContext(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration,
        com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor,
        com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMJSGenerator jsGenerator,
        com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme uriNamingScheme)
    : this(agentEUMConfiguration, transactionMonitor, jsGenerator, uriNamingScheme,
            new CurrentRequestFacts(), new EUMMetadataInjector(agentEUMConfiguration, transactionMonitor))
{
        }

    /// <summary>
    /// Fetches the configuration and JS generator through getInstance and casts the monitoring
    /// service's monitor to ITransactionMonitor.
    /// </summary>
    public EUMContext() : this(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration.getInstance(),
            (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor) com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor(),
            com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMJSGenerator.getInstance(),
            new com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming.URINamingScheme())
    {
    }

    /// <summary>
    /// Starts a request with a new random GUID recorded under ADRUM_BTg, plus the global account
    /// name under ADRUM_BTn when one exists. The state is set first because injectMetadata ignores
    /// everything in NO_REQUEST; request facts may still be empty here, so notifyGotRequestResponse
    /// re-sends these values once the request loads.
    /// </summary>
    internal virtual void startEndUserRequest(State? state)
    {
        this.state = state;
        clientRequestGUID = com.alvirel.ee.agent.util.uuid.UUIDPool.getRandomUUID();
        injectMetadata(EUMMetadataKey.GUID, clientRequestGUID, "ADRUM_BTg");
        string globalAccountName = getGlobalAccountName();
        if (globalAccountName != null)
        {
            injectMetadata(EUMMetadataKey.GLOBAL_ACCOUNT_NAME, globalAccountName, "ADRUM_BTn");
        }
    }

    private bool automaticInjectionEnabled = false;
    /// <summary>
    /// Set once the snapshot type is injected so that notifySnapshotTaken and
    /// safeToWritePendingMetadataToResponseStream return early afterwards; volatile makes the write
    /// visible to other threads that read it.
    /// </summary>
    private volatile bool injectedServerSnapshotTypeMetadata = false;
    private bool injectedBTUncaughtExceptionMetadata = false;

    /// <summary>
    /// Adopts the GUID of another context without generating one or injecting any metadata.
    /// </summary>
    private void startEndUserRequest(State state, string clientRequestGUID)
    {
        this.state = state;
        this.clientRequestGUID = clientRequestGUID;
    }

    /// <summary>
    /// Returns the context to NO_REQUEST and clears the counters, flags, request facts, recorded
    /// metadata and injector state, so the next request starts clean.
    /// </summary>
    private void endEndUserRequest()
    {
        state = State.NO_REQUEST;
        numBTsSeen = 0;
        automaticInjectionEnabled = false;
        clientRequestGUID = null;
        currentRequestFacts.reset();
        prevBtEnd.clear();
        responseMetadata.clear();
        metadataInjector.reset();
        hasInjectedHeaderField = false;
        hasInjectedFooterField = false;
        transactionEntryPointType = null;
        injectedServerSnapshotTypeMetadata = false;
        injectedBTUncaughtExceptionMetadata = false;
        needToInjectMetadataOnPartialSnapshot.set(false);
        btHeaderInjectionExcludedByRule = false;
    }

    /// <summary>
    /// Loads the request only on the first call per request. It returns while no request is active
    /// or facts are already loaded. When BT injection rules exclude the current request context, it
    /// returns without loading, so a later call checks again. A URI filtered by the naming scheme
    /// ends the whole request instead.
    /// </summary>
    public virtual void notifyGotRequestResponse(
        object request,
        object response,
        com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpRequestReflector requestReflector,
        com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpResponseReflector responseReflector)
    {
        if (state == State.NO_REQUEST || currentRequestFacts.request != null)
        {
            return;
        }
        if (agentEUMConfiguration != null && agentEUMConfiguration.excludeByBTInjectionRules(getCurrentRequestContext()))
        {
            return;
        }
        if (uriNamingScheme.filterContent(requestReflector.getURI(request)))
        {
            endEndUserRequest();
            return;
        }

        currentRequestFacts.load(request, response, requestReflector, responseReflector);

        // Stale cookies matching ADRUM_METADATA_COOKIE_REGEX are deleted before any new metadata
        // is written.
        metadataInjector.deleteStaleMetadataCookies(currentRequestFacts.request, currentRequestFacts.response,
                ADRUM_METADATA_COOKIE_REGEX, currentRequestFacts.isHTTPSRequest,
                currentRequestFacts.requestReflector, currentRequestFacts.responseReflector);
        bool okayToWriteCookie = metadataInjector.okayToWriteCookie(currentRequestFacts.request, currentRequestFacts.requestReflector);
        // Replays everything already in responseMetadata, such as the GUID and account name that
        // startEndUserRequest recorded before the request object was known.
        tryInjectAllMetadata_responseHeader(okayToWriteCookie);
        metadataInjector.tryInjectMetadata_attributeDelegate(transactionEntryPointType, currentRequestFacts.request,
                clientRequestGUID, currentRequestFacts.requestReflector);
    }

    private bool hasInjectedHeaderField = false;

    private bool hasInjectedFooterField = false;

    /// <summary>
    /// Does nothing when EUM is disabled; otherwise starts a filter-scoped request that lasts until
    /// notifyFilterEnd.
    /// </summary>
    public virtual void notifyFilterStart()
    {
        if (!agentEUMConfiguration.isEnabled())
        {
            return;
        }
        startEndUserRequest(State.IN_FILTER_REQUEST);
    }

    /// <summary>
    /// Reuses the other context's GUID, so both share one client request id; nothing is injected
    /// here.
    /// </summary>
    public virtual void notifyFilterStart(IEndUserDataContext endUserDataContext)
    {
        if (!agentEUMConfiguration.isEnabled())
        {
            return;
        }
        startEndUserRequest(State.IN_FILTER_REQUEST, endUserDataContext.getClientRequestGUID());
    }

    public virtual void notifyFilterEnd()
    {
        if (!agentEUMConfiguration.isEnabled())
        {
            return;
        }
        endEndUserRequest();
    }

    /// <summary>
    /// Wraps the monitor's current transaction and keeps it as currentTransactionContext for the
    /// no-argument notify methods; the wrapper is null when no transaction is active.
    /// </summary>
    public virtual void notifyBTStart(string transactionEntryPointType)
    {
        com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext ctc =
                transactionMonitor.getCurrentTransaction();
        currentTransactionContext = ctc != null ? new EUMTransactionContext(ctc) : null;
        notifyBTStart(currentTransactionContext, transactionEntryPointType);
    }

    /// <summary>
    /// Skips null and continuing transactions, so only the agent that created the transaction
    /// records BT metadata. When the request context has a servlet request, response and wrapper,
    /// this starts a single-BT request if none is active and loads the request facts. It then
    /// registers itself on the transaction, decides automatic injection and rule exclusion, counts
    /// the BT and writes its info.
    /// </summary>
    internal virtual void notifyBTStart(IEUMTransactionContext ctc, string transactionEntryPointType)
    {
        if (ctc == null || ctc.isContinuingTransaction())
        {
          return;
        }

        long id = ctc.getTransactionId();
        logger.Debug($"notifyBTStart for BT [{id}]");

        com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext requestCtc = getCurrentRequestContext();
        if (requestCtc != null) {
            object httpServletRequest = requestCtc.getHttpServletRequest();
            object httpServletResponse = requestCtc.getHttpServletResponse();
            com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.ServletRequest servletRequest = requestCtc.getServletRequest();
            if (httpServletRequest != null && httpServletResponse != null && servletRequest != null) {
                if (state == State.NO_REQUEST) {
                    // We are a nested agent, where the outermost agent has not created an EUMContext.
                    // So create an ephemeral one from the http request.
                    startEndUserRequest(State.IN_SINGLE_BT_REQUEST);
                }
                notifyGotRequestResponse(httpServletRequest, httpServletResponse,
                    servletRequest.getRequestReflector(), servletRequest.getResponseReflector());
            }
        }

        ctc.setEUMContext(this);
        automaticInjectionEnabled = shouldAutoInject(requestCtc, id);
        btHeaderInjectionExcludedByRule = agentEUMConfiguration.excludeByBTInjectionRules(requestCtc);
        this.transactionEntryPointType = transactionEntryPointType;
        // Incremented before tryInjectBtInfoMetadata so the cookie name carries this BT's number;
        // for example, the second BT of a filter request writes under ADRUM_BT2.
        numBTsSeen++;
        tryInjectBtInfoMetadata(ctc);
        metadataInjector.tryInjectMetadata_attributeDelegate(transactionEntryPointType, currentRequestFacts.request,
                clientRequestGUID, currentRequestFacts.requestReflector);
    }

    /// <summary>
    /// True only when the configuration rules match the request, EUM is enabled, automatic mode is
    /// on and the injection tracker enables this BT id; evaluation stops at the first false.
    /// </summary>
    internal virtual bool shouldAutoInject(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext currentRequest, long btId)
    {
        return agentEUMConfiguration.checkRules(currentRequest) &&
                agentEUMConfiguration.isEnabled() && agentEUMConfiguration.isAutomatic() &&
                agentEUMConfiguration.getInjectionTracker().isEnabledForTransaction(btId);
    }

    /// <summary>
    /// Forwards the call to the EUMContext registered on the original transaction context when that
    /// is a different instance, so only the owning context records the commit duration. A null
    /// original context is only traced.
    /// </summary>
    public virtual void notifyIsResponseCommitted()
    {
        IEUMTransactionContext ctc = getCurrentTransactionContext();
        if (ctc == null)
        {
            return;
        }

        if (ctc.getOriginalCtcEumContext() == null)
        {
            logger.Trace("EUMContext of original CTC is null");
        }
        else if (object.ReferenceEquals(ctc.getOriginalCtcEumContext(), this) == false)
        {
            ctc.getOriginalCtcEumContext().notifyIsResponseCommitted();
        }
        else
        {
            notifyIsResponseCommittedInternal();
        }
    }

    /// <summary>
    /// Records the duration at commit as now minus the transaction start. A second commit for the
    /// same id within 2 clock units is ignored: with a previous report at 1000, a call at 1001
    /// (difference 1) is skipped, while one at 1003 updates the entry and injects 1003 minus the
    /// start time.
    /// </summary>
    private void notifyIsResponseCommittedInternal()
    {
        var ctc = getCurrentTransactionContext();
        long id = ctc.getTransactionId();
        if (id != 0L)
        { // if id == 0, then we aren't the outermost agent to create this CTC.
            long now = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
            if (prevBtEnd.containsKey(id) && (now - prevBtEnd.get(id)) < 2)
            { // already reported BT time
            }
            else
            {
                prevBtEnd.put(id, now);
                injectBtMetadata(EUMMetadataKey.BT_DURATION, now - ctc.computeStartTime());
            }
        }
    }

    /// <summary>
    /// Dropping currentTransactionContext afterwards makes later no-argument calls see no
    /// transaction.
    /// </summary>
    public virtual void notifyBTEnd(int timeTaken)
    {
        notifyBTEnd(timeTaken, getCurrentTransactionContext());
        currentTransactionContext = null;
    }

    /// <summary>
    /// Writes BT info if not yet written, then the given time taken as the duration. A request that
    /// notifyBTStart started for this single BT ends here. After that, the transaction's EUMContext
    /// link, the entry point type and the BT-info flag are cleared for the next BT.
    /// </summary>
    internal virtual void notifyBTEnd(int timeTaken, IEUMTransactionContext ctc)
    {
        if (ctc == null || ctc.isContinuingTransaction())
        {
            return;
        }

        logger.Debug($"notifyBTEnd for BT [{ctc.getTransactionId()}]");
        tryInjectBtInfoMetadata(ctc);
        injectBtMetadata(EUMMetadataKey.BT_DURATION, timeTaken);
        if (state == State.IN_SINGLE_BT_REQUEST)
        {
            endEndUserRequest();
        }
        ctc.setEUMContext(null);
        transactionEntryPointType = null;
        hasInjectedBtInfoMetadata = false;
    }

    public virtual void notifyAboutToInjectFooter()
    {
        notifyAboutToInjectFooter(getCurrentTransactionContext());
    }

    /// <summary>
    /// Writes BT info and the total time so far as the duration, so generateFooter, which reads
    /// responseMetadata, has a duration to encode.
    /// </summary>
    internal virtual void notifyAboutToInjectFooter(IEUMTransactionContext ctc)
    {
        if (ctc == null)
        {
            return;
        }
        tryInjectBtInfoMetadata(ctc);
        injectBtMetadata(EUMMetadataKey.BT_DURATION, ctc.computeTotalTime());
    }

    /// <summary>
    /// getCurrentBtId gives 0 for a null context, and 0 is skipped. The response-time estimate is
    /// written only when the transaction reports an average for the last minute.
    /// </summary>
    private void tryInjectBtInfoMetadata(IEUMTransactionContext ctc)
    {
        long id = getCurrentBtId(ctc);
        if (id != 0 && !hasInjectedBtInfoMetadata)
        {
            hasInjectedBtInfoMetadata = true;
            injectBtMetadata(EUMMetadataKey.BT_ID, id);
            long? averageResponseTimeForLastMinute = ctc.getAverageResponseTimeForLastMinute();
            if (averageResponseTimeForLastMinute != null)
            {
                injectBtMetadata(EUMMetadataKey.BT_ESTIMATE_RESPONSE_TIME, averageResponseTimeForLastMinute);
            }
            injectBtMetadata(EUMMetadataKey.BT_START_TIME, ctc.computeStartTime());
        }
    }

    /// <summary>
    /// Records that the entry point threw, under ADRUM_BTh; the flag limits this to once per
    /// request until endEndUserRequest clears it.
    /// </summary>
    public virtual void notifyUncaughtExceptionFromBTEntryPoint()
    {
        if (injectedBTUncaughtExceptionMetadata)
        {
            return;
        }
        injectMetadata(EUMMetadataKey.HAS_ENTRY_POINT_ERRORS, "e", "ADRUM_BTh");
        injectedBTUncaughtExceptionMetadata = true;
    }

    /// <summary>
    /// Records the snapshot type once per request. The hotspot policy is ignored. An in-flight slow
    /// session snapshot taken on a non-BT thread only sets the pending flag. Any other case writes
    /// the value from getEumSnapshotString.
    /// </summary>
    public virtual void notifySnapshotTaken(string policyName, bool inBTThread)
    {
        if (injectedServerSnapshotTypeMetadata)
        {
            return;
        }

        if (com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant(6, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy.HOTSPOT).Equals(policyName))
        {
            return; // Hotspots do not count as snapshots for any decision-making (e.g. resolution)
        }

        // Partial snapshots on non-BT threads can be sent to the Controller even before the BT ends. Therefore
        // irrespective of the state of the response stream we cannot safely inject the metadata in the parent BT
        // thread. Setting needToInjectMetadataOnPartialSnapshot flag here so that we can process it on the BT thread.
        if (inBTThread == false && com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant(13, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy.INFLIGHT_SLOW_SESSION).Equals(policyName))
        {
            needToInjectMetadataOnPartialSnapshot.set(true);
            return;
        }

        string result = getEumSnapshotString(policyName);
        injectMetadata(EUMMetadataKey.SERVER_SNAPSHOT_TYPE, result, "ADRUM_BTs");
        injectedServerSnapshotTypeMetadata = true;
    }

    /// <summary>
    /// Conditionally injects the appropriate EUM metadata on the parent BT thread for a non-BT thread snapshot
    /// irrespective of the state of the response stream after checking the metadata injection flag value.
    /// </summary>
    public virtual void safeToWritePendingMetadataToResponseStream()
    {
        // compareAndSet lets only one caller consume the pending flag, so the partial type is
        // written once even if several threads arrive.
        if (injectedServerSnapshotTypeMetadata)
        {
            return;
        }

        if (needToInjectMetadataOnPartialSnapshot.compareAndSet(true, false))
        {
            injectMetadata(EUMMetadataKey.SERVER_SNAPSHOT_TYPE, PARTIAL_SNAPSHOT, "ADRUM_BTs");
            injectedServerSnapshotTypeMetadata = true;
        }
    }

    /// <summary>
    /// Convenience method to invoke metadata injection on the parent BT thread after the EC thread is about to
    /// complete. InflightRequests initiated as the combination BT + blocking EC requires EC thread to complete
    /// before safely injecting metadata on the BT thread.
    /// </summary>
    public static void notifyEUMContextOnExitCallEnd(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
    {
        // Transactions that are not slow in-flight requests, or that have no EUMContext registered
        // by notifyBTStart, are ignored.
        if (context != null && context.isSlowInflightRequest())
        {
            var eumContext = context.getEUMContext();
            if (eumContext != null)
            {
                eumContext.safeToWritePendingMetadataToResponseStream();
            }
        }
    }

    public virtual void notifyFoundHookForAutomaticHeaderInjection()
    {
        notifyFoundHookForAutomaticHeaderInjection(getCurrentTransactionContext());
    }

    /// <summary>
    /// A null ctc gives id 0, so the id &gt; 0 test short-circuits before ctc is dereferenced;
    /// learning ends only for a BT created by this agent.
    /// </summary>
    internal virtual void notifyFoundHookForAutomaticHeaderInjection(IEUMTransactionContext ctc)
    {
        long id = getCurrentBtId(ctc);
        if (id > 0 && !ctc.isContinuingTransaction())
        { // are we outermost agent to create this CTX?
            agentEUMConfiguration.getInjectionTracker().finishLearning(id);
        }
    }

    /// <summary>
    /// Returns the configured script as is; no per-request data goes into the header.
    /// </summary>
    public virtual string generateHeader()
    {
        return agentEUMConfiguration.getInjectedJS();
    }

    /// <summary>
    /// Appends the footer script to the buffer with every recorded metadata pair, encoded with the
    /// request's mobile flag.
    /// </summary>
    public virtual StringBuilder generateFooter(StringBuilder buffer)
    {
        return jsGenerator.generateFooter(buffer,
                EUMMetadataEncoder.getKeyValueStrings(responseMetadata, currentRequestFacts.isMobileRequest));
    }

    /// <summary>
    /// Sends each recorded value as a response header under the name ADRUM_BTa, re-encoded with the
    /// mobile flag now loaded; the caller checks the cookie permission once for all values.
    /// </summary>
    private void tryInjectAllMetadata_responseHeader(bool okayToWriteCookie)
    {
        foreach (EUMMetadataKey key in responseMetadata.Keys)
        {
            string keyValue = EUMMetadataEncoder.getKeyValueString(key, responseMetadata.get(key), currentRequestFacts.isMobileRequest);
            metadataInjector.tryInjectMetadata_responseHeader(keyValue, currentRequestFacts.request, currentRequestFacts.response,
                    currentRequestFacts.isAjaxRequest, currentRequestFacts.isHTTPSRequest, "ADRUM_BTa",
                    currentRequestFacts.requestReflector, currentRequestFacts.responseReflector, currentRequestFacts.isMobileRequest,
                    okayToWriteCookie);
        }
    }

    /// <summary>
    /// Writes BT-numbered metadata under "ADRUM_BT" plus numBTsSeen unless rules exclude BT header
    /// injection. With maxBTsToInject at 5, the fifth BT writes ADRUM_BT5 and the sixth (6 &gt; 5)
    /// is refused and only logged at debug level.
    /// </summary>
    internal virtual void injectBtMetadata(EUMMetadataKey? key, object value)
    {
        if (btHeaderInjectionExcludedByRule)
        {
            return;
        }
        if (numBTsSeen <= EUMContext.maxBTsToInject)
        {
            injectMetadata(com.alvirel.ee.util.nullable.NullableTypeUtil.getNonNullableValue(key), value, "ADRUM_BT" + numBTsSeen);
        }
        else if (logger.IsDebugEnabled)
        {
            logger.Debug($"Refusing to inject BT metadata [{key}]=[{value}] since we are in the [{numBTsSeen:D}]-th BT for this web request (max is [{maxBTsToInject:D}])");
        }
    }

    /// <summary>
    /// Outside a request this does nothing; otherwise each value is recorded and tried on the
    /// response at once. The cookie check and encoding use the current facts, which are empty
    /// before notifyGotRequestResponse, hence the later replay.
    /// </summary>
    internal virtual void injectMetadata(EUMMetadataKey? key, object value, string cookieName)
    {
        if (state == State.NO_REQUEST)
        { // not in request yet
            return;
        }
        responseMetadata.put(com.alvirel.ee.util.nullable.NullableTypeUtil.getNonNullableValue(key), value);
        bool okayToWriteCookie = metadataInjector.okayToWriteCookie(currentRequestFacts.request, currentRequestFacts.requestReflector);
        string keyValue = EUMMetadataEncoder.getKeyValueString(key, value, currentRequestFacts.isMobileRequest);
        metadataInjector.tryInjectMetadata_responseHeader(keyValue, currentRequestFacts.request, currentRequestFacts.response,
                currentRequestFacts.isAjaxRequest, currentRequestFacts.isHTTPSRequest, cookieName, currentRequestFacts.requestReflector,
                currentRequestFacts.responseReflector, currentRequestFacts.isMobileRequest, okayToWriteCookie);
    }

    public virtual string getClientRequestGUID()
    {
        return clientRequestGUID;
    }

    public virtual bool isAutomaticInjectionEnabled()
    {
        return automaticInjectionEnabled;
    }

    public virtual void notifyInjectedHeader()
    {
        hasInjectedHeaderField = true;
    }

    public virtual bool hasInjectedHeader()
    {
        return hasInjectedHeaderField;
    }

    public virtual void notifyInjectedFooter()
    {
        hasInjectedFooterField = true;
    }

    public virtual bool hasInjectedFooter()
    {
        return hasInjectedFooterField;
    }

    /// <summary>
    /// Only filter-started requests count; a single-BT request started by notifyBTStart returns
    /// false.
    /// </summary>
    public virtual bool isInClientRequest()
    {
        return state == State.IN_FILTER_REQUEST;
    }

    /// <summary>
    /// Holds the current request and response objects, their reflectors and three flags derived
    /// once in load.
    /// </summary>
    public class CurrentRequestFacts
    {
        internal com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpRequestReflector requestReflector;
        internal com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpResponseReflector responseReflector;
        internal object request;
        internal object response;
        internal bool isAjaxRequest = false;
        internal bool isMobileRequest = false;
        internal bool isHTTPSRequest = false;

        /// <summary>
        /// The reflectors are stored before readFactsFromRequest, which reads headers and the
        /// scheme through the requestReflector field.
        /// </summary>
        public virtual void load(object request, object response, com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpRequestReflector requestReflector, com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.IHttpResponseReflector responseReflector)
        {
            this.request = request;
            this.response = response;
            this.requestReflector = requestReflector;
            this.responseReflector = responseReflector;
            readFactsFromRequest(request);
        }

        internal virtual void readFactsFromRequest(object request)
        {
            isAjaxRequest = isAjax(request);
            isMobileRequest = isMobile(request);
            // Case-insensitive, so a scheme of "HTTPS" also counts.
            isHTTPSRequest = com.alvirel.ee.util.stringop.StringOperations.eqIgnoresCase("https", requestReflector.getScheme(request));
        }

        /// <summary>
        /// Ajax when the ADRUM header contains "isAjax:true" with or without one space after the
        /// colon, or when X-Requested-With equals exactly "XMLHttpRequest", case-sensitive; missing
        /// headers mean not Ajax.
        /// </summary>
        private bool isAjax(object request)
        {
            string adrum = requestReflector.getHeader(request, "ADRUM");
            if (adrum != null)
            {
                if (adrum.Contains("isAjax:true") || adrum.Contains("isAjax: true"))
                {
                    return true;
                }
            }

            string xRequestedWith = requestReflector.getHeader(request, "X-Requested-With");
            if ("XMLHttpRequest".Equals(xRequestedWith))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the exact text "isMobile:true" in ADRUM_1 counts; a spaced form is not accepted.
        /// </summary>
        private bool isMobile(object request)
        {
            string adrum1 = requestReflector.getHeader(request, "ADRUM_1");
            return (adrum1 != null && adrum1.Contains("isMobile:true"));
        }

        /// <summary>
        /// Nulling request lets notifyGotRequestResponse load the next request.
        /// </summary>
        public virtual void reset()
        {
            request = null;
            response = null;
            requestReflector = null;
            responseReflector = null;
            isAjaxRequest = false;
            isHTTPSRequest = false;
            isMobileRequest = false;
        }
    }  

    public virtual IEUMTransactionContext getCurrentTransactionContext()
    {
        return currentTransactionContext;
    }

    /// <summary>
    /// Returns 0 for a null context; tryInjectBtInfoMetadata and
    /// notifyFoundHookForAutomaticHeaderInjection treat 0 as no BT.
    /// </summary>
    public virtual long getCurrentBtId(IEUMTransactionContext ctc)
    {
        if (ctc == null)
        {
            return 0L;
        }
        return ctc.getTransactionId();
    }

    internal virtual string getGlobalAccountName()
    {
        return com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration.getGlobalAccountName();
    }

    public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext getCurrentRequestContext()
    {
        return transactionMonitor.getCurrentRequestContext();
    }

    /// <summary>
    /// NO_REQUEST means idle; IN_FILTER_REQUEST lasts from filter start to filter end;
    /// IN_SINGLE_BT_REQUEST is set when notifyBTStart starts the request, and notifyBTEnd ends it.
    /// </summary>
    internal enum State
    {
        NO_REQUEST,
        IN_FILTER_REQUEST,
        IN_SINGLE_BT_REQUEST
    }

    /// <summary>
    /// Matches cookie names such as ADRUM_BTg, ADRUM_BT3 or ADRUM_1_2_3: ADRUM_BT followed by any
    /// word characters, or ADRUM_ followed by three underscore-separated digit groups.
    /// </summary>
    internal readonly static com.alvirel.ee.util.stringop.StringRegexOperations.Pattern ADRUM_METADATA_COOKIE_PATTERN =
            com.alvirel.ee.util.stringop.StringRegexOperations.Pattern.compile("(?:ADRUM_BT\\w*)|(?:ADRUM_[0-9]+_[0-9]+_[0-9]+)");

    private const long threshold = 2L;

    /// <summary>
    /// Returns PARTIAL_SNAPSHOT only when policyName equals the enum name of INFLIGHT_SLOW_SESSION;
    /// any other name yields FULL_SNAPSHOT.
    /// </summary>
    public static string getEumSnapshotString(string policyName)
    {
        return com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant(13, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy.INFLIGHT_SLOW_SESSION).Equals(policyName) == false ?  FULL_SNAPSHOT : PARTIAL_SNAPSHOT;
    }
}
}
