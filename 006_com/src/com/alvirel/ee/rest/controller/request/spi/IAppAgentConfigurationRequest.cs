/*
 * Configuration request for an app agent. It extends IAgentRequest, so it is sent through
 * sendRequest. For most configuration areas it pairs a timestamp setter with a getter for that
 * area's object: IP and transaction config, BT config, application config, data and info point
 * gatherers, custom exit points, cache and memory, agent operations, background transactions, JMX,
 * service endpoints, process snapshots, hotspots, analytics, federation and async transactions. It
 * also carries node identity for registration, a re-registration ticket, VM and environment facts,
 * and one-way flags for a full update, the first registration attempt and ephemeral nodes.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.jmx;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.rest.controller.request.spi
{
    public interface IAppAgentConfigurationRequest : IAgentRequest
    {
        /// <summary>
        /// Timestamp for the IP configuration area, whose content comes back through
        /// getBinaryIPConfig or the obsolete string getter.
        /// </summary>
        void setIPConfigurationTimeStamp(long timeStamp);

        MachinesIPPortConfig getBinaryIPConfig();

        /// <summary>
        /// Obsolete, so each use compiles with a warning; the typed MachinesIPPortConfig form comes
        /// from getBinaryIPConfig.
        /// </summary>
        [System.Obsolete]
        string getIPConfig();

        void setExitCallInfoRequest(AppAgentExitCallInfo exitCallInfo);

        AppAgentExitCallInfo getExitCallInfoResponse();

        /// <summary>
        /// Timestamp for transaction configuration; match points come back as one string and BT
        /// name excludes as an ADHashSet.
        /// </summary>
        void setTransactionConfigurationTimeStamp(long timeStamp);

        string getMatchPointConfigurations();

        ADHashSet<ExcludedBT> getBTNameExcludes();

        string getMachineID();

        string getComponentID();

        string getApplicationID();

        void setApplicationID(string applicationID);

        string getServerID();
        string getVendorId();

        /// <summary>
        /// Same signature as IAgentRequest.getAccountKey, so one implementing method satisfies both
        /// declarations.
        /// </summary>
        string getAccountKey();

        bool isFullConfigUpdateRequested();

        /// <summary>
        /// Takes no argument, so through this interface the flag can be set but never cleared;
        /// isFullConfigUpdateRequested reads it.
        /// </summary>
        void setFullConfigUpdateRequested();

        bool isAppAgentReregistrationRequested();

        /// <summary>
        /// The ticket has both a getter and a setter, while isAppAgentReregistrationRequested has
        /// no setter here.
        /// </summary>
        ReregisterNodeTicket getReregisterNodeTicket();

        void setReregisterNodeTicket(ReregisterNodeTicket ticket);

        /// <summary>
        /// Same one-way shape as setFullConfigUpdateRequested, read back through
        /// isInitialAgentRegistrationAttempt.
        /// </summary>
        void setInitialAgentRegistrationAttempt();

        bool isInitialAgentRegistrationAttempt();

        bool hasInitializationInfo();

        /// <summary>
        /// Host info and a node-local unique id are supplied together in one call.
        /// </summary>
        void setHostIdentifyingInfo(string hostInfo, string nodeUniqueLocalId);

        void setInstallDir(string installDir);

        void setApplicationName(string applicationName);

        void setApplicationComponentName(string applicationComponentName);

        void setApplicationComponentNodeName(string applicationComponentNodeName);

        /// <summary>
        /// AgentType is nullable here, so the signature accepts null.
        /// </summary>
        void setAgentType(AgentType? agentType);

        void setForceAgentRegistrationConfig(bool force);

        void setAgentVersion(string version);

        void setServerVersion(string version);

        /// <summary>
        /// BT configurations and non-originating BT configurations each have their own timestamp
        /// and their own getter below.
        /// </summary>
        void setBTConfigTimestamp(long timeStamp);

        void setBTConfigNonOriginatingTimestamp(long timeStamp);

        BTConfigurations getBTConfigurations();

        BTConfigurations getNonOriginatingBTConfiguration();

        // Application Configurations
        ApplicationConfiguration getApplicationConfiguration();

        void setApplicationConfigTimestamp(long timestamp);

        long getApplicationConfigTimestamp();

        NodeProperties getNodeProperties();

        void setNodeProperties(NodeProperties properties);

        void setDataGathererConfigTimestamp(long timestamp);

        DataGathererConfigs getDataGathererConfigurations();

        void setInfoPointGathererConfigTimestamp(long timestamp);

        InfoPointGathererConfigs getInfoPointGathererConfigurations();

        ErrorConfiguration getErrorConfig();

        StallConfiguration getStallConfig();

        /// <summary>
        /// The result is nullable, so callers must handle the case where no instrumentation level
        /// is present.
        /// </summary>
        System.Nullable<InstrumentationLevel> getInstrumentationLevel();

        void setCustomExitPointDefTimestamp(long ts);

        CustomExitPointDefinitons getCustomExitPointDefinitons();

        void setCacheConfigurationInfoTimestamp(long timestamp);

        void setMemoryConfigurationInfoTimestamp(long timestamp);

        CacheConfigurationInfo getCacheConfigurationInfo();

        MemoryConfigurationInfo getMemoryConfigurationInfo();

        ApplicationDiagnosticDataInfo getApplicationDiagnosticDataInfo();

        AppAgentOperationInfo getAppAgentOperationInfo();

        void setAppAgentOperationInfoTimestamp(long timestamp);

        long getAppAgentOperationInfoTimestamp();

        /// <summary>
        /// Reports a status per operation id; the key and value types are both nullable.
        /// </summary>
        void setAppAgentOperationStatus(ADMap<long?, AppAgentOperationStatus?> opIdVsStatus);

        /// <summary>
        /// Nested map from a nullable long to a map of nullable longs to string arrays.
        /// </summary>
        ADMap<long?, ADMap<long?, string[]>> getBTRuleDiagnosticSessions();

        /// <summary>
        /// Background transaction ids come wrapped in LatestConfigChangeInfo, with a separate
        /// timestamp getter and setter.
        /// </summary>
        LatestConfigChangeInfo<ADHashSet<long?>> getBackgroundTransactions();

        long getBackgroundTransactionsTimestamp();

        ADMap<long?, NodeResolutionInfo> getUnResolvedBackendCallInfosMap();

        ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> getBusinessTransactions();

        void setBackgroundTransactionsTimestamp(long timestamp);

        /// <summary>
        /// Values are untyped object arrays, so readers must know each element's type.
        /// </summary>
        ADMap<long?, object[]> getOnDemandDiagnosticSessions();

        void setVmStartupOptions(string[] vmStartupOptions);

        void setVmSystemProperties(NameValuePair[] vmSystemProperties);

        void setEnvironmentVariables(NameValuePair[] environmentVariables);

        void setNodeMetaInfo(NameValuePair[] nodeMetaInfo);

        /// <summary>
        /// Deleted entities grouped by string key, each holding a set of nullable long ids.
        /// </summary>
        ADMap<string, ADHashSet<long?>> getDeletedEntities();


        /// <summary>
        /// The setter and getter of this timestamp have different names: setJMXConfigTimeStamp and
        /// getJMXTimeStamp; getJMXConfig and getUpdatedJMXConfig return separate rule arrays.
        /// </summary>
        void setJMXConfigTimeStamp(long timeStamp);

        long getJMXTimeStamp();

        void setJMXDomains(string[] domains);

        JMXMetricRule[] getJMXConfig();

        JMXMetricRule[] getUpdatedJMXConfig();

        void setReuseNodeName(string prefix);

        string getAccountEdition();

        string getControllerVersion();

        string getControllerProfile();

        EUMConfiguration getEUMConfiguration();

        void setAccountProfileTimestamp(long timestamp);

        AccountProfile getAccountProfile();

        /// <summary>
        /// Untyped payload map from string to object, which can be both read and replaced.
        /// </summary>
        ADMap<string, object> getPayload();

        void setPayload(ADMap<string, object> payload);

        ICollection<ApplicationDiagnosticData> getThreadTasks();

        void setAutoResolution(bool autoResolution);

        bool isAutoResolution();

        bool isStopAgentFromReporting();

        int getMaxMetricNameLength();

        void setServiceEndPointConfigurationsTimeStamp(long timeStamp);

        ServiceEndpointDefinition[] getServiceEndPointDefinitions();

        ServiceEndpointMatchConfig[] getServiceEndpointMatchConfigs();

        ProcessSnapshotNodeRequest[] getProcessSnapshotRequests();

        long getServiceEndPointConfigurationsTimeStamp();

        /// <summary>
        /// Process snapshot and hotspot members interleave, and each timestamp setter has its
        /// getter a few lines below.
        /// </summary>
        void setProcessSnapshotRequestsTimeStamp(long timeStamp);
        void setHotspotConfiguration(string hotspotConfig);
        string getHotspotConfiguration();

        void setHotspotConfigurationTimeStamp(long timestamp);
        long getHotspotConfigurationTimeStamp();
        long getProcessSnapshotRequestsTimeStamp();

        string getAccountGUID();

        string getControllerGUID();

        void setAnalyticsConfig(AnalyticsConfig config);

        AnalyticsConfig getAnalyticsConfig();

        long getAnalyticsConfigTimestamp();

        void setAnalyticsConfigTimestamp(long timestamp);

        FederationFriendsConfig getFederationConfig();

        void setFederationConfig(FederationFriendsConfig config);

        long getFederationConfigTimestamp();

        void setFederationConfigTimestamp(long timestamp);

        /// <summary>
        /// Whether federation config exists is a bool kept apart from the config object and its
        /// timestamp.
        /// </summary>
        void setFederationConfigExists(bool federationConfigExists);

        bool doesFederationConfigExists();

        AnalyticsDynamicServiceConfig getAnalyticsDynamicServiceConfig();

        void setAnalyticsDynamicServiceConfig(AnalyticsDynamicServiceConfig config);

        long getAnalyticsDynamicServiceConfigTimestamp();

        void setAnalyticsDynamicServiceConfigTimestamp(long timestamp);

        AnalyticsBTTypeConversionConfigs getAnalyticsBTTypeConversionConfig();

        void setAnalyticsBTTypeConversionConfig(AnalyticsBTTypeConversionConfigs config);

        long getAnalyticsBTTypeConversionConfigTimestamp();

        void setAnalyticsBTTypeConversionConfigTimestamp(long timestamp);

        LatestConfigChangeInfo<ADHashSet<long?>> getAnalyticsEnabledBTs();

        LatestConfigChangeInfo<ADHashSet<long?>> getLogGuidInjectionEnabledBTs();

        void setLogGuidInjectionEnabledBTs(LatestConfigChangeInfo<ADHashSet<long?>> logGuidInjectionEnabledAnalyticsBTs);

        long getAnalyticsEnabledBTsTimestamp();

        long getLogGuidInjectionEnabledBTsTimestamp();

        void setAnalyticsEnabledBTsTimestamp(long timestamp);

        /// <summary>
        /// This timestamp is set here but read through getLogGuidInjectionEnabledBTsTimestamp.
        /// </summary>
        void setLogGuidInjectionTimestamp(long timestamp);

        bool isCrossAppResolutionEnabled();

        void setBusinessTransactionsTimestamp(long timestamp);

        long getBusinessTransactionsTimestamp();

        int getDiscoveredBTLimit();

        void setAnalyticsDataGathererConfigTimestamp(long timestamp);

        DataGathererConfigs getAnalyticsDataGathererConfigurations();

        bool isAgentDisabled();

        AsyncTransactionConfigs getAsyncTransactionConfigs();

        void setAsyncTransactionConfigChangeTimeStamp(long asyncTransactionConfigChangeTimeStamp);

        /// <summary>
        /// Takes no argument and returns nothing, so the caller gets no status from this call.
        /// </summary>
        void markComplete();

        /// <summary>
        /// Takes feature names mapped to nullable bool flags.
        /// </summary>
        void addOrUpdateSupportedFeatures(ADMap<string, bool?> agentSupportedFeatures);

        /// <summary>
        /// No member in this interface undoes it; isEphemeral reads it.
        /// </summary>
        void markEphemeral();

        bool isEphemeral();
    }
}
