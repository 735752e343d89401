/*
 * Decides, for each intercepted entry point, whether a business transaction is continued from
 * upstream or newly identified, and under which name. Subclasses supply the business transaction
 * type, the entry point type string and a rule matcher. The constructor pulls the registry, exit
 * call registry, disabling-header reader and endpoint detector from the transaction monitor and
 * the LifeCycleManager injector. Identification tries, in order, the correlation header,
 * in-process continuation info and a subclass hook; only then does it resolve custom rules or
 * discover a name through the naming scheme and register the result with the monitor.
 * Cross-account and cross-app headers are turned into breadcrumbs or forced backend resolution,
 * and for those headers continuation returns false.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using com.alvirel.ee.agent;
    using com.alvirel.ee.agent.appagent.kernel;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
    using com.alvirel.ee.agent.configuration.impl;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using System.Collections.Generic;
    using System;
    using System.Runtime.CompilerServices;
    using com.alvirel.ee.agent.appagent.kernel.config;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.util.enums;
    using com.alvirel.ee.agent.configuration.spi;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
    using com.alvirel.ee.util.collections;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
    using com.alvirel.ee.util.clock;
    using com.alvirel.ee.events;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.agent.util;
    using com.alvirel.ee.agent.util.collection;
    using com.alvirel.ee.agent.util.javalang;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.messagetypes;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
    using com.alvirel.ee.controller.api.dto.federation;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;


    /// <summary>
    /// Instance fields are assigned only in the constructor, and per-request data is read through
    /// the transaction monitor's BT context and current request context; the only mutable state
    /// shared between instances is the static set of foreign GUIDs.
    /// </summary>
    public abstract class ATransactionAcceptor : ITransactionAcceptor
    {
        /// <summary>
        /// Read only in readCallerChain, where isDotNet() makes thread ids be read from the caller
        /// chain header even when new async correlation is off.
        /// </summary>
        private readonly AgentProperties agentProperties;

        /// <summary>
        /// Assigned only when the LifeCycleManager injector exists at construction;
        /// correlationShouldBeDisabled calls it on every correlation header it screens.
        /// </summary>
        private readonly DisableHeaderInt headerReader;

        /// <summary>
        /// Not readonly because the constructor may replace a null argument with the monitor held
        /// by TransactionMonitoringService.
        /// </summary>
        private ITransactionMonitor transactionMonitor;

        private readonly IAgentSchedulerManager agentSchedulerManager;

        /// <summary>
        /// Taken from the business transaction registry at construction; the cross-app and
        /// federated forced backend resolution paths use it to check and record self-resolution of
        /// an unresolved exit id.
        /// </summary>
        private ExitCallRegistry exitCallRegistry;

        /// <summary>
        /// Supplies the FederationMetadataRegistry that handleFederationScenarios uses to look up
        /// foreign account, application and component metadata, or to schedule their registration.
        /// </summary>
        private FederationMetadataRegistrationDelegate metadataRegistrationDelegate;

        /// <summary>
        /// Read only by isOpentelemetryTracingEnabled, which reports false while this is null.
        /// </summary>
        private TorlelinOpenTelemetryConfiguration otelConfiguration;

        /// <summary>
        /// Either the detector given to the constructor or, when that was null, the injector's
        /// detector; acceptAndIdentifyServiceEndPoint hands every call to it.
        /// </summary>
        private IServiceEndpointDetector serviceEndpointDelegate;

        private readonly static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.ATransactionAcceptor");
        /// <summary>
        /// Rate-limited wrapper around logger, built with the limit parameters shown; only the
        /// malformed caller chain warning in readCallerChain goes through it.
        /// </summary>
        private readonly static AlviRel.Log.ILogger infrequentLogger = AlviRel.Log.LogManager.CreateRateLimitLogger(logger, 3, 300000L);

        //cross-account data
        private readonly static ICollection<string> setOfForeignAcctGUIDs =
            CollectionHelper.createSynchronizedHashSet(new ADHashSet<string>());

        /// <summary>
        /// Passed when registering new and continuing transactions and when disabling detection for
        /// a request. Its Value is read to build log messages in the continuation paths, so those
        /// paths need a non-null result.
        /// </summary>
        protected internal abstract BusinessTransactionType? getBusinessTransactionType();

        /// <summary>
        /// Entry point type string used with the trimmed name as the registry lookup key, in
        /// exclusion checks, and when disabling detection for the current request.
        /// </summary>
        protected internal abstract string getTransactionEntryPointType();

        /// <summary>
        /// Matcher used both for custom rule resolution and for evaluating global exclude rules
        /// against the payload.
        /// </summary>
        protected internal abstract IMatchPointRuleMatcher getEntryPointRuleMatcher();

        /// <summary>
        /// Each convenience constructor fills in a missing collaborator with a default: the
        /// AgentProperties singleton, a null endpoint detector (later replaced by the injector's)
        /// or the AgentSchedulerManager singleton.
        /// </summary>
        public ATransactionAcceptor(ITransactionMonitor transactionMonitor)
            : this(transactionMonitor, AgentProperties.getInstance())
        {
        }

        /// <summary>
        /// Passes a null detector, so the main constructor falls back to the injector's detector
        /// when an injector exists.
        /// </summary>
        public ATransactionAcceptor(ITransactionMonitor transactionMonitor, AgentProperties agentProperties)
            : this(transactionMonitor, agentProperties, (IServiceEndpointDetector)null)
        {
        }

        /// <summary>
        /// Leaves the endpoint detector null so the injector fallback applies.
        /// </summary>
        public ATransactionAcceptor(ITransactionMonitor transactionMonitor, AgentProperties agentProperties, IAgentSchedulerManager agentSchedulerManager)
            : this(transactionMonitor, agentProperties, null, agentSchedulerManager)
        {
        }

        /// <summary>
        /// Uses the AgentSchedulerManager singleton as the scheduler.
        /// </summary>
        public ATransactionAcceptor(ITransactionMonitor transactionMonitor, AgentProperties agentProperties
                        , IServiceEndpointDetector sepDelegate)
            : this(transactionMonitor, agentProperties, sepDelegate, AgentSchedulerManager.getInstance())
        {
        }

        /// <summary>
        /// The monitor is settled first because the exit call registry and metadata delegate are
        /// reached through its registry. Injector lookups are skipped entirely when
        /// LifeCycleManager has no injector, which leaves headerReader, otelConfiguration and
        /// possibly the detector null.
        /// </summary>
        public ATransactionAcceptor(ITransactionMonitor transactionMonitor, AgentProperties agentProperties, IServiceEndpointDetector sepDelegate
            , IAgentSchedulerManager agentSchedulerManager)
        {
            this.agentSchedulerManager = agentSchedulerManager;
            this.transactionMonitor = transactionMonitor;
            this.agentProperties = agentProperties;
            serviceEndpointDelegate = sepDelegate;

            if (this.transactionMonitor == null)
            {
                //handle the WCFL case where the transaction monitor is not set when we delay the tm boot service loading
                this.transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            }

            //the TM can be null in the DotNet case where we havent started tm yet and are just parsing the TR.
            if (this.transactionMonitor != null)
            {

                // The monitor's own registry is preferred; the injector's registry is asked for
                // only when the monitor returns none.
                IBusinessTransactionRegistry btRegistry = this.transactionMonitor.getTransactionRegistry();
                // in unit tests it will be null
                if (btRegistry == null && LifeCycleManager.getInjector() != null)
                {
                    btRegistry = LifeCycleManager.getInjector().getBusinessTransactionRegistry();
                }

                // Without any registry, the exit call registry and metadata delegate stay null, so
                // the cross-app and federated resolution paths have no registry to work with.
                if (btRegistry != null)
                {
                    exitCallRegistry = btRegistry.getExitCallRegistry();
                    metadataRegistrationDelegate = btRegistry.getMetadataRegistrationDelegate();
                }
            }

            //the LifeCycleManager can be null in the DotNet case where we havent started tm yet and are just parsing the TR.
            if (LifeCycleManager.getInjector() != null)
            {
                headerReader = LifeCycleManager.getInjector().getDisablingHeaderReader();

                // A detector passed in explicitly wins over the injector's.
                if (serviceEndpointDelegate == null)
                {
                    serviceEndpointDelegate = LifeCycleManager.getInjector().getServiceEndpointDelegate();
                }
                otelConfiguration = LifeCycleManager.getInjector().getTorlelinOpenTelemetryConfiguration();
            }
        }

        public virtual IServiceEndpointDetector getServiceEndpointDelegate()
        {
            return serviceEndpointDelegate;
        }

        /// <summary>
        /// Forwards everything to the endpoint detector together with this acceptor and its rule
        /// matcher, so the detector can call back into acceptor logic; serviceEndpointDelegate is
        /// dereferenced without a check.
        /// </summary>
        public virtual ServiceEndPointADD acceptAndIdentifyServiceEndPoint(IBTContext btContext, ICurrentTransactionContext transactionContext, object invokedObject, string className, string methodName
            , object[] paramValues, int transformationId, ITransactionMonitor transactionMonitor, IEntryPointDelegate entryPointDelegate, IMatchPointPayload payloadForServiceEndpoint)
        {
            return serviceEndpointDelegate.identifyEntryServiceEndPoint(btContext, transactionContext, invokedObject, className, methodName,
                paramValues, transformationId, transactionMonitor, entryPointDelegate, this, getEntryPointRuleMatcher(), payloadForServiceEndpoint);
        }

        /// <summary>
        /// Produces a name for a transient business transaction without creating or registering
        /// anything. Returns null when a correlation header is present, when early exclude rules
        /// match or when nothing resolves; otherwise returns a name from custom rules, from
        /// matching names or from discovery.
        /// </summary>
        public virtual String acceptAndIdentifyTransientBT(IMatchPointPayload matchPointPayload, int transformationId, IConfigHolder configHolder, bool isLiveMode)
        {
            // protect from anyone writing headers
            //use the non threadlocal transactionMonitor
            IBTContext btContext = transactionMonitor.getBTContext();
            // A request that carries a correlation header continues an upstream transaction, so no
            // transient name is produced for it.
            if (btContext.getCorrelationHeaders().getRalbevelHeader() != null)
            {
                return null;
            }
            
            // With early exclusion on, excludes are checked once here, and discoverTransactionName
            // is later told to skip its own check.
            if (TransactionMonitoringService.checkBTexcludeRulesEarly() && isExcludedFromDiscovery(matchPointPayload, configHolder.getTransactionConfig()))
            {
                return null;
            }

            // identifyTransientBusinessTransaction can be overridden; when it returns null the
            // result is null and discovery is not attempted.
            ResolvedTransaction resolvedTransaction = identifyTransientBusinessTransaction(matchPointPayload, transformationId, transactionMonitor, configHolder);
            if (resolvedTransaction != null)
            {
                return getMatchedTransientTransactionName(resolvedTransaction, matchPointPayload, configHolder, isLiveMode, btContext);
            }
            return null;
        }

        /// <summary>
        /// Pending and normal identification share one path; the flag only changes how new
        /// transactions are reported to the registry, both in the normal case and in the overflow
        /// case.
        /// </summary>
        public virtual bool acceptAndIdentifyPendingTransaction(IMatchPointPayload matchPointPayLoad, int transformationId, IConfigHolder entryPointDelegate)
        {
            return _acceptAndIdentifyTransaction(matchPointPayLoad, transformationId, entryPointDelegate, true);
        }

        public virtual bool acceptAndIdentifyTransaction(IMatchPointPayload matchPointPayLoad, int transformationId, IConfigHolder entryPointDelegate)
        {
            return _acceptAndIdentifyTransaction(matchPointPayLoad, transformationId, entryPointDelegate, false);
        }

        /// <summary>
        /// Returns true only when a transaction is continued from upstream or identified and made
        /// current. Order: continuation or disabled check, early exclusion, custom resolution,
        /// matched names or discovery, then registration of the first identified transaction, which
        /// requires downstream detection to be on and the agent to be registered and enabled.
        /// </summary>
        private bool _acceptAndIdentifyTransaction(IMatchPointPayload matchPointPayLoad, int transformationId, IConfigHolder entryPointDelegate, bool isPendingBT)
        {
            logger.Debug($"Looking for transaction [{getTransactionEntryPointType()}] in {matchPointPayLoad}");
            //need to have the available data to accept and identify a transaction
            if (matchPointPayLoad == null)
            {
                return false;
            }

            // Tri-state result: true means a continuing transaction was set up, false means
            // identification is disabled for the request, and null means neither applies and
            // normal identification goes on.
            bool? isCheckForContinuingTransactionOrIsDisabled = isContinuingTransactionOrIsDisabled(matchPointPayLoad);
            if (isCheckForContinuingTransactionOrIsDisabled.HasValue)
            {
                return isCheckForContinuingTransactionOrIsDisabled.Value;
            }

            if (TransactionMonitoringService.checkBTexcludeRulesEarly() && isExcludedFromDiscovery(matchPointPayLoad, entryPointDelegate.getTransactionConfig()))
            {
                return false;
            }

            // Custom resolution always runs first, because a null matching-custom-rules set is
            // what tells getMatchedNamesOrDiscoverTransaction to fall back to discovery.
            ResolvedTransaction resolvedTransaction = identifyCustomBusinessTransaction(matchPointPayLoad, transformationId, transactionMonitor,
                entryPointDelegate);
            // A null or empty list means nothing is monitored; the method returns false without
            // disabling downstream detection.
            IList<AgentBusinessTransaction> abtxns = getMatchedNamesOrDiscoverTransaction(resolvedTransaction, matchPointPayLoad, entryPointDelegate, isPendingBT);
            if (abtxns == null || abtxns.Count == 0)
            {

                return false;
            }
            else if (logger.IsDebugEnabled)
            {
                logger.Debug($"Identified Transaction/s [{CollectionHelper.collectionToString(abtxns)}]");
            }

            // When downstream detection is off or the agent is not registered and enabled,
            // detection is switched off for downstream calls and false is returned, even though a
            // name was identified.
            if (isAgentRegisteredAndEnabledWhileDownstreamEnabled())
            {
                //to support for backend determination we need to have this nonetheless
                transactionMonitor.addTransactionToMonitor(abtxns[0]);
                // Only the first identified transaction is added to the monitor; a null current
                // context afterwards means the monitor did not take it.
                ICurrentTransactionContext currentTransactionContext = transactionMonitor.getCurrentTransaction();
                if (currentTransactionContext == null)
                {
                    return false;
                }
                // These three steps need the context just created by addTransactionToMonitor. The
                // background check looks at every identified transaction, not only the one that
                // was added.
                stashRequestUri(matchPointPayLoad, currentTransactionContext);
                setCtcWithW3cTraceContext(currentTransactionContext);
                setCtcIfBackgroundTransaction(abtxns, currentTransactionContext);
                return true;
            }

            transactionMonitor.disableDownstreamTransactionDetection();

            return false;
        }

        /// <summary>
        /// Stores URL and URI only when the context is a LocalSegmentContext and the payload is a
        /// ServletRequest; any other combination is skipped without logging.
        /// </summary>
        private void stashRequestUri(IMatchPointPayload matchPointPayLoad, ICurrentTransactionContext ctc)
        {
            if (ctc is LocalSegmentContext && matchPointPayLoad is ServletRequest)
            {
                ServletRequest request = (ServletRequest)matchPointPayLoad;
                String url = request.getUrl();
                String uri = request.getUri();
                logger.Trace($"Stashing url={url} and uri={uri}");
                ((LocalSegmentContext)ctc).txn().storeRequestUri(url, uri);
            }
        }

        /// <summary>
        /// Evaluated fresh on each call; used as the gate before a newly identified transaction is
        /// registered.
        /// </summary>
        private bool isAgentRegisteredAndEnabledWhileDownstreamEnabled()
        {
            return ((!transactionMonitor.isDownstreamTransactionDetectionDisabled())
                && (transactionMonitor.getConfigChannel().isRegisteredAndAgentEnabled()));
        }

        /// <summary>
        /// Sets the background flag as soon as any identified transaction is background by id or
        /// marked background by rule; it never clears a flag that is already set.
        /// </summary>
        private void setCtcIfBackgroundTransaction(IList<AgentBusinessTransaction> identifiedTransactions, ICurrentTransactionContext ctc)
        {
            foreach (AgentBusinessTransaction transaction in identifiedTransactions)
            {
                if (transactionMonitor.isBackgroundTransaction(transaction.getId()) || AgentBusinessTransactionUtil.isMarkedBackgroundByRule(transaction))
                {
                    ctc.setBackgroundTask(true);
                }
            }
        }

        /// <summary>
        /// Copies the trace context from the BT context onto the new transaction context; a null BT
        /// context or trace context leaves the transaction context as it is.
        /// </summary>
        private void setCtcWithW3cTraceContext(ICurrentTransactionContext ctc)
        {
            IBTContext btContext = transactionMonitor.getBTContext();
            if (btContext != null)
            {
                TraceContext traceContext = btContext.getTraceContext();
                if (traceContext != null)
                {
                    ctc.setTraceContext(traceContext);
                }
            }
        }

        /// <summary>
        /// Nothing here runs unless transaction correlation is enabled on the monitor; with it off
        /// the result is always null and identification goes on as for a new transaction.
        /// </summary>
        private bool? isContinuingTransactionOrIsDisabled(IMatchPointPayload matchPointPayLoad)
        {
            // Wire up a continuing transaction if enabled and found
            // if transaction not found check to see if transaction identification is locked down
            if (transactionMonitor.isTransactionCorrelationEnabled())
            {
                if (checkForContinuingTransactionInternal(matchPointPayLoad))
                {
                    logger.Debug($"Found a continuing transaction [{getTransactionEntryPointType()}]");
                    return true;
                }

                // Checked only after no continuation was found, so a continuation takes precedence
                // over request-level disabling.
                ICurrentRequestContext requestContext = transactionMonitor.getCurrentRequestContext();
                if (requestContext != null && requestContext.isTransactionIdentificationDisabled())
                {
                    logger.Debug("In acceptAndIdentifyTransaction: transaction detection disabled, returning false");
                    return false;
                }
            }
            return null;
        }

        /// <summary>
        /// Custom resolution with the option of running global excludes first; a match on any
        /// exclude rule yields null instead of a resolved transaction.
        /// </summary>
        protected internal virtual ResolvedTransaction resolveTransactionFromCustomMatch(IMatchPointPayload matchPointPayLoad, int transformationId,
            ITransactionMonitor transactionMonitor, IConfigHolder entryPointDelegate, bool earlyExcludeFromCustom)
        {
            if (earlyExcludeFromCustom && isExcludedFromDiscovery(matchPointPayLoad, entryPointDelegate.getTransactionConfig()))
            {
                return null;
            }
            return identifyCustomBusinessTransaction(matchPointPayLoad, transformationId, transactionMonitor, entryPointDelegate);
        }

        /// <summary>
        /// Precedence: a correlation header wins, then in-process continuation info from the BT
        /// context, then the subclass hook checkForContinuingTransaction. The header branch returns
        /// its own result, so a rejected header does not fall through to the in-process info.
        /// </summary>
        private bool checkForContinuingTransactionInternal(IMatchPointPayload payload)
        {
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"checking for continuing transaction: {EnumHelper.getName((int)getBusinessTransactionType().Value, getBusinessTransactionType())}");
            }
            IBTContext btContext = transactionMonitor.getBTContext();
            CorrelationHeaders correlationHeaders = btContext.getCorrelationHeaders();
            TraceContext traceContext = btContext.getTraceContext();
            if (correlationHeaders.getRalbevelHeader() != null)
            {
                return processContinuingTransaction(correlationHeaders, traceContext);
            }
            ITransactionContinuationInfo ci = btContext.getInProcessCorrelationInfo();
            if (ci != null)
            {
                return processContinuingTransaction(ci);
            }
            return checkForContinuingTransaction(payload, btContext);
        }

        /// <summary>
        /// False when the injector supplied no OpenTelemetry configuration.
        /// </summary>
        public virtual bool isOpentelemetryTracingEnabled()
        {
            return otelConfiguration != null && otelConfiguration.isTracingEnabled();
        }

        /// <summary>
        /// Hook for entry points that carry continuation data in the payload itself; the base
        /// version never continues.
        /// </summary>
        protected internal virtual bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            return false;
        }

        /// <summary>
        /// Returns true on the first global exclude rule whose match point rule the entry point
        /// matcher accepts. A missing discovery config or a null exclude list means nothing is
        /// excluded.
        /// </summary>
        protected internal virtual bool isExcludedFromDiscovery(IMatchPointPayload matchPointPayload, TransactionMatchPointConfig matchPointConfig)
        {
            MatchPointDiscoveryConfig discoveryConfig = matchPointConfig.getDiscoveryConfig();
            if (discoveryConfig == null)
            {
                return false;
            }

            //NOTE: We still need to check discoveryConfig null to ensure we do not break dotnet backwards compat

            if (discoveryConfig.getExcludes() != null)
            {
                foreach (ExcludeRule excludeRule in discoveryConfig.getExcludes())
                {
                    if (TransactionMatchTypeHelper.matchRule(getEntryPointRuleMatcher().matchPayLoad(matchPointPayload, excludeRule.getMatchPointRule(),
                        excludeRule.getName(), true)))
                    {
                        logger.Debug($"Matched Global Exclude: {excludeRule.getName()}");
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same resolver call as identifyTransientBusinessTransaction except for the sixth
        /// argument, which is false here and true there; both pass the transaction config's enabled
        /// flag last.
        /// </summary>
        protected internal virtual ResolvedTransaction identifyCustomBusinessTransaction(IMatchPointPayload matchPointPayload, int transformationId,
            ITransactionMonitor transactionMonitor, IConfigHolder entryPointDelegate)
        {
            return TransactionResolver.resolveCustomTransaction(
                entryPointDelegate.getTransactionConfig().getCustomMatchPointDefinitionsAsArrayList(),
                matchPointPayload, getEntryPointRuleMatcher(), transformationId, transactionMonitor, false, false, entryPointDelegate.getTransactionConfig().isEnabled());
        }

        protected internal virtual ResolvedTransaction identifyTransientBusinessTransaction(IMatchPointPayload matchPointPayload, int transformationId,
            ITransactionMonitor transactionMonitor, IConfigHolder entryPointDelegate)
        {
            return TransactionResolver.resolveCustomTransaction(
                entryPointDelegate.getTransactionConfig().getCustomMatchPointDefinitionsAsArrayList(),
                matchPointPayload, getEntryPointRuleMatcher(), transformationId, transactionMonitor, true, false, entryPointDelegate.getTransactionConfig().isEnabled());
        }

        /// <summary>
        /// A null matching-custom-rules set means nothing resolved, so discovery may apply; an
        /// empty set means resolution ran and only plain matching names can supply the result. With
        /// several matches only the first element is used, and a custom name is dropped when the
        /// monitor excludes it for the rule's entry point type.
        /// </summary>
        private String getMatchedTransientTransactionName(ResolvedTransaction resolvedTransaction,
            IMatchPointPayload matchPointPayload, IConfigHolder configHolder, bool isLiveMode, IBTContext btContext)
        {
            //No transaction Identified
            ADHashSet<CustomMatchPointDefinition> customRulesSet = resolvedTransaction.getMatchingCustomRules();
            if (customRulesSet == null)
            {
                // Since the BT is not identified, we need to make sure that we check if we need to do a discovery and
                // discover the BT
                if (!(isLiveMode ? btContext.isSetupForLiveModeBTIdentification() : btContext.isSetupForTransientBTIdentification()))
                {
                    // Discovery is attempted only when the BT context is not already set up for
                    // the kind of identification requested; isLiveMode decides whether the
                    // live-mode or the transient setup flag is checked.
                    if (isDiscoveryEnabled(configHolder))
                    {
                        return discoverTransactionName(matchPointPayload, configHolder, TransactionMonitoringService.checkBTexcludeRulesEarly());
                    }
                }

                return null;
            }

            CustomMatchPointDefinition match;
            string name;

            // If there are no custom rules that have matched, just return null
            if (customRulesSet.isEmpty())
            {
                // We still may have 1 name that is set if java.
                ADHashSet<string> matchingNames = resolvedTransaction.getMatchingNames();
                    
                // Example: an empty custom rule set with matching names {"orders"} returns
                // "orders"; with no names it returns null.
                if (matchingNames != null && matchingNames.Count != 0)
                {
                    return matchingNames.getFirstElement();
                }

                return null;
            }

            // Get the matching custom rule
            match = customRulesSet.getFirstElement();
            name = match.getBusinessTransactionName();

            // excludeBT is checked against the matched rule's own entry point type string, not
            // this acceptor's type.
            return transactionMonitor.excludeBT(name, match.getEntryPointTypeString()) ? null : name;

        }

        /// <summary>
        /// Builds the list of transactions to monitor. Null custom rules lead to discovery, unless
        /// the request is already set up for identification or discovery is off. Otherwise each
        /// matching custom rule and each matching name goes through getOrCreateTransaction, which
        /// may drop some. When nothing was created the result is null, not an empty list.
        /// </summary>
        private IList<AgentBusinessTransaction> getMatchedNamesOrDiscoverTransaction(ResolvedTransaction resolvedTransaction,
            IMatchPointPayload matchPointPayload, IConfigHolder entryPointDelegate, bool isPendingBT)
        {
            IList<AgentBusinessTransaction> abtxns = null;
            //No transaction Identified
            if (resolvedTransaction.getMatchingCustomRules() == null)
            {
                // If any of the Naming schemes Normal, we do not need setup for bt identification
                // as we are going to roll back BT to just ------ after detection delay Period
                ICurrentRequestContext requestContext = transactionMonitor.getCurrentRequestContext();
                // A request context already set up for identification suppresses discovery, so the
                // result stays null.
                if (requestContext == null || !requestContext.isSetupForIdentification())
                {
                    if (!isDiscoveryEnabled(entryPointDelegate))
                    {
                        logger.Trace($"{getTransactionEntryPointType()}: Only Custom Transactions are being monitored");
                        return abtxns;
                    }
                    logger.Trace("No Custom Transaction resolved, Getting name from enabled Global Naming Scheme");
                    AgentBusinessTransaction abTxn = discoverTransaction(matchPointPayload, entryPointDelegate, isPendingBT);
                    if (abTxn != null)
                    {
                        if (abtxns == null)
                        {
                            abtxns = new List<AgentBusinessTransaction>();
                        }

                        abtxns.Add(abTxn);
                    }
                }

            }
            else
            {
                foreach (CustomMatchPointDefinition match in resolvedTransaction.getMatchingCustomRules())
                {
                    logger.Debug($" Matched Custom Transaction Name [{match.getBusinessTransactionName()}]");
                    // The lockdown override belongs to the resolved transaction as a whole and is
                    // applied to every name it produced.
                    bool isOverridingBtLockdown = resolvedTransaction.isBtLockdownOverriden();
                    AgentBusinessTransaction abCustomTxn = getOrCreateTransaction(match.getBusinessTransactionName(), null, isPendingBT
                        , isOverridingBtLockdown);
                    if (abCustomTxn != null)
                    {
                        if (abtxns == null)
                        {
                            abtxns = new List<AgentBusinessTransaction>();
                        }

                        abtxns.Add(abCustomTxn);
                    }
                }

                // it is possible to have multiple matching names in the case of rest services
                if (resolvedTransaction.getMatchingNames() != null)
                {
                    // Example: one custom rule named "Checkout" plus matching names {"GET /a",
                    // "GET /b"} can yield three transactions, rules first and then names, less any
                    // that were excluded or dropped.
                    foreach (string btName in resolvedTransaction.getMatchingNames())
                    {
                        logger.Debug($" Matched Custom Transaction Name [{btName}]");
                        bool isOverridingBtLockdown = resolvedTransaction.isBtLockdownOverriden();
                        AgentBusinessTransaction abCustomTxn = getOrCreateTransaction(btName, null, isPendingBT
                            , isOverridingBtLockdown);
                        if (abCustomTxn != null)
                        {
                            if (abtxns == null)
                            {
                                abtxns = new List<AgentBusinessTransaction>();
                            }

                            abtxns.Add(abCustomTxn);
                        }
                    }
                }
            }

            // Transactions without a custom rule take the resolver's matched definition. If that
            // definition is local to the agent, the match rule in their match criteria is cleared;
            // otherwise the definition itself is attached. Transactions that already carry a rule
            // are left unchanged.
            if (abtxns != null)
            {
                foreach (AgentBusinessTransaction abtxn in abtxns) {
                    if (abtxn.getCustomMatchPointRule() == null && resolvedTransaction.getMatchedCustomMatchPointDefinition() != null) {
                        CustomMatchPointDefinition definition =resolvedTransaction.getMatchedCustomMatchPointDefinition();
                        if (definition.isLocalToAgent())
                        {
                            abtxn.getMatchCriteria().setMatchRule(null);
                            logger.Debug($"Setting match point rule null for transaction {abtxn}");
                        }
                        else {
                        // The business transaction did not contain the CustomMatchPointDefinition object - remedy that
                            abtxn.setCustomMatchPointRule(definition);
                        if (logger.IsDebugEnabled)
                        {
                            IMatchPointRule matchRule = definition.getMatchPointRule();
                            String ruleId = matchRule == null ? null : matchRule.getRuleId();
                            if (ruleId != null)
                            {
                                logger.Debug($"Setting rule id {ruleId} for Transaction {abtxn}");
                            }
                        }}
                    }
                }
            }

            return abtxns;
        }


        /// <summary>
        /// Reads the enabled flag of the transaction config's discovery config; callers rely on
        /// that config being present.
        /// </summary>
        protected internal virtual bool isDiscoveryEnabled(IConfigHolder configHolder)
        {
            return configHolder.getTransactionConfig().getDiscoveryConfig().isEnabled();
        }

        public virtual ITransactionMonitor getTransactionMonitor()
        {
            return transactionMonitor;
        }

        /// <summary>
        /// Discovered names are registered with the discovery naming config, which
        /// getOrCreateTransaction treats as the mark of a non-custom transaction.
        /// </summary>
        protected internal virtual AgentBusinessTransaction discoverTransaction(IMatchPointPayload matchPointPayload, IConfigHolder entryPointDelegate, bool isPendingBT)
        {
            // The early-exclude setting is forwarded so discoverTransactionName does not repeat an
            // exclusion check the caller already made.
            bool btExcludeEarly = TransactionMonitoringService.checkBTexcludeRulesEarly();
            String name = discoverTransactionName(matchPointPayload, entryPointDelegate, btExcludeEarly);

            DiscoveryNamingConfig discoveredConfig = entryPointDelegate.getTransactionConfig().getDiscoveryConfig().getNamingConfig();
            AgentBusinessTransaction abNamedTxn = null;
            // A null name (excluded, discovery off, or no name from the naming scheme) produces no
            // transaction.
            if (name != null)
            {
                abNamedTxn = getOrCreateTransaction(name, discoveredConfig, isPendingBT);
            }
            return abNamedTxn;
        }

        /// <summary>
        /// earlyExcludeFromCustom set to true means the caller already checked exclusion, so it is
        /// skipped here. The generated name is trimmed by BTNameUtils before it is returned.
        /// </summary>
        protected internal virtual String discoverTransactionName(IMatchPointPayload matchPointPayload, IConfigHolder configHolder, bool earlyExcludeFromCustom)
        {
            if (!(earlyExcludeFromCustom) && isExcludedFromDiscovery(matchPointPayload, configHolder.getTransactionConfig()))
            {
                return null;
            }

            if (isDiscoveryEnabled(configHolder))
            {
                String resultName = getNameFromConfiguredNamingScheme(matchPointPayload, configHolder);
                return BTNameUtils.trimBusinessTransactionName(resultName);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Uses the naming scheme object and properties already held by the discovery config;
        /// returns null when no scheme is configured.
        /// </summary>
        protected internal virtual String getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, IConfigHolder configHolder)
        {
            MatchPointDiscoveryConfig matchPointDiscoveryConfig = configHolder.getTransactionConfig().getDiscoveryConfig();
            // Get Naming Scheme to Generate Name
            INamingScheme namingScheme = (INamingScheme)matchPointDiscoveryConfig.getNamingScheme();
            if (namingScheme != null)
            {
                return namingScheme.getName(matchPointPayload, matchPointDiscoveryConfig.getNamingSchemeProperties());
            }
            return null;
        }

        /// <summary>
        /// Unlike the protected overload, this one parses the scheme type through the entry point
        /// delegate's parser and converts the config's name/value properties into a map. The scheme
        /// always receives a map, which is empty when the config has no properties.
        /// </summary>
        public virtual String getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload, DiscoveryNamingConfig discoveryConfig, IEntryPointDelegate entryPointDelegate, bool btExcludeEarly)
        {
            INamingScheme namingScheme = entryPointDelegate.getNamingSchemeParser().parseNamingScheme(discoveryConfig.getNamingSchemeType());
            ADMap<string, string> namingProperties = null;
            if (namingScheme != null)
            {
                if (discoveryConfig.getProperties() != null)
                {
                    namingProperties = NameValuePair.convertNameValuePairsToMap(discoveryConfig.getProperties());
                }

                if (namingProperties == null)
                {
                    namingProperties = new ADHashMap<string, string>();
                }

                return namingScheme.getName(matchPointPayload, namingProperties);
            }
            return null;
        }

        /// <summary>
        /// A null naming config marks the transaction as custom; this overload never overrides
        /// lockdown.
        /// </summary>
        public virtual AgentBusinessTransaction getOrCreateTransaction(String name, DiscoveryNamingConfig namingConfig, bool isPendingBT)
        {
            return getOrCreateTransaction(name, namingConfig, isPendingBT, false);
        }

        /// <summary>
        /// Looks up the trimmed name under this acceptor's entry point type first, and returns an
        /// already registered transaction even when lockdown is on or the limit is reached. Only
        /// new names go through exclusion, the limit and lockdown checks, and one registry report
        /// call, each report followed by an identified-BT log entry.
        /// </summary>
        public virtual AgentBusinessTransaction getOrCreateTransaction(String name, DiscoveryNamingConfig namingConfig, bool isPendingBT, bool isOverridingBtLockdown)
        {
            String trimmedName = BTNameUtils.trimBusinessTransactionName(name);
            string method = getTransactionEntryPointType();
            IBusinessTransactionRegistry btRegistry = transactionMonitor.getTransactionRegistry();
            AgentBusinessTransaction abtxn = btRegistry.getRegisteredTransaction(trimmedName, method, namingConfig);
            if (abtxn != null)
            {
                return abtxn;
            }

            //filter out excluded transactions
            if (transactionMonitor.excludeBT(trimmedName, method))
            {
                logger.Debug($"excluding business transaction [{trimmedName}] for type[{method}]");
                return null;
            }

            // Create a pending or discovered transaction
            bool isCustomBT = namingConfig == null;
            // Branch trace: limit reached sends every kind to the overflow path, as does lockdown
            // without an override. Lockdown with an override registers a custom transaction as
            // custom, but a discovered name then reaches the later lockdown branch and overflows,
            // so the override only lets custom transactions through.
            bool isLimitReached = btRegistry.isTransactionLimitReached();
            IBTLogger btLogger = transactionMonitor.getBtLogger();
            // handle limit reach or lockdown
            if (isLimitReached || (transactionMonitor.isBTLockdownInEffect() && !isOverridingBtLockdown))
            {

                abtxn = caseForLimitReachOrLockdownInEffect(isPendingBT,
                    trimmedName, isLimitReached, btRegistry, btLogger, method, isCustomBT);
                return abtxn;
            }
            // create a new bt
            else if (isCustomBT)
            {
                abtxn = btRegistry.reportCustomTransaction(trimmedName, method, getBusinessTransactionType()
                    , TransactionMonitoringService.getComponentID());
                btLogger.logBtIdentified(trimmedName, method, isCustomBT);
                return abtxn;
            }
            else if (transactionMonitor.isBTLockdownInEffect())
            {
                abtxn = caseForLimitReachOrLockdownInEffect(isPendingBT,
                    trimmedName, isLimitReached, btRegistry, btLogger, method, isCustomBT);
                return abtxn;
            }
            else if (isPendingBT)
            {
                abtxn = btRegistry.reportPendingDiscoveredTransaction(trimmedName, namingConfig, method, getBusinessTransactionType()
                    , TransactionMonitoringService.getComponentID());
                btLogger.logBtIdentified(trimmedName, method, isCustomBT);
                return abtxn;
            }
            else
            {
                abtxn = btRegistry.reportDiscoveredTransaction(trimmedName, namingConfig, method, getBusinessTransactionType()
                    , TransactionMonitoringService.getComponentID());
                btLogger.logBtIdentified(trimmedName, method, isCustomBT);
                return abtxn;
            }
        }

        /// <summary>
        /// Logs and records the dropped name, then asks the registry for an overflow transaction.
        /// When the registry returns none, downstream detection is disabled so nothing further is
        /// identified on this request.
        /// </summary>
        private AgentBusinessTransaction caseForLimitReachOrLockdownInEffect(bool isPendingBT, string btname, bool limitReached,
            IBusinessTransactionRegistry btRegistry, IBTLogger btLogger, string transactionType, bool isCustomBT)
        {
            logLimitReachOrLockdownInEffect(btname, limitReached, btRegistry);
            btLogger.logDroppedBT(btname, transactionType, isCustomBT, limitReached);
            AgentBusinessTransaction abtxn = btRegistry.reportOverflowBT(btname, isPendingBT, getBusinessTransactionType());
            if (abtxn == null)
            {
                transactionMonitor.disableDownstreamTransactionDetection();
            }
            return abtxn;
        }

        private static void logLimitReachOrLockdownInEffect(string btname, bool limitReached, IBusinessTransactionRegistry btRegistry)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Dropping Transaction [{btname}]");
                if (limitReached)
                {
                    logger.Debug($"Maximum Transaction limit of [{btRegistry.getTransactionLimit()}] reached,  no more transactions will be identified.");
                }
                else
                {
                    logger.Debug("BT Lockdown is in effect no more transactions will be identified.");
                }
            }
        }

        /// <summary>
        /// Continues a transaction from in-process continuation info. It rejects, in order: null
        /// info, identification disabled in the request context, downstream detection disabled by
        /// the originator, a caller chain that is too long, and local downstream detection off or
        /// agent not registered and enabled. On success the new context is filled from the info and
        /// added to in-flight transactions.
        /// </summary>
        public virtual bool processContinuingTransaction(ITransactionContinuationInfo correlationInfo)
        {
            if (correlationInfo == null)
            {
                return false;
            }

            logger.Debug($"Correlation header info read guid [{correlationInfo.getRequestGuid()}] correlationInfo [{correlationInfo}]");

            // Continuing transaction is disabled from the parent in correlation header
            // do not identify this transaction as a continuing transaction
            if (transactionCorrelationIsDisabledInCRC())
            {
                return false;
            }
            if (downstreamTxDetectionIsDisabled(correlationInfo))
            {
                return false;
            }


            //Set up args and call TM
            List<String> riList = new List<String>(1);
            // The single upstream BT id is passed as its string form; for example, id 17 becomes
            // the list ["17"].
            riList.Add(Convert.ToString(correlationInfo.getBtID()));
            IList<ComponentLink> cRefIds = correlationInfo.getCallerChain();

            if (isCallerChainTooLong(cRefIds))
            {
                logger.Debug("Stopping correlation here. Component chaining exceeds metric length limit " +
                    $"{CollectionHelper.collectionToString<ComponentLink>(correlationInfo.getCallerChain())}");
                return false;
            }

            // Declining here also switches off downstream detection, so later entry points on the
            // same request are not identified either.
            if (transactionMonitor.isDownstreamTransactionDetectionDisabled() || !transactionMonitor.getConfigChannel().isRegisteredAndAgentEnabled())
            {
                transactionMonitor.disableDownstreamTransactionDetection();
                return false;
            }

            bool snapshotEnabled = correlationInfo.isSnapshotEnabled();
            // the relevance of TransactionContinuation intention is higher than the value for snapshot in correlation info
            ICurrentTransactionContext ctxt;
            // An async identification context becomes a child segment of its original transaction.
            // Any other continuation info is added as a continuing transaction carrying only the
            // BT id and the caller chain, with all name, type, component and custom-match lists
            // empty.
            if (correlationInfo is TransactionIdentificationContext)
            {
                TransactionIdentificationContext continueAsyncContext = (TransactionIdentificationContext)correlationInfo;
                ctxt = transactionMonitor.addChildSegmentToMonitor(continueAsyncContext);
                if (ctxt == null)
                {
                    return false;
                }
                ctxt.setTransactionIdentificationContext(continueAsyncContext);

            }
            else
            {
                ctxt = transactionMonitor.addContinuingTransactionToMonitor(AgentCollectionHelper.emptyList<string>(), AgentCollectionHelper.emptyList<string>(), AgentCollectionHelper.emptyList<string>(),
                        AgentCollectionHelper.emptyList<string>(), AgentCollectionHelper.emptyList<string>(), riList, getBusinessTransactionType(), cRefIds);
                if (ctxt == null)
                {
                    return false;
                }
            }
            ctxt.setRequestGUID(correlationInfo.getRequestGuid());

            // When the original info is an identification context, its async and end-to-end
            // latency timestamps are copied onto the identification context the new context now
            // holds; a null timestamp leaves the existing value.
            var requestId = correlationInfo as TransactionIdentificationContext;
            TransactionIdentificationContext transactionIdentificationContext = ctxt.getTransactionIdentificationContext();
            if (transactionIdentificationContext != null && requestId != null)
            {
                //originTimestamp and etelatencycalculation timestamp is needed to adjust clocks
                AsyncTimestamp asyncTimestamp = requestId.getAsyncTimestamp();
                if (asyncTimestamp != null)
                {
                    transactionIdentificationContext.setAsyncTimestamp(asyncTimestamp); 
                }

                ETELatencyTimestamp eTELatencyTimestamp = requestId.getETELatencyTimestamp();
                if (eTELatencyTimestamp != null)
                {
                    transactionIdentificationContext.setETELatencyTimestamp(eTELatencyTimestamp);
                }
            }
            // These setters run for both branches and write the snapshot and dev mode flags
            // unconditionally, whereas the header path only raises them when they are true.
            ctxt.setCorrelatedSequenceString(correlationInfo.generateChildSegmentSnapshotSequenceString());
            ctxt.setSkewAdjustedBeginTimestamp(correlationInfo.getSkewAdjustedOriginTimeStamp());
            ctxt.setSnapshotEnabled(correlationInfo.isSnapshotEnabled());
            ctxt.setDevModeEnabled(correlationInfo.isDevModeEnabled());
            //Bad but otherwise there is a cyclic dependence of artifacts and these classes
            ctxt.setInProcessSegmentsCounter(correlationInfo.getAsyncSegmentCounter());
            ctxt.setTraceContext(correlationInfo.getTraceContext());

           
            // The context is registered as in flight only after all of its fields are set.
            transactionMonitor.addToInflightTransactions(ctxt);

            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Continuing transaction Caller Chain read -{ComponentLinkHelper.convertToString(correlationInfo.getCallerChain())}");
                logger.Debug($"Request GUID read [{correlationInfo.getRequestGuid()}]");
                logger.Debug($"Snapshot enabled for continuing transaction [{snapshotEnabled}]");
            }
            return true;

        }

        /// <summary>
        /// An originator-side flag disables identification for the whole current request, not only
        /// correlation.
        /// </summary>
        private bool downstreamTxDetectionIsDisabled(ITransactionContinuationInfo continueAsyncContext)
        {
            if (continueAsyncContext.isDisableDownStreamTxDetection())
            {
                logger.Debug("Not correlating transaction, disabled from the originating tier, setting request context");
                transactionMonitor.disableTransactionDetectionForCurrentRequest(getTransactionEntryPointType(), getBusinessTransactionType());
                return true;
            }
            return false;
        }

        //reference of MiscUtils.safeParseBoolean, however we have to handle different logging case here.
        private static bool safeParseBooleanHeader(String headerName, String str, bool defaultBool, AlviRel.Log.ILogger logger)
        {
            // Empty or missing values return the default without logging; only unparsable text is
            // logged. Convert.ToBoolean accepts "true" or "false" in any letter case, so "1" or
            // "yes" logs a warning and returns the default.
            if (StringOperations.isEmpty(str))
            {
                return defaultBool;
            }

            try
            {
                return Convert.ToBoolean(str);
            }
            catch(Exception)
            {
                logger.Warn($"Bad non-boolean value for {headerName} header = {str}");
                return defaultBool;
            }
        }

        /// <summary>
        /// Continues a transaction from the correlation header. The header is parsed once into a
        /// CorrelationHeader and a caller chain, then screened for disabling, cross-account and
        /// cross-app origin, malformed chains, self-reassignment, forced backend re-resolution and
        /// chain length. Only then is the continuing transaction created, filled from header fields
        /// and added to in-flight transactions; any failed screen returns false.
        /// </summary>
        public virtual bool processContinuingTransaction(CorrelationHeaders correlationHeaders, TraceContext traceContext)
        {
            String correlationHeader = correlationHeaders.getRalbevelHeader();
            logger.Debug($"Processing continuing header read [{correlationHeader}] for Acceptor: {EnumHelper.getName((int)getBusinessTransactionType().Value, getBusinessTransactionType())}");

            // An empty header cannot be continued and leaves detection as it is.
            if (StringOperations.isEmpty(correlationHeader))
            {
                return false;
            }

            // Continuing transaction is disabled from the parent in correlation header
            // do not identify this transaction as a continuing transaction
            IConfigurationChannel configChannel = transactionMonitor.getConfigChannel();
            if (transactionCorrelationIsDisabledInCRC())
            {
                return false;
            }

            CorrelationHeader corHeader = new CorrelationHeader(correlationHeader);
            // The disabling-header reader decides from the parsed header; a positive answer
            // disables identification for the current request.
            if (correlationShouldBeDisabled(corHeader))
            {
                return false;
            }

            String upstreamAcctGuid = corHeader.getHeader("acctguid");
            String upstreamAppId = corHeader.getHeader("appId");
            // get localAppId from IConfigurationChannel instead of transaction monitor
            // do not want to depend on if UEM is initialized
            // for contary to other data like transaction name, backend name monitoring data
            // UEM cannot get app level correlation header
            String localAppId = transactionMonitor.getConfigChannel().getApplicationID();
            // btid may hold several comma-separated ids; parseHeader splits them into a list.
            String btid = corHeader.getHeader("btid");
            IList<String> btIds = parseHeader(btid);

            // readCallerChain may append a trailing link for do-not-resolve or message-based hops,
            // and every later check works on that extended chain.
            IList<ComponentLink> componentLinks = readCallerChain(corHeader);
            bool isBackendIdReplaced = false;
            // With backend response decoration on, a last hop addressed to another component is
            // rewritten to this component, and the outcome is stored on the context as
            // component-id-corrected.
            if (transactionMonitor.isBackendResponseDecorationEnabled())
            {
                isBackendIdReplaced = replaceLastLoadBalancedLink(componentLinks);
            }

            bool doNotResolve = StringOperations.safeParseBoolean(corHeader.getHeader("donotresolve"), false);

            // If lhttp-32e0ef1659c6f50e-21555010[COMPAT=1]*843-17083244
            // will be treated as cross-account
            // and replaced with local account guid:component id
            // for the child transaction with BTid 843 as per the caller chain
            // Here 843-17083244 means 843 was generated in current app 17083244, and last hop of the caller chain;
            // while 32e0ef1659c6f50e-21555010 means the account GUID is 32e0ef1659c6f50e and the component
            // that resolved the backend was 21555010

            if (StringOperations.isNotEmpty(upstreamAcctGuid) && !StringOperations.eqOrNull(upstreamAcctGuid, configChannel.getAccountGUID()))
            {
                // A header from any other account ends correlation here. Federation handling may
                // record a breadcrumb or force backend resolution, but no continuing transaction
                // is created.
                handleFederationScenarios(corHeader, componentLinks, doNotResolve);
                return false;
            }

            // A missing app id is only logged; processing goes on and the cross-app checks below
            // compare against null.
            if (StringOperations.isEmpty(upstreamAppId))
            {
                logger.Error($"App Id in correlation header is not set, header '{correlationHeader}'");
            }

            // Same application, but the last hop is addressed to an application: the transaction
            // stops here, possibly after forcing backend resolution.
            if (isWrongCrossAppSent(componentLinks, corHeader, doNotResolve, localAppId, upstreamAppId))
            {
                return false;
            }

            //If lhttp-32e0ef1659c6f50e-21555010[COMPAT=1]*843-17083244 and our GUID is 32e0ef1659c6f50e
            //then
            //this is a cross app scenario
            //and replaced with new local app id: component id
            //for the child transaction with BTid 843 as per the caller chain
            //Here 843-17083244 means 843 was generated in current app 17083244, and last hop of the caller chain;

            if (handleCrossApp(configChannel, corHeader, upstreamAcctGuid, upstreamAppId, localAppId, componentLinks, doNotResolve))
            {
                // handleCrossApp returns true for any application mismatch, so a cross-app header
                // ends correlation here; the acceptor then goes on to normal identification unless
                // the request has been disabled.
                return false;
            }

            //Create ids to pass
            String btnames = corHeader.getHeader("btname");
            String bttypestrs = corHeader.getHeader("bttypestr");
            // bttypestr is preferred; the bttype field is used when bttypestr is empty.
            if (StringOperations.isEmpty(bttypestrs))
            {
                bttypestrs = corHeader.getHeader("bttype");
            }
            String btcomps = corHeader.getHeader("btcomp");

            String customMatchTypes = corHeader.getHeader("mctype");

            String customMatchValues = corHeader.getHeader("mcvalue");

            // get the upstream BT node id for looking up custom matching value and comparison(S=startswith E=Endswith
            // C=Contains or Presence of Header), depending on the custom matching BT type
            String nodeId = corHeader.getHeader("nodeid");

            //Convert correlation header fields to the Java objects required by TransactionResolver
            // We need to ignore any empty fields they are used if found but will be resolved on the backends 
            // and if we pass an empty field it will be used and the attempt to resolve the BT on the backend
            // can fail since the fields are critical to resolving the BT on the backend. 
            IList<String> btNames = parseHeader(btnames);
            // Each comma-separated field becomes a list that is passed unchanged to
            // addContinuingTransactionToMonitor.
            IList<String> bttypestrLs = parseHeader(bttypestrs);
            IList<String> btcompLs = parseHeader(btcomps);
            IList<String> customMatchTypeLs = parseHeader(customMatchTypes);
            IList<String> customMatchValueLs = parseHeader(customMatchValues);

            //check to see if we got a inprocess thread chain, we this is in the check since for JDK1.5 this will not be present
            bool isInProcess = !StringOperations.isEmpty(corHeader.getHeader("tcip"));

            // An empty caller chain is accepted only when the header has an in-process thread
            // chain; otherwise identification is disabled for the request.
            if (isCorrelationHeaderNotWellFormed(correlationHeader, componentLinks, isInProcess))
            {
                return false;
            }

            //self reassignment to old backend situation
            if (transactionMonitor.willReassignSelfServiceNodeToNewTier(componentLinks, nodeId))
            {
                // The monitor decides whether continuing would reassign this node to another tier;
                // if it would, the header is ignored.
                return false;
            }

            // If we didnt get the inprocess part of the correlation header, its time to backend resolve our backends using the headers we got.
            if (!doNotResolve && !isInProcess)
            {
                // Self-resolution runs only for cross-process hops that do not carry
                // do-not-resolve.
                transactionMonitor.handleBackendSelfResolution(componentLinks);
            }

            // Applies only when backend response decoration is off and the header's unresolved
            // exit id is one the monitor wants re-resolved; identification is then disabled for
            // the request.
            if (forcedBackednReResolution(corHeader, componentLinks))
            {
                return false;
            }

            //parent ref ids + local(source) ref id can go beyond maximum allowed but true call graph length of transaction should not exceed the 200 limit
            if (isCallerChainTooLong(componentLinks))
            {
                // Checked after self-resolution and any load-balanced link replacement, on the
                // chain as it will be stored.
                logger.Debug("Stopping correlation here. Component chaining exceeds metric length limit " +
                    $"{CollectionHelper.collectionToString<ComponentLink>(componentLinks)}");
                return false;
            }

            // if we are in the thread fork to async call-chain for cross thread propogation, we update
            // the thread ids to reflect that in the cross thread propogated call-chain bundle
            if (isInProcess)
            {
                // The in-process thread id extends or adds the last link before the chain is
                // handed to the monitor.
                updateCallerChainWithInProcessThreadChain(componentLinks, corHeader.getHeader("tcip"));
            }

            // Same final gate as the in-process overload: declining also turns off downstream
            // detection.
            if (transactionMonitor.isDownstreamTransactionDetectionDisabled() || !transactionMonitor.getConfigChannel().isRegisteredAndAgentEnabled())
            {
                transactionMonitor.disableDownstreamTransactionDetection();
                return false;
            }

            //Call transaction monitor
            ICurrentTransactionContext ctxt = transactionMonitor.addContinuingTransactionToMonitor(btNames, bttypestrLs, btcompLs,  
                customMatchTypeLs, customMatchValueLs, btIds, getBusinessTransactionType(), componentLinks);
            // A null context means the monitor declined the continuation.
            if (ctxt == null)
            {
                return false;
            }

            ctxt.setDoNotResolve(doNotResolve);
            ctxt.setComponentIdCorrected(isBackendIdReplaced);
            // Applied only when the async field is present; a malformed value becomes false.
            String isAsyncStr = corHeader.getHeader("async");
            if (isAsyncStr != null)
            {
                 ctxt.setIsAsync2ContinuingTransaction(StringOperations.safeParseBoolean(isAsyncStr, false));
            }

            String requestId = corHeader.getHeader("guid");
            String snapEnableStr = corHeader.getHeader("snapenable");
            // snapenable and devmodeenabled default to false, and unparsable text is logged as a
            // warning.
            bool snapshotEnabled = safeParseBooleanHeader("snapenable", snapEnableStr, false, logger);
            String devModeEnable = corHeader.getHeader("devmodeenabled");
            bool devModeEnabled = safeParseBooleanHeader("devmodeenabled", devModeEnable, false, logger);

            // The raw ts string is passed on as it is; when ts is missing,
            // setSkewAdjustedBeginTimestamp is not called.
            String timestamp = corHeader.getHeader("ts");
            if (timestamp != null)
            {
                ctxt.setSkewAdjustedBeginTimestamp(timestamp);
            }
            ctxt.setRequestGUID(requestId);
            String exitGuid = corHeader.getHeader("exitguid");
            // exitguid becomes the correlated sequence string, and the whole header string is also
            // kept on the context.
            ctxt.setCorrelatedSequenceString(exitGuid);
            ctxt.setCorrelationHeader(correlationHeader);
            ctxt.setTraceContext(traceContext);

            // The transaction is registered with the transaction id manager only under the older
            // async correlation scheme.
            if (!useNewAsyncCorrelation())
            {
                TransactionMonitoringService.getTransactionIdManager().registerTransaction(ctxt, requestId);
            }

            // the value present in the correlation header, snapenable is relevant only if it is marked as true
            logger.Debug($"Origin timestamp header {corHeader.getHeader("ts")}");
            // These flags are only raised here, never lowered.
            if (snapshotEnabled)
            {
                ctxt.setSnapshotEnabled(true);
            }
            if (devModeEnabled)
            {
                ctxt.setDevModeEnabled(true);
            }

            transactionMonitor.addToInflightTransactions(ctxt);

            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Found Continuing transaction [{btnames}-{btid}]");
                logger.Debug($"Continuing transaction Caller Chain read -{ComponentLinkHelper.convertToString(componentLinks)}");
                logger.Debug($"Request GUID read [{requestId}]");
                logger.Debug($"Snapshot enabled for continuing transaction [{snapshotEnabled}]");
            }
            return true;

        }

        /// <summary>
        /// Returns true for an empty chain without an in-process part, after disabling
        /// identification for the request.
        /// </summary>
        private bool isCorrelationHeaderNotWellFormed(string correlationHeader, IList<ComponentLink> componentLinks, bool inProcess)
        {
            if (CollectionHelper.isEmpty(componentLinks) && !inProcess)
            {
                logger.Info("\nCorrelation header not well formed, disabling transaction detection on current thread [" + correlationHeader + "]\n");
                transactionMonitor.disableTransactionDetectionForCurrentRequest(getTransactionEntryPointType(),
                        getBusinessTransactionType());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the local app id is known and the upstream app differs, whatever
        /// else happens, so the caller stops correlation. A breadcrumb and forced resolution happen
        /// only when the upstream account GUID is present and cross-app correlation is supported.
        /// </summary>
        private bool handleCrossApp(IConfigurationChannel configChannel, CorrelationHeader corHeader, string upstreamAcctGuid, string upstreamAppId, string localAppId, IList<ComponentLink> componentLinks, bool doNotResolve)
        {
            if (localAppId != null && !StringOperations.eqOrNull(upstreamAppId, localAppId))
            {
                logger.Debug($"Cross-App detected. Local App '{localAppId}', Remote App '{upstreamAppId}'");
                if (upstreamAcctGuid != null && TransactionMonitoringService.isSupportCrossAppCorrelation())
                {
                    if (componentLinks.Count != 0)
                    {
                        ComponentLink lastLink = componentLinks[componentLinks.Count - 1];
                        String toComponentId = lastLink.getToComponentID();
                        String localAppIdFromLink = null;
                        // A last to-id beginning with "A" names a target application: for example,
                        // "A42" gives application id "42" and a null component id for the forced
                        // resolution check.
                        String prefix = "A";
                        if (toComponentId.StartsWith(prefix))
                        {
                            localAppIdFromLink = toComponentId.Substring(prefix.Length);
                            toComponentId = null;
                        }
                        // Reported as INTER_ACCOUNT with no remote component id;
                        // reportDownstreamCACCall does nothing when the BT context already holds a
                        // breadcrumb.
                        reportDownstreamCACCall(CrossAppBreadCrumb.CrossAppCorrelationType.INTER_ACCOUNT, upstreamAcctGuid,
                            upstreamAppId, null, lastLink, corHeader, transactionMonitor, configChannel, doNotResolve);
                        forcedBackendReResolutionForApplicationIfNeeded(lastLink, corHeader, doNotResolve,
                             toComponentId, localAppIdFromLink, localAppId);
                    }
                    // Parent GUIDs and the snapshot flag are copied onto whatever breadcrumb
                    // exists, whether it was just created or was already there.
                    CrossAppBreadCrumb crumb = transactionMonitor.getBTContext().getCrossAppBreadCrumb();
                    if (crumb != null)
                    {
                        setCrossAppFlags(corHeader, upstreamAppId, crumb);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This node claims an unresolved exit as its backend only if all of these hold: the hop is
        /// neither message-based nor custom async, do-not-resolve is off, the header has an
        /// unresolved exit id, and the to-id is still unresolved or names another app. The exit
        /// call registry must also report the exit as not already pending and okay to resolve; the
        /// attempt is then marked.
        /// </summary>
        private void forcedBackendReResolutionForApplicationIfNeeded(ComponentLink lastLink, CorrelationHeader corHeader, bool doNotResolve,
            String cidTo, String applidTo, String localAppId)
        {
            bool isMsgBasedOrAsyncCustom = isMessageBased(lastLink.getExitPointType()) || AsyncMessagingType.
                        isCustomAsyncMessagingService(lastLink.getExitPointSubType());
            if (!doNotResolve && !isMsgBasedOrAsyncCustom)
            {

                String unResolvedExitId = corHeader.getHeader("unresolvedexitid");
                if (unResolvedExitId != null)
                {
                    // if the toId doesnt match us, then backend resolution is confirmed
                    if (StringOperations.safeContains(cidTo, "{[UNRESOLVED]["  ) || (!StringOperations.eqOrNull(applidTo, localAppId))) {

                        // The exit id must be numeric; Convert.ToInt64 throws FormatException
                        // otherwise, and nothing here catches it.
                        ADLong adUnResolvedExitId = new ADLong(Convert.ToInt64(unResolvedExitId));
                        if (!exitCallRegistry.isAlreadyPendingSelfBackendResolution(adUnResolvedExitId) && exitCallRegistry.isOkayToResolveBackend(adUnResolvedExitId))
                        {
                            logger.Info($"Resolving cross-app correlation header.  cidTo = {cidTo}.  applidTo = {applidTo}. localAppId = {localAppId}. unresolvedExitId = {adUnResolvedExitId}.");

                            exitCallRegistry.reportSelfAsBackendTargetForced(adUnResolvedExitId.get());
                            exitCallRegistry.markExitResolveAttempt(adUnResolvedExitId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and disables identification for the request when decoration is off and
        /// isUnResolvedExitId says the backend must be re-resolved.
        /// </summary>
        private bool forcedBackednReResolution(CorrelationHeader corHeader, IList<ComponentLink> componentLinks)
        {
            if (!transactionMonitor.isBackendResponseDecorationEnabled() && isUnResolvedExitId(corHeader))
            {
                logger.Debug($"Stopping correlation here. Exit id does not correspond to the correct component {CollectionHelper.collectionToString<ComponentLink>(componentLinks)}");
                transactionMonitor.disableTransactionDetectionForCurrentRequest(getTransactionEntryPointType(), getBusinessTransactionType());
                return true;
            }
            return false;
        }

        private bool correlationShouldBeDisabled(CorrelationHeader corHeader)
        {
            if (headerReader.shouldDisableCorrelation(corHeader))
            {
                logger.Debug("Not correlating transaction, disabled from the originating tier, setting request context");
                transactionMonitor.disableTransactionDetectionForCurrentRequest(getTransactionEntryPointType(),
                         getBusinessTransactionType());
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null request context counts as not disabled.
        /// </summary>
        private bool transactionCorrelationIsDisabledInCRC()
        {
            if (transactionMonitor.getCurrentRequestContext() != null && transactionMonitor.getCurrentRequestContext().isTransactionIdentificationDisabled())
            {
                logger.Debug("Transaction, disabled from the originating tier set in request context");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a header from another account. If that account is a federation friend and all
        /// three foreign metadata entries (component, application, account) are registered, it may
        /// force federated backend resolution or record a FEDERATED breadcrumb. Otherwise it sends
        /// a warning event once per foreign controller GUID and returns. Missing metadata is
        /// scheduled for registration, so later headers retry the lookup.
        /// </summary>
        private void handleFederationScenarios(CorrelationHeader corHeader, IList<ComponentLink> componentLinks, bool doNotResolve)
        {
            IConfigurationChannel configChannel = transactionMonitor.getConfigChannel();
            String upstreamAcctGuid = corHeader.getHeader("acctguid");
            String acctGUID = configChannel.getAccountGUID();
            String upstreamAppId = corHeader.getHeader("appId");

            String foreignControllerGUID = corHeader.getHeader("ctrlguid");
            bool correlationWithForeignAccountPossible = false;

            RegisteredMetadata fedCompMeta = null;
            RegisteredMetadata fedAppMeta = null;
            RegisteredMetadata fedAcctMeta = null;

            // If this account has already been federated and has been registered, then 
            // account, app and comp meta data for the remote account will already be cached
            if (transactionMonitor.isFederationFriend(upstreamAcctGuid))
            {
                FederationMetadataRegistry federationMetadataRegistry = metadataRegistrationDelegate.getMetadataRegistry();
                IList<String> upstreamCIDs = parseHeader(corHeader.getHeader("cidfrom"));
                // The upstream component is the last cidfrom entry; with no cidfrom entries,
                // component metadata stays null and correlation is not possible.
                String upstreamCompId = "";
                if (upstreamCIDs.Count != 0)
                {
                    upstreamCompId = upstreamCIDs[upstreamCIDs.Count - 1];
                    UnregisteredMetadataKey compKey = new UnregisteredMetadataKey(
                          upstreamAcctGuid, upstreamCompId, EntityType.FEDERATED_COMPONENT);
                    fedCompMeta = federationMetadataRegistry.
                            getRegisteredMetadataOrScheduleForRegistrationIfNotFound(compKey);
                }

                UnregisteredMetadataKey appKey = new UnregisteredMetadataKey(
                    upstreamAcctGuid, upstreamAppId, EntityType.FEDERATED_APPLICATION);

                UnregisteredMetadataKey acctKey = new UnregisteredMetadataKey(
                    upstreamAcctGuid, upstreamAcctGuid, EntityType.FEDERATED_ACCOUNT);

                fedAcctMeta = federationMetadataRegistry.
                    getRegisteredMetadataOrScheduleForRegistrationIfNotFound(acctKey);

                fedAppMeta = federationMetadataRegistry.
                                getRegisteredMetadataOrScheduleForRegistrationIfNotFound(appKey);
                // All three entries must be known; a single missing one means this header is
                // ignored.
                correlationWithForeignAccountPossible = fedCompMeta != null && fedAppMeta != null && fedAcctMeta != null;

                if (!correlationWithForeignAccountPossible && logger.IsDebugEnabled)
                {
                    logger.Debug($"Discovered federated upstream transaction - Ignoring it untill all external  entites are discovered" +
                        $" -  Federated Account Id: {upstreamAppId} Federated Application Id: {upstreamAppId} mapped Id: " +
                        $"{(fedAppMeta == null ? "NULL" : Convert.ToString(fedAppMeta.getRegisteredId()))} Federated Component Id: {upstreamCompId} mapped Id: {(fedCompMeta == null ? "NULL" : Convert.ToString(fedCompMeta.getRegisteredId()))}");
                }
            }

            if (!correlationWithForeignAccountPossible)
            {
                //Successful event only once per foreign controllerId
                if (!setOfForeignAcctGUIDs.contains(foreignControllerGUID))
                {
                    // The set keeps each GUID after its first event, so later mismatches from the
                    // same controller only log at trace level.
                    sendIncorrectAccountGUIDEvent(foreignControllerGUID, "Not correlating transaction, " +
                        "account ids do not match. Local account Id " + configChannel.getAccountGUID() +
                        "  Remote account Id " + upstreamAcctGuid);
                    logger.Debug($"Not correlating tx, controller ids mismatch. Local {configChannel.getControllerGUID()}  Remote {foreignControllerGUID}");
                }

                logger.Trace($"Not correlating tx, account ids mismatch. Local: {acctGUID}  Remote: {upstreamAcctGuid}");
                return;
            }

            String localAppId = transactionMonitor.getConfigChannel().getApplicationID();

            // For cross-app scenarios
            if (correlationWithForeignAccountPossible)
            {
                // In federated to-ids the local identity has the form account GUID, colon,
                // application id; for example "g1:7".
                String localAccountGuidWithAppId = acctGUID + ":" + localAppId;
                if (componentLinks.Count != 0)
                {
                    ComponentLink lastLink = componentLinks[componentLinks.Count - 1];
                    String toComponentId = lastLink.getToComponentID();
                    String foreignLocalAppIdFromLink = null;
                    // A to-id starting with "Ex" carries a foreign-local identity after the
                    // prefix; for example "Exg1:7" gives "g1:7" and a null component id.
                    String prefix = "Ex";
                    if (toComponentId.StartsWith(prefix))
                    {
                        foreignLocalAppIdFromLink = toComponentId.Substring(prefix.Length);
                        toComponentId = null;
                    }

                    bool isMsgBasedOrAsyncCustom = isMessageBased(lastLink.getExitPointType()) || AsyncMessagingType.
                        isCustomAsyncMessagingService(lastLink.getExitPointSubType());
                    // Same conditions as the cross-app forced resolution, but the registry only
                    // checks for a pending federated resolution, keyed also by upstream account
                    // and app.
                    if (!doNotResolve && !isMsgBasedOrAsyncCustom)
                    {

                        String unResolvedExitId = corHeader.getHeader("unresolvedexitid");
                        if (unResolvedExitId != null)
                        {
                            // if the toId doesnt match us, then backend resolution is confirmed
                            if (StringOperations.safeContains(toComponentId, "{[UNRESOLVED][")
                                || (!StringOperations.eqOrNull(foreignLocalAppIdFromLink, localAccountGuidWithAppId)))
                            {
                                ADLong adUnResolvedExitId = new ADLong(Convert.ToInt64(unResolvedExitId));
                                if (!exitCallRegistry.isAlreadyPendingSelfFederatedBackendResolution(adUnResolvedExitId,
                                    upstreamAcctGuid, upstreamAppId))
                                {
                                    logger.Info($"Resolving Federated cross-app correlation header.  cidTo = {toComponentId}.  applidTo = {foreignLocalAppIdFromLink}. localAppId = {localAccountGuidWithAppId}. unresolvedExitId = {adUnResolvedExitId}.");


                                    exitCallRegistry.reportSelfAsFederatedBackendTargetForced(adUnResolvedExitId.get(), upstreamAcctGuid, upstreamAppId);
                                }
                                // Once this branch applies to the unresolved exit, no breadcrumb
                                // is recorded for the header, even when a resolution was already
                                // pending.
                                return;
                            }
                        }
                    }

                    // The remote app and component ids recorded are the ids registered locally for
                    // the foreign entities, not the raw header values.
                    reportDownstreamCACCall(CrossAppBreadCrumb.CrossAppCorrelationType.FEDERATED, upstreamAcctGuid, 
                        Convert.ToString(fedAppMeta.getRegisteredId()),Convert.ToString(fedCompMeta.getRegisteredId()),
                        lastLink, corHeader, transactionMonitor, configChannel, doNotResolve);
                }
                CrossAppBreadCrumb crumb = transactionMonitor.getBTContext().getCrossAppBreadCrumb();
                if (crumb != null)
                {
                    setCrossAppFlags(corHeader, upstreamAppId, crumb);
                }
            }
        }

        /// <summary>
        /// Copies the parent transaction GUID and parent exit GUID from the header when they are
        /// present, and always sets the breadcrumb's snapshot flag, which is false when snapenable
        /// is missing or unparsable.
        /// </summary>
        private void setCrossAppFlags(CorrelationHeader corHeader, String upstreamAppId, CrossAppBreadCrumb crumb)
        {
            String parentGuid = corHeader.getHeader("guid");
            if (parentGuid != null)
            {
                crumb.setParentTranGUID(parentGuid);
                logger.Debug($"Using GUID {parentGuid} as parent for new BT which originated from app {upstreamAppId}");
            }
            String parentExitGuid = corHeader.getHeader("exitguid");
            if (parentExitGuid != null)
            {
                crumb.setParentExitGUID(parentExitGuid);
                logger.Debug($"Using Exit GUID {parentExitGuid} or new BT which originated from app {upstreamAppId}");
            }
            bool snapshotEnable = safeParseBooleanHeader("snapenable", corHeader.getHeader("snapenable"), false, logger);
            crumb.setSnapshotEnabledForCrossAppBT(snapshotEnable);
            if (snapshotEnable)
            {
                logger.Debug("Snapshot will be collected for the next BT on this thread");
            }
        }

        /// <summary>
        /// Exit types treated as message-based by the resolution checks and caller chain extension;
        /// a null type is not message-based.
        /// </summary>
        private static bool isMessageBased(TransactionExitPointType? type)
        {
            return type == TransactionExitPointType.JMS || type == TransactionExitPointType.DOTNETMessaging
                || type == TransactionExitPointType.RABBITMQ || type == TransactionExitPointType.MSMQ;
        }

        /// The reason we need to do this is because we
        ///Sent a response back which did not include the backend id. 
        ///Next time the same request comes in thru apache. Instead of spawning a backend
        ///we could resolve the backend as 'itself'. But the curx tier is 
        ///set to CPP. Since the backend id is not set in the response 
        ///header, CPP doesnt reassociate itself to this tier
        ///for subsequent backend calls.
        ///The only way the backend determination works is if we tweak the last
        ///caller link in the ctix-cr header to reflect our id,
        ///
        ///This way th CPP knows who answered the backend call.
        private bool replaceLastLoadBalancedLink(IList<ComponentLink> componentLinks)
        {
            // Sanity checks
            int callerChainSize = componentLinks.Count;
            // Does nothing for an empty chain or when the last link captures a thread fork.
            // Example: last to-id "57" and local component 12 give a link with the same from-id,
            // thread id and exit types but to-id "12", and the method returns true. A to-id equal
            // to 12, or one that parses as -1, leaves the chain unchanged.
            if (callerChainSize != 0)
            {
                ComponentLink lastLink = componentLinks[callerChainSize - 1];
                if (!lastLink.isCapturingThreadFork())
                {
                    // Check to see if this was an LB link
                    long lastToId = StringOperations.safeParseLong(lastLink.getToComponentID());
                    // Check to see if we dont have a routing issue.
                    // All this means is that the request was forwarded to the wrong machine.
                    // This can happen if we resolve a black dove id, but the controller sends us to the 
                    // wrong machine because stickiness.
                    long localId = transactionMonitor.getConfigChannel().getComponentID();
                    if (lastToId != -1 && lastToId != localId)
                    {
                        // We got a different id sent in the ctxify link,
                        // this means that this was an LB configuration set to backend response decoration
                        // and the last toid actually points to us. We need to replace this exit_reference_id
                        // in the ctxify header with the new exit reference id.

                        ComponentLink replacedLink = new ComponentLink(lastLink.getFromComponentID(), lastLink.getLatestThreadAddId(),
                                   localId.ToString() ?? "", lastLink.getExitPointType(), lastLink.getExitPointSubType());

                        // Removing and then appending keeps the replacement at the end of the
                        // chain.
                        CollectionHelper.removeAt<ComponentLink>(componentLinks, (callerChainSize - 1));
                        componentLinks.Add(replacedLink);

                        logger.Debug($"Swapping out last component link with toComponentId [{lastToId}] to one with current component ID [{localId}]");
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The GUID is recorded before the event is sent, so handleFederationScenarios skips the
        /// event for it from then on.
        /// </summary>
        private void sendIncorrectAccountGUIDEvent(String acctGUIDReceived, String message)
        {
            CollectionHelper.addToCollection(setOfForeignAcctGUIDs, acctGUIDReceived);
            sendWarnEvent(message);
        }

        private void sendWarnEvent(String message)
        {
            // Warning event stamped with the current time; its subtype marks it as a foreign GUID
            // notice.
            AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN,
                    EventType.AGENT_EVENT, null, message);
            eventData.setSubType("Foreign GUID received");
            AgentEventChannel.sendAgentEvent(eventData);
        }

        /// <summary>
        /// False when there is no unresolved exit id or do-not-resolve is set; otherwise the
        /// monitor decides from the id parsed as a long.
        /// </summary>
        private bool isUnResolvedExitId(CorrelationHeader corHeader)
        {
            String unResolvedExitId = corHeader.getHeader("unresolvedexitid");
            bool doNotResolve = StringOperations.safeParseBoolean(
                corHeader.getHeader("donotresolve"), false);
            if (StringOperations.isEmpty(unResolvedExitId) | doNotResolve)
            {
                return false;
            }

            long intUnResolvedExitId = StringOperations.safeParseLong(unResolvedExitId);
            return transactionMonitor.shouldForceBackendReResolution(intUnResolvedExitId);
        }

        /// Handle the SDK async call stack - in the case of SDK async, we need to update the last
        /// call stack by replacing the last element with the entry from the thraedIdchain:
        /// The last call stack element for SDK async txn is:
        ///
        /// <hostID>.<pid>.197.FORK.0: the ThreadId on our end is the last element of this for the SDK async
        /// scheme, since we are an SDK app, we need to replace it with our temp ThreadId. java is left unchanged
        /// since it does validity checks on this link element. It is still interpreted by the Backend controller though
        /// It behaves as an inprocess structural link, so we want to extend the most recent one if it exists.
        private void updateCallerChainWithInProcessThreadChain(IList<ComponentLink> callerComponentList, String threadAddId)
        {
            // A missing thread chain leaves the caller chain untouched.
            if (!StringOperations.isEmpty(threadAddId))
            {
                int callerChainSize = callerComponentList.Count;
                IList<ComponentLink> callerComponents = callerComponentList;
                // An empty chain gets one link from this component that carries the thread id and
                // no exit type.
                if (callerChainSize == 0)
                {
                    String dummyVariableForTransactionExitType = null;
                    callerComponents.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString()
                            , threadAddId, dummyVariableForTransactionExitType, null));
                }
                else
                {
                    ComponentLink lastLink = callerComponents[callerChainSize - 1];
                    // We done want to extend the toTimeChain if the last link in the toTimeChain is an inline inprocess path link
                    // This is also in the comments above
                    if (lastLink.isCapturingThreadFork())
                    {
                        // A trailing fork link is updated in place with the newest thread id
                        // instead of adding another link.
                        lastLink.setLatestThreadAddId(threadAddId);
                    }
                    else
                    {
                        String dummyVariableForTransactionExitType = null;
                        callerComponents.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString()
                                , threadAddId, dummyVariableForTransactionExitType, null));
                    }
                }
            }
        }

        /// <summary>
        /// Overridable; delegates the length limit to TransactionCorrelator.
        /// </summary>
        protected internal virtual bool isCallerChainTooLong(IList<ComponentLink> componentLinks)
        {
            return TransactionCorrelator.isCallerChainTooLong(componentLinks);
        }

        /// <summary>
        /// Builds links pairwise from cidfrom and cidto, taking the exit type from etypeorder and
        /// the subtype from esubtype at the same index. Unequal from and to counts give an empty
        /// chain plus a rate-limited warning. When do-not-resolve is set or the last hop is
        /// message-based or custom async, one more link from the last to-id to this component is
        /// appended.
        /// </summary>
        protected internal virtual IList<ComponentLink> readCallerChain(CorrelationHeader corHeader)
        {
            ADImmutableObjectList<ComponentLink> result = new ADImmutableObjectList<ComponentLink>();
            IList<String> cfromIDs = parseHeader(corHeader.getHeader("cidfrom"));
            IList<String> eTypeorder = parseHeader(corHeader.getHeader("etypeorder"));
            IList<String> esSubTypes = parseHeader(corHeader.getHeader("esubtype"));

            IList<String> ctoIDs = parseHeader(corHeader.getHeader("cidto"));
            ADMap<int?,string> threadIds = null;
            // Thread ids from tcop are read under new async correlation, and always on .NET.
            bool useThreadIds = useNewAsyncCorrelation();
            // look for header containing thread ids of the caller chain for each component, corresponding to an NDP
            // SDK thread of the component tier.
            // If this app is .NET, we need to pick it up as well since we have not upgraded thier java code.
            if (useThreadIds || agentProperties.isDotNet())
            {
                threadIds = parseThreadChain(corHeader.getHeader("tcop"));
            }

            //Validate and create objects
            if (cfromIDs.Count != ctoIDs.Count)
            {
                infrequentLogger.Warn($"Malformed header from : {StringOperations.toStrArray(cfromIDs)}, to : {StringOperations.toStrArray(ctoIDs)}");
                return result;
            }
            for (int i = 0; i < cfromIDs.Count; ++i)
            {
                String sType = eTypeorder[i];
                TransactionExitPointType? eType = new TransactionExitPointType?(EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType),sType));
                String fromID = cfromIDs[i];
                String toID = ctoIDs[i];
                // When the header has no subtypes at all, the exit type string stands in as the
                // subtype.
                String subType = getSubTypeIdx(esSubTypes, i, sType);
                var link = new ComponentLink(fromID, toID, eType, subType);

                //condition is only for db and web services but carrying over by default
                if((agentProperties.isDotNet() || useThreadIds) && threadIds != null)
                {
                    // Thread chain entries are looked up by link position plus one, so the first
                    // link reads key 1.
                    link.setLatestThreadAddId(threadIds.get(i + 1));
                }
                result.Add(link);
            
            }

            bool doNotResolve = StringOperations.safeParseBoolean(corHeader.getHeader("donotresolve"), false);

            // Without exit types the final link cannot be typed, so the chain is returned as
            // built.
            if (eTypeorder.Count == 0)
            {
                return result;
            }
            String lastType = eTypeorder[eTypeorder.Count - 1];

            // Note : The reason why its safe to cast here is because the message based type and web based types are all
            // contained within the Ordinal of the TransactionExitPointType because we only allow a single LastType within the correlation header
            // if it was HTTP related then, doNotResolve == true, otherwise the LastType would be messaged based.
            TransactionExitPointType? lastTypeType = new TransactionExitPointType?(EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), lastType));
            // Subtype of the last hop, or the last exit type string when no subtypes are present.
            String lastSubType = getSubTypeIdx(esSubTypes, esSubTypes.Count - 1, lastType);
            bool isMsgBasedOrAsyncCustom = isMessageBased(lastTypeType) || AsyncMessagingType.
                isCustomAsyncMessagingService(lastSubType);
            // Example: cidto ["5","9"] with a JMS last hop gives an extra link from "9" to this
            // component's id.
            if (doNotResolve || isMsgBasedOrAsyncCustom)
            {
                String fromId = ctoIDs[ctoIDs.Count - 1];
                String toID = getComponentIDString();
                ComponentLink link = new ComponentLink(fromId, toID, lastTypeType, lastSubType);
                result.Add(link);
            }
            return result;
        }

        /// <summary>
        /// An empty list returns the default; otherwise the index is used directly.
        /// </summary>
        private String getSubTypeIdx(IList<String> subtypes, int idx, String defaultIfEmpty)
        {
            if (subtypes.Count == 0)
            {
                return defaultIfEmpty;
            }
            return subtypes[idx];
        }

        //Overridable for testability
        protected internal virtual String getComponentIDString()
        {
            // Local component id, used as the to-id of the link appended by readCallerChain.
            return TransactionMonitoringService.getComponentIDString();
        }

        /// <summary>
        /// Reads a static setting, so every acceptor sees the same value.
        /// </summary>
        public virtual bool useNewAsyncCorrelation()
        {
            return TransactionMonitoringService.useNewAsyncCorrelation;
        }

        //Warning !! assumes no nulls in the header
        protected internal static IList<String> parseHeader(String header)
        {
            // Splits on commas; readCallerChain relies on the counts and indexes of the returned
            // lists.
            return StringOperations.parseCommaSeparatedString(header);
        }

        /// <summary>
        /// readCallerChain looks up the returned entries by link position plus one.
        /// </summary>
        private ADMap<int?, string> parseThreadChain(String header)
        {
            return ThreadChainParserUtil.parseThreadChain(header);
        }

        /// <summary>
        /// Forwards to the registry of the current monitor.
        /// </summary>
        public virtual void validatePendingBt(BTInfo btInfo)
        {
            transactionMonitor.getTransactionRegistry().validatePendingBt(btInfo);
        }

        /// <summary>
        /// Forwards to the registry of the current monitor.
        /// </summary>
        public virtual void filterPendingBt(BTInfo btInfo)
        {
            transactionMonitor.getTransactionRegistry().filterPendingBt(btInfo);
        }

        /// <summary>
        /// Last cidto entry, or null when the header has none.
        /// </summary>
        protected internal static String getLastToComponent(CorrelationHeader corHeader)
        {
            IList<String> ctoIDs = parseHeader(corHeader.getHeader("cidto"));
            if (ctoIDs.Count != 0)
            {
                return ctoIDs[ctoIDs.Count - 1];
            }
            //Missing cidto info - should never happen
            return null;
        }

        /// <summary>
        /// Records at most one breadcrumb per BT context describing the upstream call into this
        /// application. Nothing is recorded when a breadcrumb already exists or the header has no
        /// cidto or cidfrom. A missing or "0" parent BT id also records nothing and logs a warning.
        /// </summary>
        public static void reportDownstreamCACCall(CrossAppBreadCrumb.CrossAppCorrelationType? crossAppCorrelationType, String remoteAccountGuid, String remoteAppId,
            String remoteComponentId, ComponentLink lastLink, CorrelationHeader corHeader, ITransactionMonitor transactionMonitor,
            IConfigurationChannel configChannel, bool doNotResolve)
        {
            IBTContext btContext = transactionMonitor.getBTContext();
            if (btContext.getCrossAppBreadCrumb() != null)
            {
                //we have already reported Cross App call
                return;
            }
            String toId = getLastToComponent(corHeader);
            if (toId == null)
            {
                return;
            }
            TransactionExitPointType? exitPointType = lastLink.getExitPointType();
            // isHttpExit is true when do-not-resolve is set and the to-id is still an unresolved
            // placeholder, or when the exit is JMS, .NET messaging, RabbitMQ or custom async; it
            // selects the first cidfrom entry and the SYNC call type.
            bool isHttpExit = (doNotResolve && toId.StartsWith("{[UNRESOLVED][") && toId.EndsWith("]}")) ||
                (exitPointType == TransactionExitPointType.JMS || exitPointType == TransactionExitPointType.DOTNETMessaging
                        || exitPointType == TransactionExitPointType.RABBITMQ || AsyncMessagingType.isCustomAsyncMessagingService(lastLink.getExitPointSubType()));
            IList<String> cfromIDs = parseHeader(corHeader.getHeader("cidfrom"));
            if (cfromIDs.Count != 0)
            {
                // Federated breadcrumbs use the registered foreign component id; otherwise the
                // first cidfrom entry when isHttpExit holds, else the last. Example: cidfrom
                // ["3","8"] gives "3" or "8".
                String cidFrom = CrossAppBreadCrumb.CrossAppCorrelationType.FEDERATED.Equals(crossAppCorrelationType) ?  remoteComponentId
                    : isHttpExit ? cfromIDs[0] : cfromIDs[cfromIDs.Count - 1];
                String parentBTID = corHeader.getHeader("btid");
                if (parentBTID != null && !parentBTID.Equals("0"))
                {
                    CrossAppBreadCrumb.CallType? callType = new CrossAppBreadCrumb.CallType?(isHttpExit ? CrossAppBreadCrumb.CallType.SYNC : CrossAppBreadCrumb.CallType.ASYNC);
                    String unresolvedExitId;
                    // An unresolved placeholder to-id is itself used as the exit id; otherwise the
                    // header's unresolvedexitid is used, which may be null.
                    if(toId.StartsWith("{[UNRESOLVED][") && toId.EndsWith("]}"))
                    {
                        unresolvedExitId = toId;
                    }
                    else
                    {
                        unresolvedExitId = corHeader.getHeader("unresolvedexitid");
                    }
                    CrossAppBreadCrumb crumb = new CrossAppBreadCrumb(
                            crossAppCorrelationType,
                            remoteAccountGuid,
                            remoteAppId,
                            unresolvedExitId,
                            exitPointType,
                            lastLink.getExitPointSubType(),
                            cidFrom,
                            parentBTID,
                            configChannel.getComponentIDString(),
                            callType
                    );
                    btContext.setCrossAppBreadCrumb(crumb);
                    logger.Debug($"Created and saved CrossAppBreadCrumb {(crumb)}");
                }
                else
                {
                    logger.Warn("Cannot create cross-app metrics.  Received correlation header with missing or zero BT id");
                }
            }
        }

        /// <summary>
        /// Applies when the local and upstream app ids are equal and the last to-id names an
        /// application with the "A" prefix; it then returns true and correlation stops. A different
        /// app id in the link may first force backend resolution, while a matching one is only
        /// logged. Every other header returns false.
        /// </summary>
        private bool isWrongCrossAppSent(IList<ComponentLink> componentLinks, CorrelationHeader corHeader, bool doNotResolve, String localAppId, String upstreamAppId)
        {
            if (localAppId != null && StringOperations.eqOrNull(localAppId, upstreamAppId))
            {
                if (componentLinks.Count != 0)
                {
                    ComponentLink lastLink = componentLinks[componentLinks.Count - 1];
                    String toComponentId = lastLink.getToComponentID();
                    String prefix = "A";
                    if (toComponentId.StartsWith(prefix))
                    {
                        toComponentId = toComponentId.Substring(prefix.Length);
                        if (!StringOperations.eqOrNull(toComponentId, localAppId))
                        {
                            forcedBackendReResolutionForApplicationIfNeeded(lastLink, corHeader, doNotResolve,
                                null, toComponentId, localAppId);
                            logger.Debug($"Not correlating tx, wrong cross-app header sent. Local AppId: {localAppId}  Remote AppId: {toComponentId}. Transaction stopped here");
                        }
                        else
                        {
                            logger.Debug("wrong correlation, cross-app correlation header seen within the same app " + corHeader);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
