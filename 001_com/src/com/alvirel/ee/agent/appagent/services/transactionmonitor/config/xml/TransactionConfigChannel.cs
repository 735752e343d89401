/*
 * Takes configuration responses and applies each section to the transaction monitor, the
 * entry-point delegates, the rule appliers and the registries, and fills outgoing configuration
 * requests with the timestamps of what it last applied. updateAppAgentConfigurationRequest writes
 * these per-section timestamps into a request, or -1 for every section when a full refresh is
 * asked for. serviceConfigChanged consumes a response in a fixed order: it parses and optionally
 * XSLT-transforms the transaction XML, then runs one handler per section, and most handlers record
 * that section's timestamp when they apply it. Beyond the timestamp fields, the handlers share a
 * resetOverflow flag that is passed between them, and a one-shot flag marks the first full
 * refresh. allServicesStarted separately applies the out-of-the-box exit point rules.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.util;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
    using ILogger = AlviRel.Log.ILogger;

    /// <summary>
    /// Registered as a service config listener. One instance keeps the per-section timestamps for
    /// its whole lifetime, so the same instance must both fill requests and consume responses for
    /// the two sides to stay consistent.
    /// </summary>
    public class TransactionConfigChannel : IServiceConfigListener
    {
        /// <summary>
        /// Lazily created logger under a fixed CONFIG category name, so configuration tracing can
        /// be switched on separately from other agent logging.
        /// </summary>
        private static readonly ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.CONFIG.TransactionConfigChannel");

        private readonly InfoPointRuleApplier infoPointRuleApplier;

        private readonly ExitPointRuleApplier exitPointRuleApplier;

        private readonly DataGathererConfiguration gathererConfig;

        /// <summary>
        /// Latest stall configuration taken from the application configuration. It is replaced as a
        /// whole by setStallConfigs and keeps its previous value when a response carries none.
        /// </summary>
        private readonly IAgentAtomicReference<com.alvirel.ee.controller.api.dto.StallConfiguration> stallConfig;

        private readonly IAgentDelegate agentDelegate;

        private readonly BCIFixerService bciFixerService;

        /// <summary>
        /// The timestamp fields below all start at -1, meaning the section has not been applied
        /// yet. Each one is sent back in the next non-full request, and the matching handler
        /// overwrites it when it applies that section.
        /// </summary>
        private long txDefinitionTimeStamp = -1;

        /// <summary>
        /// Kept apart from slaConfigTimestamp because non-originating BT configurations arrive in
        /// their own section with their own timestamp.
        /// </summary>
        private long slaConfigTimestamp = -1;

        private long nonOriginatingSLATimestamp = -1;

        private long gathererConfigTimestamp = -1;

        private long infoPointConfigTimestamp = -1;

        private long exitPointConfigTimestamp = -1;

        /// <summary>
        /// Compared with the incoming async configuration timestamp in setAsyncConfigs, so an async
        /// configuration is only reapplied when the stamp differs.
        /// </summary>
        private long async2ConfigTimestamp = -1;

        private long backgroundTransactionsConfigTimestamp = -1;

        /// <summary>
        /// Compared with the response's service endpoint timestamp in updateServiceEndpointConfigs.
        /// Definitions and match configs are pushed to delegates only when the two differ.
        /// </summary>
        private long serviceEndpointDefinitionsTimestamp = -1;

        private long knownTransactionsTimestamp = -1;

        private long analyticsEnabledBTConfigTimestamp = -1;

        private long logGuidInjectionConfigTimestamp = -1;

        private long analyticsConfigTimestamp = -1;

        private long federationConfigTimestamp = -1;

        /// <summary>
        /// Set to true by the first full-config response and never reset, which limits the
        /// blacklist clearing in clearBlacklistedTransactions to a single time.
        /// </summary>
        private readonly AgentAtomicBooleanImpl isReceivedFirstFullConfigRefresh = new AgentAtomicBooleanImpl(false);

        private readonly CrossAppMetricPropertyListener crossAppMetricPropertyListener;

        /// <summary>
        /// Resolved through get() on every use rather than once in the constructor, so construction
        /// of this class does not require the monitoring service to exist yet.
        /// </summary>
        private readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;

        private readonly IConfigManager configManager;

        private readonly IServiceEndpointRegistry serviceEndpointRegistry;

        private readonly BTConfigUpdateHandler btConfigUpdateHandler;

        /// <summary>
        /// Every collaborator is injected except the stall configuration reference, which is
        /// created here empty and filled only by responses.
        /// </summary>
        public TransactionConfigChannel(dagger.Lazy<TransactionMonitoringService> tms,
                                        InfoPointRuleApplier infoPointRuleApplier, ExitPointRuleApplier exitPointRuleApplier,
                                        IConfigManager configManager, DataGathererConfiguration dataGathererConfiguration,
                                        IAgentDelegate agentDelegate, BTConfigUpdateHandler btConfigUpdateHandler, BCIFixerService bciFixerService,
                                        CrossAppMetricPropertyListener crossAppMetricPropertyListener, ServiceEndpointRegistry serviceEndpointRegistry)
        {
            this.transactionMonitoringService = tms;
            this.infoPointRuleApplier = infoPointRuleApplier;
            this.exitPointRuleApplier = exitPointRuleApplier;
            this.gathererConfig = dataGathererConfiguration;
            this.stallConfig = new AgentAtomicReferenceImpl<com.alvirel.ee.controller.api.dto.StallConfiguration>();
            this.configManager = configManager;
            this.agentDelegate = agentDelegate;
            this.btConfigUpdateHandler = btConfigUpdateHandler;
            this.bciFixerService = bciFixerService;
            this.crossAppMetricPropertyListener = crossAppMetricPropertyListener;
            this.serviceEndpointRegistry = serviceEndpointRegistry;
        }

        /// <summary>
        /// Asks the config channel on each call rather than caching, so the count is always
        /// current.
        /// </summary>
        private int GetFullConfigRequestsCount()
        {
            return this.configManager.getIConfigChannel().getFullConfigRequestsCount();
        }

        /// <summary>
        /// Goes through the lazy service each time, so every handler works on whatever monitor
        /// instance the service currently returns.
        /// </summary>
        private TransactionMonitor GetTransactionMonitor()
        {
            return this.transactionMonitoringService.get().getTransactionMonitorInstance();
        }

        /// <summary>
        /// Fills an outgoing request with section timestamps. A full refresh sends -1 for every
        /// section; otherwise the stored values are sent. For example, if the last applied BT
        /// configuration carried timestamp 1700, the next incremental request sends 1700 as its BT
        /// config timestamp.
        /// </summary>
        public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
            // The full and incremental branches each call the same fourteen setters, so a new
            // section timestamp must be added to both branches.
            if (appAgentConfigRequest.isFullConfigUpdateRequested())
            {
                if (logger.IsTraceEnabled) logger.Trace($"Full config update requested, setting timestamps for appagent configuration request - [{- 1}]");
                // -1 matches the initial value of every stored timestamp, so a full refresh
                // reports the same state as an agent that has applied nothing.
                appAgentConfigRequest.setTransactionConfigurationTimeStamp(-1);
                appAgentConfigRequest.setBTConfigTimestamp(-1);
                appAgentConfigRequest.setBTConfigNonOriginatingTimestamp(-1);
                appAgentConfigRequest.setDataGathererConfigTimestamp(-1);
                appAgentConfigRequest.setInfoPointGathererConfigTimestamp(-1);
                appAgentConfigRequest.setCustomExitPointDefTimestamp(-1);
                appAgentConfigRequest.setBackgroundTransactionsTimestamp(-1);
                appAgentConfigRequest.setServiceEndPointConfigurationsTimeStamp(-1);
                appAgentConfigRequest.setAnalyticsEnabledBTsTimestamp(-1);
                appAgentConfigRequest.setLogGuidInjectionTimestamp(-1);
                appAgentConfigRequest.setAnalyticsConfigTimestamp(-1);
                appAgentConfigRequest.setFederationConfigTimestamp(-1);
                appAgentConfigRequest.setAsyncTransactionConfigChangeTimeStamp(-1);
                appAgentConfigRequest.setBusinessTransactionsTimestamp(-1);
            }
            else
            {
                // Only some of the stored stamps are traced here; the non-originating, exit point,
                // background, known-BT and async stamps are sent but not logged.
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - TXN Def [{this.txDefinitionTimeStamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - BT Config[{this.slaConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - DG Config[{this.gathererConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - IP Config[{this.infoPointConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - Service End Points[{this.serviceEndpointDefinitionsTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - Analytics Enabled BT Config[{this.analyticsEnabledBTConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - Log guid injection Config[{logGuidInjectionConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - Analytics Config[{analyticsConfigTimestamp}]");
                if (logger.IsTraceEnabled) logger.Trace($"Setting timestamp for appagent configuration request - Federation Config[{federationConfigTimestamp}]");
                appAgentConfigRequest.setTransactionConfigurationTimeStamp(this.txDefinitionTimeStamp);
                appAgentConfigRequest.setBTConfigTimestamp(this.slaConfigTimestamp);
                appAgentConfigRequest.setBTConfigNonOriginatingTimestamp(this.nonOriginatingSLATimestamp);
                appAgentConfigRequest.setDataGathererConfigTimestamp(this.gathererConfigTimestamp);
                appAgentConfigRequest.setInfoPointGathererConfigTimestamp(this.infoPointConfigTimestamp);
                appAgentConfigRequest.setCustomExitPointDefTimestamp(this.exitPointConfigTimestamp);
                appAgentConfigRequest.setBackgroundTransactionsTimestamp(this.backgroundTransactionsConfigTimestamp);
                appAgentConfigRequest.setServiceEndPointConfigurationsTimeStamp(this.serviceEndpointDefinitionsTimestamp);
                appAgentConfigRequest.setBusinessTransactionsTimestamp(this.knownTransactionsTimestamp);
                appAgentConfigRequest.setAnalyticsEnabledBTsTimestamp(this.analyticsEnabledBTConfigTimestamp);
                appAgentConfigRequest.setLogGuidInjectionTimestamp(logGuidInjectionConfigTimestamp);
                appAgentConfigRequest.setAnalyticsConfigTimestamp(analyticsConfigTimestamp);
                appAgentConfigRequest.setFederationConfigTimestamp(federationConfigTimestamp);
                appAgentConfigRequest.setAsyncTransactionConfigChangeTimeStamp(async2ConfigTimestamp);
            }
        }

        /// <summary>
        /// Returns null both for null input and for XML that fails to parse. The failure is logged
        /// as a warning together with the raw text, so callers treat malformed XML exactly like an
        /// absent document.
        /// </summary>
        private Document safeGetXMLDocumentFromString(string xml, string docType)
        {
            if (xml == null)
            {
                return null;
            }
            try
            {
                return com.alvirel.ee.util.xml.XMLParseUtility.getXmlDocumentFromString(xml);
            }
            catch (Exception e)
            {
                logger.Warn(e, $"Error in parsing {docType} XML\n{xml}");
                return null;
            }
        }

        /// <summary>
        /// Applies one response. The order of the calls matters: the transformed transaction XML
        /// goes first, resetOverflow is collected from the excludes and the deletions before it is
        /// used, the gatherer and BT configurations are returned so a later step can decide on an
        /// extra BT pass, and the known-BT registry is replaced before deletions are removed from
        /// it.
        /// </summary>
        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
        {
            var isFullConfigResponse = serviceConfigData.isFullConfigUpdateRequested();
            // The match point configurations string becomes the transaction config document. A
            // null or unparsable string yields null, which skips both the transform and the local
            // transaction update.
            var gatheredBTConfigDoc = safeGetXMLDocumentFromString(serviceConfigData.getMatchPointConfigurations(), "Transaction Config");
            if (logger.IsDebugEnabled) logger.Debug($" Service Config received {serviceConfigData.getMatchPointConfigurations()}");       

            // Apply Config Transforms
            if (gatheredBTConfigDoc != null)
            {
                // A configured override path enables an XSLT transform of the controller's
                // transaction XML before it is applied.
                var configTransformFilePath = ConfigTransform.ConfigOverridePath;
                if (configTransformFilePath != null && !string.IsNullOrEmpty(configTransformFilePath))
                {
                    try
                    {
                        var cm = this.configManager.getIConfigChannel();
                        string iACId = cm.getApplicationName();
                        string tierName = cm.getComponentName();
                        // The application name and tier name from the config channel are handed to
                        // the transform. If it throws, the assignment never happens and the
                        // untransformed document is applied instead.
                        gatheredBTConfigDoc = ConfigTransform.AlterXmlWithXslt(gatheredBTConfigDoc, configTransformFilePath, iACId, tierName);
                        if (logger.IsInfoEnabled) logger.Info($"Applied config transformation from {configTransformFilePath}");
                    }
                    catch (Exception e)
                    {
                        logger.Warn(e, "Error in config transformation ");
                    }
                }
                else
                {
                    logger.Debug("No config transformation applied");
                }
            }
            else
            {
                logger.Debug("No config transformation applied");
            }
            
            // Runs first so that entry-point delegates are configured from the new transaction
            // definitions before any BT-level settings are applied.
            this.updateLocalTransactionConfig(gatheredBTConfigDoc);
            // Starts the overflow-reset flag. It is true whenever the response carries an excludes
            // list; later, BT deletions can also set it, but nothing sets it back to false.
            var resetOverflow = this.setExcludedBusinessTransactions(serviceConfigData);
            this.setBackgroundBusinessTransactions(serviceConfigData);
            this.setAnalyticsBusinessTransactions(serviceConfigData);
            this.setLogGuid(serviceConfigData);
            this.setLogAnalyticsConfigs(serviceConfigData);
            this.updateFederationConfig(serviceConfigData);
            this.updateAlreadyRegisteredBackends(serviceConfigData);
            // The gatherer and BT configuration objects are kept so that
            // updateAllBTsAndCachesForDataGatherer can see which of these sections were present in
            // this response.
            var dgConfig = this.applyDataGathererConfig(serviceConfigData);
            var btSlaConfiguration = this.updateBTConfigurations(serviceConfigData);
            var btNonOriginatingConfiguration = this.updateNonOriginatingBTConfigs(serviceConfigData);
            // Must come after the three calls above, because it needs their returned section
            // objects to choose the gatherer-only case.
            this.updateAllBTsAndCachesForDataGatherer(dgConfig, btSlaConfiguration, btNonOriginatingConfiguration);
            // Replaces the known-BT list before handleDeletedEntities runs, so that deletions are
            // then removed from the freshly set registry.
            this.updateAllKnownBTsRegistry(serviceConfigData);
            // The flag returned from the excludes step is passed in and can only be turned on
            // here, never cleared.
            resetOverflow = this.handleDeletedEntities(serviceConfigData, resetOverflow);
            this.configureErrorMonitoring(serviceConfigData);
            this.applyInfoPointConfigs(serviceConfigData);
            this.applyCustomExitRules(serviceConfigData);
            this.setAsyncConfigs(serviceConfigData);
            this.setStallConfigs(serviceConfigData);
            this.setBTLockdown(serviceConfigData);
            this.updateServiceEndpointConfigs(serviceConfigData);
            // Runs after every step that can set the flag, so the overflow counter is notified at
            // most once per response.
            this.resetOverflowBTTimer(resetOverflow);
            // Applied on every response, with no timestamp check.
            this.GetTransactionMonitor().setMaxMetricNameLength(serviceConfigData.getMaxMetricNameLength());
            this.clearBlacklistedTransactions(isFullConfigResponse);
            if (serviceConfigData is com.alvirel.ee.rest.controller.request.spi.controller.IAppAgentControllerConfigurationRequest)
            {
                crossAppMetricPropertyListener.setServiceMonitoringFeatureSupportedOnController(((com.alvirel.ee.rest.controller.request.spi.controller.IAppAgentControllerConfigurationRequest)serviceConfigData)
                        .getAgentSupportedFeatures().supportsServiceMonitoring());
            }
        }

        /// <summary>
        /// getAndSet returns the previous value, so only the first full-config response clears the
        /// blacklist. For example, with an incremental response followed by two full ones, only the
        /// second response clears it. Non-full responses never touch the flag.
        /// </summary>
        private void clearBlacklistedTransactions(bool isFullConfigResponse)
        {
            if (isFullConfigResponse && !this.isReceivedFirstFullConfigRefresh.getAndSet(true))
            {
                logger.Trace("Blacklisted transaction cleared on first full config refresh ");
                // On the first full config refresh, clear blacklisted transactions so they can be discovered again.
                this.GetTransactionMonitor().getTransactionRegistry().clearBlackListedTransactions();
            }
        }

        /// <summary>
        /// When excludes arrived or BTs were deleted, the BT overflow counter is told a cleanup
        /// happened.
        /// </summary>
        private void resetOverflowBTTimer(bool resetOverflow)
        {
            if (resetOverflow)
            {
                this.GetTransactionMonitor().getBTOverflowCounter().onBTCleanup();
            }
        }

        /// <summary>
        /// Pushes service endpoint definitions and match configs together, and only when the
        /// response timestamp is not equal to the stored one. Any difference, including an older
        /// stamp, triggers a reapply.
        /// </summary>
        private void updateServiceEndpointConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {

            if (logger.IsDebugEnabled) logger.Debug($"Service Endpoint Configuration:  agent timestamp={this.serviceEndpointDefinitionsTimestamp}" +
                                                    $"\n controller timestamp={serviceConfigData.getServiceEndPointConfigurationsTimeStamp()}" +
                                                    "\n");

            var serviceEndpointDefinitions = serviceConfigData.getServiceEndPointDefinitions();

            var serviceEndpointMatchConfigs = serviceConfigData.getServiceEndpointMatchConfigs();
            // On a match the stored timestamp is left as it is, so a response that repeats the
            // same stamp causes no delegate calls.
            if (this.serviceEndpointDefinitionsTimestamp != serviceConfigData.getServiceEndPointConfigurationsTimeStamp())
            {
                updateServiceEndpointDefinition(serviceEndpointDefinitions);
                updateServiceEndpointMatchConfig(serviceEndpointMatchConfigs);
                // Recorded only after both updates return; if either throws, the old stamp stays
                // and the next response tries again.
                this.serviceEndpointDefinitionsTimestamp = serviceConfigData.getServiceEndPointConfigurationsTimeStamp();
            }
        }

        /// <summary>
        /// A discovered-BT limit of exactly zero turns lockdown on; every other value turns it off.
        /// This is reevaluated on every response.
        /// </summary>
        private void setBTLockdown(IAppAgentConfigurationRequest serviceConfigData)
        {
            this.GetTransactionMonitor().setBTLockdownInEffect(serviceConfigData.getDiscoveredBTLimit() == 0);
        }

        /// <summary>
        /// A null application configuration or a null stall config leaves the previously stored
        /// stall configuration in place.
        /// </summary>
        private void setStallConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {
            // does not match SLA timestamps
            if (serviceConfigData.getApplicationConfiguration() != null)
            {
                var appStallConfig = serviceConfigData.getApplicationConfiguration().getStallConfig();
                if (appStallConfig != null)
                {
                    this.stallConfig.set(appStallConfig);
                }
            }
        }

        /// <summary>
        /// Applies async transaction configs only when the incoming timestamp differs from the
        /// stored one. A null config section leaves both the stamp and the monitor's settings
        /// unchanged.
        /// </summary>
        private void setAsyncConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {

            var newAsyncTxnConfigsFromController = serviceConfigData.getAsyncTransactionConfigs();
            if (newAsyncTxnConfigsFromController != null)
            {
                var newTimeStampFromController = newAsyncTxnConfigsFromController.getTimestamp();
                if (newTimeStampFromController != this.async2ConfigTimestamp)
                {
                    // The stamp is stored before the monitor is updated, so if setAsyncConfigs
                    // throws, the same configuration is not retried on the next response.
                    this.async2ConfigTimestamp = newTimeStampFromController;
                    this.GetTransactionMonitor().setAsyncConfigs(newAsyncTxnConfigsFromController);
                }
            }
        }

        /// <summary>
        /// Whenever the section is present, its timestamp is stored and its rules are reapplied,
        /// without comparing timestamps. Backend configs are set only when the list is non-empty,
        /// and the BCI fixer is notified last so it sees the updated rules.
        /// </summary>
        private void applyCustomExitRules(IAppAgentConfigurationRequest serviceConfigData)
        {
            var customExitPointDefinitons = serviceConfigData.getCustomExitPointDefinitons();
            if (customExitPointDefinitons != null)
            {
                this.exitPointConfigTimestamp = customExitPointDefinitons.getTimestamp();
                this.exitPointRuleApplier.applyRules(customExitPointDefinitons.getDefinitions());
                var backendConfigs = customExitPointDefinitons.getBackendConfigs();
                if (backendConfigs != null && backendConfigs.Count != 0)
                {
                    // Backend discovery is given both the service's own exit point delegates and
                    // the generic ones along with the new backend configs.
                    this.GetTransactionMonitor().getBackendDiscoveryConfiguration()
                        .setBackendConfiguration(backendConfigs, this.transactionMonitoringService.get().getExitPointDelegates(), TransactionMonitoringService.getGenericExitPointDelegates());
                }
                this.bciFixerService.rulesChanged();
            }
        }

        /// <summary>
        /// Same pattern as the exit rules: when the section is present, the timestamp is stored,
        /// the info point rules are applied, and the BCI fixer is notified after the rules change.
        /// </summary>
        private void applyInfoPointConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {
            var infoPointConfigs = serviceConfigData.getInfoPointGathererConfigurations();
            if (infoPointConfigs != null)
            {
                this.infoPointConfigTimestamp = infoPointConfigs.getTimestamp();
                this.infoPointRuleApplier.applyRules(infoPointConfigs.getInfoPointGathererConfigs());
                this.bciFixerService.rulesChanged();
            }
        }

        /// <summary>
        /// Called on every response, even when the error config is null. Handling of a null config
        /// is left to the agent delegate.
        /// </summary>
        private void configureErrorMonitoring(IAppAgentConfigurationRequest serviceConfigData)
        {
            var errorConfig = serviceConfigData.getErrorConfig();
            this.agentDelegate.configureErrorMonitor(errorConfig, logger);
        }

        /// <summary>
        /// Deletions are grouped by entity type name. A null deletion map skips all four deletion
        /// kinds and returns the incoming resetOverflow unchanged.
        /// </summary>
        private bool handleDeletedEntities(IAppAgentConfigurationRequest serviceConfigData, bool resetOverflow)
        {
            // Handle Deletions
            var deletedEntityTypeVsIdSet = serviceConfigData.getDeletedEntities();
            var btList = serviceConfigData.getBusinessTransactions();
            if (deletedEntityTypeVsIdSet != null)
            {
                // delete transactions
                resetOverflow = this.handleDeletedTransactions(resetOverflow, deletedEntityTypeVsIdSet);

                // Service endpoint deletions are handed to the endpoint registry as one set, which
                // may be null when none were deleted.
                handleDeletedServiceEndpoints(deletedEntityTypeVsIdSet);

                // handle error configs
                handleDeleteErrorADDs(deletedEntityTypeVsIdSet);

                // handle stacktrace configs
                handleDeleteStacktraceADDs(deletedEntityTypeVsIdSet);
            }

            return resetOverflow;
        }

        /// <summary>
        /// Ids that no registered BT matches are skipped. Any non-empty deletion set still sets
        /// resetOverflow, even if no BT was actually removed; for example, the set {42} with no BT
        /// 42 registered still returns true.
        /// </summary>
        private bool handleDeletedTransactions(bool resetOverflow, com.alvirel.ee.util.csspecific.collections.ADMap<string, com.alvirel.ee.util.csspecific.collections.ADHashSet<long?>> deletedEntityTypeVsIdSet)
        {
            // handle bt deletions
            var deletedBTSet = deletedEntityTypeVsIdSet.get(com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant<com.alvirel.ee.controller.api.constants.EntityType>(11, com.alvirel.ee.controller.api.constants.EntityType.BUSINESS_TRANSACTION));
            if (deletedBTSet != null)
            {
                var btRegistry = GetTransactionMonitor().getTransactionRegistry();
                foreach (var id in deletedBTSet)
                {
                    var btToUnRegister = btRegistry.getBusinessTransactionForID(id);
                    if (btToUnRegister != null)
                    {
                        // Removal is keyed by internal name and entry point type, so the id is
                        // used only to find the BT.
                        btRegistry.removeTransaction(btToUnRegister.getInternalName(), btToUnRegister.getEntryPointType());
                    }
                }
                if (deletedBTSet != null && deletedBTSet.Count > 0)
                {
                    resetOverflow = true; // reset overflow timer
                }
            }

            return resetOverflow;
        }

        /// <summary>
        /// Looks up service endpoint deletions under the name for their entity type and passes the
        /// result on unchecked.
        /// </summary>
        private void handleDeletedServiceEndpoints(com.alvirel.ee.util.csspecific.collections.ADMap<string, com.alvirel.ee.util.csspecific.collections.ADHashSet<long?>> deletedEntityTypeVsIdSet)
        {
            var deletedServiceEndpointIdsSet = deletedEntityTypeVsIdSet.get(com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant<com.alvirel.ee.controller.api.constants.EntityType>(55, com.alvirel.ee.controller.api.constants.EntityType.SERVICE_END_POINT));
            this.serviceEndpointRegistry.unregisterServiceEndpoint(deletedServiceEndpointIdsSet);
        }

        /// <summary>
        /// Deleted stack trace ids go to two places: the error processor's stack trace
        /// unregistration and the agent error processor's id unregistration.
        /// </summary>
        private void handleDeleteStacktraceADDs(com.alvirel.ee.util.csspecific.collections.ADMap<string, com.alvirel.ee.util.csspecific.collections.ADHashSet<long?>> deletedEntityTypeVsIdSet)
        {
            // stacktrace config deleted
            var addIdSet = deletedEntityTypeVsIdSet.get(com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant<com.alvirel.ee.controller.api.constants.EntityType>(39, com.alvirel.ee.controller.api.constants.EntityType.STACK_TRACE));
            var errorMonitor = GetTransactionMonitor().getErrorMonitor();
            var agentErrorProcessor = errorMonitor.getErrorRegistry().getAgentErrorProcessor();
            errorMonitor.getErrorRegistry().getErrorProcessor().unregisterStacktraceADDs(addIdSet);
            agentErrorProcessor.unregisterAddIds(addIdSet);
        }

        /// <summary>
        /// Deleted error-configuration ids go to both processors, mirroring the stack trace case
        /// above.
        /// </summary>
        private void handleDeleteErrorADDs(com.alvirel.ee.util.csspecific.collections.ADMap<string, com.alvirel.ee.util.csspecific.collections.ADHashSet<long?>> deletedEntityTypeVsIdSet)
        {
            // handle error configuration deletions
            var addIdSet = deletedEntityTypeVsIdSet.get(com.alvirel.ee.util.enums.EnumHelper.getNameForEnumConstant<com.alvirel.ee.controller.api.constants.EntityType>(18, com.alvirel.ee.controller.api.constants.EntityType.ERROR));
            var errorMonitor = GetTransactionMonitor().getErrorMonitor();
            var agentErrorProcessor = errorMonitor.getErrorRegistry().getAgentErrorProcessor();
            errorMonitor.getErrorRegistry().getErrorProcessor().unregisterErrorADDs(addIdSet);
            agentErrorProcessor.unregisterAddIds(addIdSet);
        }

        /// <summary>
        /// A non-null BT list replaces the registry's transactions as a whole and records the
        /// list's timestamp. A null list leaves both unchanged.
        /// </summary>
        private void updateAllKnownBTsRegistry(IAppAgentConfigurationRequest serviceConfigData)
        {
            var kbts = serviceConfigData.getBusinessTransactions();
            if (kbts != null)
            {
                this.knownTransactionsTimestamp = serviceConfigData.getBusinessTransactionsTimestamp();
                logger.Debug("Setting Transactions for BT Registry");
                this.GetTransactionMonitor().getTransactionRegistry().setTransactions(kbts);
            }
        }

        /// <summary>
        /// Runs only when gatherer configs arrived and neither BT configuration section did. When
        /// either BT section was present, the BTs already went through updateBtFromConfig earlier
        /// in this same response.
        /// </summary>
        private void updateAllBTsAndCachesForDataGatherer(com.alvirel.ee.rest.controller.request.DataGathererConfigs dataGathererConfig, com.alvirel.ee.rest.controller.request.BTConfigurations btSlaConfiguration, com.alvirel.ee.rest.controller.request.BTConfigurations btSlaNonOriginatingConfiguration)
        {
            if (dataGathererConfig != null && btSlaConfiguration == null
                    && btSlaNonOriginatingConfiguration == null)
            {
                this.btConfigUpdateHandler.updateAllBTsAndCachesForGathererUpdate(this.GetTransactionMonitor().getTransactionRegistry());
            }
        }

        /// <summary>
        /// Applies BT configurations for non-originating transactions to the registry. Unlike the
        /// originating path, it does not touch EUM or dev-mode settings. The section is returned
        /// for the gatherer check.
        /// </summary>
        private com.alvirel.ee.rest.controller.request.BTConfigurations updateNonOriginatingBTConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {
            var btSlaNonOriginatingConfiguration = serviceConfigData.getNonOriginatingBTConfiguration();
            if (btSlaNonOriginatingConfiguration != null)
            {
                this.nonOriginatingSLATimestamp = btSlaNonOriginatingConfiguration.getTimestamp();
                var btIdVsSLA = btSlaNonOriginatingConfiguration.getConfigurations();
                if (logger.IsTraceEnabled) logger.Trace($"Non originating SLA Configuration from controller [{btIdVsSLA}] -  timestamp [{this.nonOriginatingSLATimestamp}]");
                this.btConfigUpdateHandler.updateBtFromConfig(this.GetTransactionMonitor().getTransactionRegistry(), btIdVsSLA);
            }

            return btSlaNonOriginatingConfiguration;
        }

        /// <summary>
        /// Besides updating the registry, the originating BT configurations also drive EUM
        /// injection and dev-mode settings. The section object is returned, and may be null, for
        /// the gatherer check.
        /// </summary>
        private com.alvirel.ee.rest.controller.request.BTConfigurations updateBTConfigurations(IAppAgentConfigurationRequest serviceConfigData)
        {
            var btSlaConfiguration = serviceConfigData.getBTConfigurations();
            if (btSlaConfiguration != null)
            {
                this.slaConfigTimestamp = btSlaConfiguration.getTimestamp();
                var btIdVsSLA = btSlaConfiguration.getConfigurations();
                if (logger.IsTraceEnabled) logger.Trace($"SLA Configuration from controller [{btIdVsSLA}] -  timestamp [{this.slaConfigTimestamp}]");
                this.btConfigUpdateHandler.updateBtFromConfig(this.GetTransactionMonitor().getTransactionRegistry(), btIdVsSLA);
                this.updateEUMConfiguration(btIdVsSLA);
                this.GetTransactionMonitor().getDevModeConfigHandler().updateDevModeConfiguration(btIdVsSLA);
            }

            return btSlaConfiguration;
        }

        /// <summary>
        /// Applies gatherer definitions and notifies the BCI fixer only when the section is
        /// present. The returned value tells the caller whether a gatherer update happened.
        /// </summary>
        private com.alvirel.ee.rest.controller.request.DataGathererConfigs applyDataGathererConfig(IAppAgentConfigurationRequest serviceConfigData)
        {
            var dgConfig = serviceConfigData.getDataGathererConfigurations();
            if (dgConfig != null)
            {
                this.gathererConfigTimestamp = dgConfig.getTimestamp();
                this.gathererConfig.applyGatherers(dgConfig.getDataGathererConfigs());
                this.bciFixerService.rulesChanged();
            }
            return dgConfig;
        }

        /// <summary>
        /// Called on every response. The map of unresolved backend call info, keyed by id, is
        /// passed through as it is, whether or not it is null.
        /// </summary>
        private void updateAlreadyRegisteredBackends(IAppAgentConfigurationRequest serviceConfigData)
        {
            BackendRegistrationDelegate registrationDelegate = GetTransactionMonitor().getTransactionRegistry().getBackendRegistrationDelegate();
            com.alvirel.ee.util.csspecific.collections.ADMap<long?, com.alvirel.ee.controller.api.dto.NodeResolutionInfo> idNodeResolutionInfoMap = serviceConfigData.getUnResolvedBackendCallInfosMap();
            registrationDelegate.updateAlreadyRegisteredBackends(idNodeResolutionInfoMap);
        }

        /// <summary>
        /// Needs both a federation config and service support for federated correlation. When
        /// support is off, the stored timestamp keeps its old value, initially -1, so later
        /// requests keep reporting that old stamp.
        /// </summary>
        private void updateFederationConfig(IAppAgentConfigurationRequest serviceConfigData)
        {
            var federationFriendsConfig = serviceConfigData.getFederationConfig();
            if (federationFriendsConfig != null && this.transactionMonitoringService.get().isSupportFederatedCorrelation())
            {
                this.federationConfigTimestamp = federationFriendsConfig.getTimestamp();
                if (logger.IsDebugEnabled) logger.Debug($"Federation Friends Config from controller [{federationFriendsConfig}]  -  timestamp [{this.federationConfigTimestamp}]");
                this.GetTransactionMonitor().updateFederatedFriendAccountGuidsSet(federationFriendsConfig.getFederatedFriendAccountKeys());
            }
        }

        /// <summary>
        /// Applies log appender configs only when the analytics config, its log analytics part and
        /// the appender list are all non-null. The timestamp comes from the response itself, not
        /// from the config object.
        /// </summary>
        private void setLogAnalyticsConfigs(IAppAgentConfigurationRequest serviceConfigData)
        {
            var analyticsConfig = serviceConfigData.getAnalyticsConfig();
            if (analyticsConfig != null)
            {
                var logAnalyticsConfig = analyticsConfig.getLogAnalyticsConfig();
                if (logAnalyticsConfig != null && logAnalyticsConfig.getLogAppenderConfigs() != null)
                {
                    this.analyticsConfigTimestamp = serviceConfigData.getAnalyticsConfigTimestamp();
                    if (logger.IsDebugEnabled) logger.Debug($"Log Analytics Config from controller [{logAnalyticsConfig}]");
                    this.GetTransactionMonitor().setLogAppenderConfigs(logAnalyticsConfig.getLogAppenderConfigs());
                }
            }
        }

        /// <summary>
        /// Sets the BTs with log GUID injection enabled when the config objects are non-null,
        /// taking the timestamp from the response.
        /// </summary>
        private void setLogGuid(IAppAgentConfigurationRequest serviceConfigData)
        {
            var logGuidInjectionEnabledBTsInfo = serviceConfigData.getLogGuidInjectionEnabledBTs();
            if (logGuidInjectionEnabledBTsInfo != null && logGuidInjectionEnabledBTsInfo.getConfigObjects() != null)
            {
                logGuidInjectionConfigTimestamp = serviceConfigData.getLogGuidInjectionEnabledBTsTimestamp();
                if (logger.IsDebugEnabled) logger.Debug($"Guid injection enabled  BTs from controller [{logGuidInjectionEnabledBTsInfo.getConfigObjects()}]");
                this.GetTransactionMonitor().setLogGuidInjectionBTs(logGuidInjectionEnabledBTsInfo.getConfigObjects());
            }
        }

        /// <summary>
        /// Same null checks as the log GUID case: analytics-enabled BTs and their timestamp are
        /// applied together or not at all.
        /// </summary>
        private void setAnalyticsBusinessTransactions(IAppAgentConfigurationRequest serviceConfigData)
        {
            var analyticsEnabledBTsInfo = serviceConfigData.getAnalyticsEnabledBTs();
            if (analyticsEnabledBTsInfo != null && analyticsEnabledBTsInfo.getConfigObjects() != null)
            {
                this.analyticsEnabledBTConfigTimestamp = serviceConfigData.getAnalyticsEnabledBTsTimestamp();
                if (logger.IsDebugEnabled) logger.Debug($"Analytics BTs from controller [{analyticsEnabledBTsInfo.getConfigObjects()}]");
                this.GetTransactionMonitor().setAnalyticsBusinessTransactions(analyticsEnabledBTsInfo.getConfigObjects());
            }
        }

        /// <summary>
        /// Background BTs and their timestamp are applied only when the config object list is
        /// present.
        /// </summary>
        private void setBackgroundBusinessTransactions(IAppAgentConfigurationRequest serviceConfigData)
        {
            var backgroundTransactionsInfo = serviceConfigData.getBackgroundTransactions();
            if (backgroundTransactionsInfo != null && backgroundTransactionsInfo.getConfigObjects() != null)
            {
                this.backgroundTransactionsConfigTimestamp = serviceConfigData.getBackgroundTransactionsTimestamp();
                if (logger.IsDebugEnabled) logger.Debug($"Background BTs from controller [{backgroundTransactionsInfo.getConfigObjects()}]");
                this.GetTransactionMonitor().setBackgroundBusinessTransactions(backgroundTransactionsInfo.getConfigObjects());
            }
        }

        /// <summary>
        /// A non-null excludes list is applied and the result is true, which requests an overflow
        /// counter reset later in serviceConfigChanged.
        /// </summary>
        private bool setExcludedBusinessTransactions(IAppAgentConfigurationRequest serviceConfigData)
        {
            var resetOverflow = false;
            // update excluded BTs on every refresh
            var excludedBTs = serviceConfigData.getBTNameExcludes();
            if (excludedBTs != null)
            {
                if (logger.IsDebugEnabled) logger.Debug($"Excludes got from controller [{excludedBTs}]");
                this.GetTransactionMonitor().setExcludedBusinessTransactions(excludedBTs);
                resetOverflow = true;
            }

            return resetOverflow;
        }

        /// <summary>
        /// Tags the document with the controller host, port and GUID, then records its time-stamp
        /// attribute. In test mode the timestamp is still recorded, but the local transaction
        /// configuration is not updated.
        /// </summary>
        private void updateLocalTransactionConfig(Document txConfigDoc)
        {
            if (txConfigDoc != null)
            {
                // tag xml document with controller connection info
                TransactionsConfigOperator.tagWithControllerConnectionInfo(txConfigDoc, this.configManager.getIConfigChannel().getControllerHost(), this.configManager.getIConfigChannel().getControllerPort(), this.configManager.getIConfigChannel().getControllerGUID());
                var txConfigElement = txConfigDoc.getDocumentElement();
                this.txDefinitionTimeStamp = com.alvirel.ee.util.xml.XMLParseUtility.safeParseLongValue(txConfigElement, "time-stamp");
                if (logger.IsTraceEnabled) logger.Trace($"BT configuration gotten from controller [{com.alvirel.ee.util.xml.XMLWriter.safeGetStringRepresentationForElement(txConfigElement)}- time stamp [{this.txDefinitionTimeStamp}]");
                // The attribute is removed only after it has been read, so the element handed to
                // the updater does not carry it.
                txConfigElement.removeAttribute("time-stamp");

                if (!this.GetTransactionMonitor().isTestMode())
                {
                    logger.Trace("Updating local transaction configuration");
                    this.updateTransactionDefinitionConfig(txConfigElement);
                }
                else
                {
                    logger.Info("Not updating local transactions.xml in test mode.");
                }
            }
        }

        /// <summary>
        /// Reconfiguration is bracketed by start and finish calls. Every BT id in the configuration
        /// map is reconfigured with its EUM-enabled flag.
        /// </summary>
        private void updateEUMConfiguration(com.alvirel.ee.util.csspecific.collections.ADMap<long?, com.alvirel.ee.rest.controller.request.BTConfiguration> btIdVsSLA)
        {
            var injectionTracker = AgentEUMConfiguration.getInstance().getInjectionTracker();
            injectionTracker.startReconfigure();
            foreach (var id in btIdVsSLA.Keys)
            {
                var sla = btIdVsSLA.get(id);
                injectionTracker.reconfigureTransaction(id, sla.isEnabledForEUM());
            }

            injectionTracker.finishReconfigure();
        }

        /// <summary>
        /// Groups match configs by entry point type, then calls each type's delegate: reconfigure
        /// if it has started, configure if it has not. Types with no delegate are skipped. A null
        /// or empty array makes no delegate calls at all, unlike the definitions path.
        /// </summary>
        private void updateServiceEndpointMatchConfig(com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointMatchConfig[] serviceEndpointMatchConfigs)
        {
            logger.Info($"Received Service Endpoint Match Config >> \n{com.alvirel.ee.util.collections.ArrayUtilsHelper.arrayOfCustomObjectsToString(serviceEndpointMatchConfigs)}");
            if (serviceEndpointMatchConfigs != null && serviceEndpointMatchConfigs.Length != 0)
            {
                // Only entry point types that occur in the input get a key, so only those
                // delegates are called.
                var entryPointVsMatchConfigurations = new com.alvirel.ee.util.csspecific.collections.ADHashMap<String, IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointMatchConfig>>();

                foreach (var matchConfig in serviceEndpointMatchConfigs)
                {
                    var entryPointType = matchConfig.getEntryPointTypeString();
                    IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointMatchConfig> matches = entryPointVsMatchConfigurations.get(entryPointType);
                    if (matches == null)
                    {
                        // Each list starts with a capacity of one and grows as more configs share
                        // the same type.
                        matches = new List<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointMatchConfig>(1);
                        entryPointVsMatchConfigurations.put(entryPointType, matches);
                    }

                    matches.Add(matchConfig);
                }

                var entryPointTypes = entryPointVsMatchConfigurations.Keys;
                foreach (var entryPointType in entryPointTypes)
                {
                    var seMatchConfigs = entryPointVsMatchConfigurations.get(entryPointType);
                    var seEntryPointDelegate = TransactionMonitoringService.getEntryPointDelegate(entryPointType);
                    if (seEntryPointDelegate == null)
                    {
                        continue;
                    }
                    if (seEntryPointDelegate.isStarted())
                    {
                        seEntryPointDelegate.reconfigureServiceEndpointMatchConfig(seMatchConfigs);
                    }
                    else
                    {
                        seEntryPointDelegate.configureServiceEndpointMatchConfig(seMatchConfigs);
                    }
                }
            }
        }

        /// <summary>
        /// Both maps are pre-seeded with every supported entry point type. As a result, every
        /// delegate that exists receives two lists, which may be empty, even when the response has
        /// no definitions.
        /// </summary>
        private void updateServiceEndpointDefinition(com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition[] serviceEndpointDefinitions)
        {
            logger.Info($"Received Service End Point Definitions >> \n{com.alvirel.ee.util.collections.ArrayUtilsHelper.arrayOfCustomObjectsToString(serviceEndpointDefinitions)}");

            var entryPointVsServiceEndpointDefinitionMap = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>>();
            var entryPointVsServiceEndpointExcludeRuleMap = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>>();

            // The supported type list fixes both the map keys and the delegates called, so
            // definitions for other types can only be placed if their type appears here.
            var entryPointTypeList = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointTypeHelper.getSupportedServiceEndpointTransactionEntryPointTypes();
            foreach (var entryPointType in entryPointTypeList)
            {
                entryPointVsServiceEndpointDefinitionMap.put(entryPointType, new List<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>());
                entryPointVsServiceEndpointExcludeRuleMap.put(entryPointType, new List<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>());
            }

            // Splits the definitions into include and exclude lists per type; the seeded keys must
            // exist before this call.
            this._separateServiceEndpointDefs(entryPointVsServiceEndpointDefinitionMap, entryPointVsServiceEndpointExcludeRuleMap, serviceEndpointDefinitions);

            foreach (var entryPointType in entryPointTypeList)
            {
                var seEntryPointDelegate = TransactionMonitoringService.getEntryPointDelegate(entryPointType);
                var serviceEndpoints = entryPointVsServiceEndpointDefinitionMap.get(entryPointType);
                var excludedServiceEndpoints = entryPointVsServiceEndpointExcludeRuleMap.get(entryPointType);

                if (seEntryPointDelegate != null)
                {
                    // A started delegate is reconfigured and an unstarted one is configured, in
                    // both cases with its include list before its exclude list.
                    if (seEntryPointDelegate.isStarted())
                    {
                        seEntryPointDelegate.reconfigureServiceEndPoints(serviceEndpoints);
                        seEntryPointDelegate.reconfigureExcludedServiceEndPoints(excludedServiceEndpoints);
                    }
                    else
                    {
                        seEntryPointDelegate.configureServiceEndPoints(serviceEndpoints);
                        seEntryPointDelegate.configureExcludedServiceEndpoints(excludedServiceEndpoints);
                    }
                }
            }
        }

        /// <summary>
        /// Each definition goes to the exclude map if its match point rule is excluded, otherwise
        /// to the include map. The maps must already contain a list for every type the definitions
        /// use.
        /// </summary>
        private void _separateServiceEndpointDefs(com.alvirel.ee.util.csspecific.collections.ADMap<string, IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>> sepDefinitionMap, com.alvirel.ee.util.csspecific.collections.ADMap<string, IList<com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>> sepExcludeRuleMap, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition[] serviceEndpointDefinitions)
        {
            if (serviceEndpointDefinitions != null && serviceEndpointDefinitions.Length != 0)
            {
                foreach (var serviceEndpointDefinition in serviceEndpointDefinitions)
                {
                    var entryPointType = serviceEndpointDefinition.getEntryPointTypeString();
                    if (serviceEndpointDefinition.getMatchPointRule().isExcluded())
                    {
                        sepExcludeRuleMap.get(entryPointType).Add(serviceEndpointDefinition);
                    }
                    else
                    {
                        sepDefinitionMap.get(entryPointType).Add(serviceEndpointDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the new definitions through an updater bound to the service's transaction config
        /// file path. Each delegate gets its own configuration object built from the result. An
        /// exception is logged, and any delegates after the failing one are not reached.
        /// </summary>
        private void updateTransactionDefinitionConfig(Element txDefinitionConfigElement)
        {
            var configUpdater = new TransactionConfigUpdater(this.transactionMonitoringService.get().getTransactionConfigFilePath());
            try
            {
                var newTxConfig = configUpdater.updateConfiguration(txDefinitionConfigElement);
                foreach (var entryPointDelegate in TransactionMonitoringService.getEntryPointDelegates().getAllValues())
                {
                    if (entryPointDelegate != null)
                    {
                        // Delegates that have already started are reconfigured, while unstarted
                        // ones receive their first configuration.
                        if (entryPointDelegate.isStarted())
                        {
                            entryPointDelegate.reconfigure(new XMLEntryPointConfiguration(newTxConfig));
                        }
                        else
                        {
                            entryPointDelegate.configure(new XMLEntryPointConfiguration(newTxConfig));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Warn(e, "Error configuring entry point delegate ");
            }
        }

        /// <summary>
        /// Returns the same injected instance that applyDataGathererConfig updates.
        /// </summary>
        public virtual DataGathererConfiguration getDataGathererConfiguration()
        {
            return this.gathererConfig;
        }

        /// <summary>
        /// Called once all services have started; it applies the built-in exit point rules,
        /// separately from any custom rules delivered in responses.
        /// </summary>
        public virtual void allServicesStarted()
        {
            logger.Info("Applying out of the box exit point rules");
            this.exitPointRuleApplier.applyOOTBRules();
        }

    }

}
