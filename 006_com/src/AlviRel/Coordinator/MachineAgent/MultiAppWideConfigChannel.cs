/*
 * Polls the controller for app-wide configuration of several applications at once and feeds each
 * section into the agent's configuration singletons. The constructor seeds per-application
 * timestamp maps with -1, and the per-tier maps start empty. UpdateConfig copies these timestamps
 * into the request, sends it and validates the reply. It then runs the Get methods; each records
 * fresh timestamps from the response, converts its section to XML and hands the result to a
 * matching Update method. The next UpdateConfig call sends these updated maps, so the timestamps
 * carry state from one poll to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Log;
using AlviRel.Utils.Communication;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace AlviRel.Coordinator.MachineAgent
{
    class MultiAppWideConfigChannel {

        private readonly string _controllerHost;
        private readonly int _controllerPort;
        private readonly string _machineId;
        private readonly string _agentVersion;
        /// <summary>
        /// Enumerated again by every call, so it should yield the same names each time; every
        /// timestamp lookup relies on the constructor having seeded each of those names.
        /// </summary>
        private readonly IEnumerable<string> _appNames;

        /// <summary>
        /// Scalar timestamps per application, one map per config section; they start at -1 and are
        /// overwritten whenever a response carries that section for that application.
        /// </summary>
        private readonly ADMap<string, long?> _appNamesVsApplicationTimestamps;
        private readonly ADMap<string, long?> _appNamesVsDataGathererConfigurationTimestamps;
        private readonly ADMap<string, long?> _appNamesVsInfoPointGathererConfigurationTimestamps;
        private readonly ADMap<string, long?> _appNamesVsAsyncTransactionConfigsTimestamps;
        /// <summary>
        /// Per-tier timestamps nested under each application. Entries here are only ever added or
        /// overwritten, never removed, so a tier that stops appearing in responses keeps its last
        /// timestamp.
        /// </summary>
        private readonly ADMap<string, ADMap<string, long?>> _appNamesVsTransactionConfigurationTimeStampsByTier;
        private readonly ADMap<string, ADMap<string, long?>> _appNamesVsCustomExitPointDefTimestampsByTier;
        private readonly ADMap<string, ADMap<string, long?>> _appNamesVsServiceEndpointsTimestampsByTier;

        public MultiAppWideConfigChannel(string controllerHost, int controllerPort, IEnumerable<string> applicationNames, string machineId, string agentVersion)
        {
            _controllerHost = controllerHost;
            _controllerPort = controllerPort;
            
            _machineId = machineId;
            _agentVersion = agentVersion;
            _appNames = applicationNames;

            _appNamesVsApplicationTimestamps = new ADHashMap<string, long?>();
            _appNamesVsDataGathererConfigurationTimestamps = new ADHashMap<string, long?>();
            _appNamesVsInfoPointGathererConfigurationTimestamps = new ADHashMap<string, long?>();
            _appNamesVsAsyncTransactionConfigsTimestamps = new ADHashMap<string, long?>();
            _appNamesVsTransactionConfigurationTimeStampsByTier = new ADHashMap<string, ADMap<string, long?>>();
            _appNamesVsCustomExitPointDefTimestampsByTier = new ADHashMap<string, ADMap<string, long?>>();
            _appNamesVsServiceEndpointsTimestampsByTier = new ADHashMap<string, ADMap<string, long?>>();
            // Every application gets an entry in all seven maps up front, which is what lets
            // UpdateConfig read .Value and the Get methods call put on the inner tier maps without
            // null checks.
            foreach (var appName in _appNames)
            {
                _appNamesVsApplicationTimestamps.put(appName, -1L);
                _appNamesVsDataGathererConfigurationTimestamps.put(appName, -1L);
                _appNamesVsInfoPointGathererConfigurationTimestamps.put(appName, -1L);
                _appNamesVsAsyncTransactionConfigsTimestamps.put(appName, -1L);
                _appNamesVsTransactionConfigurationTimeStampsByTier.put(appName, new ADHashMap<string, long?>());
                _appNamesVsCustomExitPointDefTimestampsByTier.put(appName, new ADHashMap<string, long?>());
                _appNamesVsServiceEndpointsTimestampsByTier.put(appName, new ADHashMap<string, long?>());
            }
            
        }

        public ADHashMap<string, AgentAppWideConfigurationRequestTimestamps> UpdateConfig(ILogger logger) {
            logger.Debug("Sending multi app wide config request");
            var request = AgentRestRequestFactory
                .getAgentRESTRequestFactory()
                .getMultiAppAppWideConfigurationRequest(_controllerHost, _controllerPort, _machineId, logger);
            request.setAgentType(AgentType.DOT_NET_MACHINE_AGENT);
            request.setAgentVersion(_agentVersion);
            request.setDeployerEnvironmentName(Naming.GenerateUniqueNodeId());

            // Built fresh for each request, one object per application; the tier timestamps are
            // passed as the same per-application maps the Get methods later update.
            var appNameVsTimestamps = new ADHashMap<string, AgentAppWideConfigurationRequestTimestamps>();
            foreach (var appName in _appNames)
            {
                var timestamps = new AgentAppWideConfigurationRequestTimestamps();
                // Example: before any successful response every scalar sent here is -1 and each
                // tier map is empty.
                timestamps.setApplicationConfigurationTimestamp(_appNamesVsApplicationTimestamps.get(appName).Value);
                timestamps.setDataGathererConfigTimestamp(_appNamesVsDataGathererConfigurationTimestamps.get(appName).Value);
                timestamps.setInfoPointGathererConfigTimestamp(_appNamesVsInfoPointGathererConfigurationTimestamps.get(appName).Value);
                timestamps.setAsyncTransactionConfigChangeTimestamp(_appNamesVsAsyncTransactionConfigsTimestamps.get(appName).Value);
                timestamps.setTierVsTransactionConfigTimestamp(_appNamesVsTransactionConfigurationTimeStampsByTier.get(appName));
                timestamps.setTierVsCustomExitPointDefinitionTimestamp(_appNamesVsCustomExitPointDefTimestampsByTier.get(appName));
                timestamps.setTierVsServiceEndpointTimestamp(_appNamesVsServiceEndpointsTimestampsByTier.get(appName));

                appNameVsTimestamps.put(appName, timestamps);
            }

            request.setAppNameVsTimestamps(appNameVsTimestamps);

            // Any exception from sending, reading or applying the response lands in the outer
            // catch, and the method then returns null.
            try {
                var response = request.sendRequest();
                // A non-null string means the reply is unusable; it is logged and control falls
                // through to return null.
                var responseError = ValidateRestResponse(response);
                if (responseError != null)
                {
                    logger.Error($"Could not connect to the controller due to {responseError}");
                } else {
                    // The payload size is computed only for debug logging; a missing key logs a
                    // size of 0.
                    if (logger.IsDebugEnabled) {
                        var appWideConfigsMap = ((ProtobufPayload) response.getResponseProtobuf()).GetFirstValueByKey("application-name-vs-app-wide-configuration-map");
                        var appWideConfigMapBufferSize = appWideConfigsMap == null ? 0 : appWideConfigsMap.Length;
                        logger.Debug($"Protobuf response received for app wide config request from controller has size [{appWideConfigMapBufferSize}]");
                    }
                    try {
                        var configResponse = AgentRestRequestFactory
                            .getAgentRESTRequestFactory()
                            .getMultiAppAppWideConfigurationResponse(response, logger);

                        // The stop-reporting flag is applied before any app-wide section, and even
                        // when the response holds no application map.
                        CoordinatorService.SetMachineAgentDisabledStatus(configResponse.isStopAgentFromReporting());
                        var appWideConfig = configResponse.getAppNameVsAppWideConfig();
                        // The sections are applied in this fixed order. Each Update method catches
                        // its own failure, but an exception while building XML inside a Get method
                        // goes to the outer catch and skips the remaining sections.
                        if (appWideConfig != null) {
                            GetCusomLoggerConfiguration(appWideConfig, logger);
                            GetDataGathererConfigurations(appWideConfig, logger);
                            GetMatchPointConfigurations(appWideConfig, logger);
                            GetInfoPointGathererConfigurations(appWideConfig, logger);
                            GetAsyncTransactionConfigs(appWideConfig, logger);
                            GetCustomExitPointDefinitions(appWideConfig, logger);
                            GetServiceEndpointDefinitions(appWideConfig, logger);
                        }

                        if (configResponse.hasAgentDeployerConfig())
                        {
                            // Deployer configuration is pulled by a separate call rather than read
                            // from this response.
                            CoordinatorService.Instance.PullDeployerConfigFromController();
                        }

                        // Notify the coordinator service to update the static config timestamps
                        CoordinatorService.UpdateConfigTimestamp(appNameVsTimestamps);

                        // Only this path returns a non-null map; every failure path ends at return
                        // null.
                        return appNameVsTimestamps;
                    }
                    catch (ResponseReadException e)
                    {
                        // A read failure is logged here and also ends at return null.
                        logger.Error((Exception) e, "Error reading response for app wide config request");
                    }
                }
                
                
            } catch (Exception exception) {
                logger.Error(exception, "Error checking app wide config request");

            }

            return null;
        }

        /// <summary>
        /// Builds a custom logger XML document for each application whose response carries an error
        /// configuration, and passes all of them to the custom logger singleton in one call.
        /// Applications without that section are left out of the dictionary.
        /// </summary>
        private void GetCusomLoggerConfiguration(ADMap<string, AppWideConfiguration> multiAppWideConfiguration, ILogger logger) {
            var appNameVsCustomLoggerDefinition = new Dictionary<string, XmlDocument>();
            foreach(var appName in _appNames) {
                var appWideConfig = multiAppWideConfiguration.get(appName);
                if (appWideConfig != null) {
                    var controllerDotNetErrorConfig = appWideConfig.getErrorConfiguration();
                    if (controllerDotNetErrorConfig != null) {
                        var configTimestamp = appWideConfig.getApplicationConfigurationTimestamp();
                        // The timestamp comes from the application configuration as a whole. It is
                        // stored in the application-level map, which UpdateConfig sends as the
                        // application configuration timestamp.
                        _appNamesVsApplicationTimestamps.put(appName, configTimestamp);
                        // A missing definition list becomes an empty array, so an empty document
                        // is still produced and applied.
                        var customLoggerXmlDoc = MultiAppWideConfigXmlConverter.getCustomLoggerDefinitionConfig(controllerDotNetErrorConfig.getCustomerLoggerDefinitions() ?? new CustomLoggerDefinition[0], configTimestamp);
                        appNameVsCustomLoggerDefinition[appName] = customLoggerXmlDoc.getBaseDoc();
                    }
                }
            }

            UpdateCustomLoggerConfiguration(appNameVsCustomLoggerDefinition, logger);
        }

        /// <summary>
        /// Keeps only POJODataGathererConfig entries from each application's data gatherer list;
        /// for example, three gatherers of which one is a POJO gatherer yield a one-element list.
        /// The section timestamp is recorded before the XML is built, and applications without the
        /// section are left out.
        /// </summary>
        private void GetDataGathererConfigurations(ADMap<string, AppWideConfiguration> multiAppWideConfiguration, ILogger logger) {
            var appNameVsDgConfigs = new Dictionary<string, XmlDocument>();
            foreach(var appName in _appNames) {
                var appWideConfig = multiAppWideConfiguration.get(appName);
                if (appWideConfig != null) {
                    var dataGathererConfigs = appWideConfig.getDataGathererConfigurations();
                    if (dataGathererConfigs != null) {
                        var configTimestamp = dataGathererConfigs.getTimestamp();
                        _appNamesVsDataGathererConfigurationTimestamps.put(appName, configTimestamp);

                        var pojoDataGatherers = new List<POJODataGathererConfig>();
                        foreach(var dataGathererConfig in dataGathererConfigs.getDataGathererConfigs()) {
                            // A gatherer of any other type is dropped here without logging.
                            if (dataGathererConfig is POJODataGathererConfig pojoDataGatherer)
                            {
                                pojoDataGatherers.Add(pojoDataGatherer);
                            }
                        }

                        var configDoc = MultiAppWideConfigXmlConverter.getDataGatherersConfig(pojoDataGatherers, configTimestamp);
                        appNameVsDgConfigs[appName] = configDoc.getBaseDoc();
                    }
                }
            }

            UpdateDataGatherersConfiguration(appNameVsDgConfigs, logger);
        }

        /// <summary>
        /// Same pattern as the data gatherer method, but the whole info point section is converted
        /// without filtering.
        /// </summary>
        private void GetInfoPointGathererConfigurations(ADMap<string, AppWideConfiguration> multiAppWideConfiguration, ILogger logger)
        {
            var appNameVsIpConfigs = new Dictionary<string, XmlDocument>();
            foreach(var appName in _appNames) {
                var appWideConfig = multiAppWideConfiguration.get(appName);
                if (appWideConfig != null) {
                    var ipConfigs = appWideConfig.getInfoPointGathererConfigurations();
                    if (ipConfigs != null) {
                        var configTimestamp = ipConfigs.getTimestamp();
                        _appNamesVsInfoPointGathererConfigurationTimestamps.put(appName, configTimestamp);
                        var configDoc = MultiAppWideConfigXmlConverter.getInfoPointsConfig(ipConfigs, configTimestamp);
                        appNameVsIpConfigs[appName] = configDoc.getBaseDoc();
                    }
                }
            }

            UpdateInfoPointsConfiguration(appNameVsIpConfigs, logger);
        }

        /// <summary>
        /// Same pattern for async transaction configuration: record the section timestamp, convert
        /// the whole section, then apply all applications in one call.
        /// </summary>
        private void GetAsyncTransactionConfigs(ADMap<string, AppWideConfiguration> multiAppWideConfiguration, ILogger logger) {
            var appNameVsAsyncTransactionConfigs = new Dictionary<string, XmlDocument>();
            foreach(var appName in _appNames) {
                var appWideConfig = multiAppWideConfiguration.get(appName);
                if (appWideConfig != null) {
                    var asyncTransactionConfigs = appWideConfig.getAsyncTransactionConfigurations();
                    if (asyncTransactionConfigs != null) {
                        var configTimestamp = asyncTransactionConfigs.getTimestamp();
                        _appNamesVsAsyncTransactionConfigsTimestamps.put(appName, configTimestamp);
                        var configDoc = MultiAppWideConfigXmlConverter.getAsyncTransactionConfigs(asyncTransactionConfigs, configTimestamp);
                        appNameVsAsyncTransactionConfigs[appName] = configDoc.getBaseDoc();
                    }
                }
            }

            UpdateAsyncTransactionsConfiguration(appNameVsAsyncTransactionConfigs, logger);
        }

        /// <summary>
        /// Unlike the other sections, each tier's match point configuration arrives as an XML
        /// string. The tier's timestamp is read from the time-stamp value on the parsed document's
        /// root element rather than from a getter.
        /// </summary>
        private void GetMatchPointConfigurations(ADMap<string, AppWideConfiguration> multiAppConfiguration, ILogger logger)
        {
            var appNameVsTierVsMonitorConfigXML = new Dictionary<string, Dictionary<string, XmlDocument>>();
            foreach (var appName in _appNames)
            {
                var appWideConfig = multiAppConfiguration.get(appName);
                if (appWideConfig == null)
                {
                    continue;
                }

                var tierVsTransactionMonitoringServiceConfig = appWideConfig.getTierVsTransactionMonitoringService();
                if (tierVsTransactionMonitoringServiceConfig == null)
                {
                    continue;
                }

                foreach (var tierName in tierVsTransactionMonitoringServiceConfig.Keys)
                {
                    var matchpointConfigString = tierVsTransactionMonitoringServiceConfig.get(tierName);
                    // A tier whose string is null or empty keeps its earlier timestamp and gets no
                    // document this round.
                    if (string.IsNullOrEmpty(matchpointConfigString))
                    {
                        continue;
                    }

                    // The application entry is created only once a tier has content, so an
                    // application whose tiers are all empty is absent from the result rather than
                    // mapped to an empty dictionary.
                    if (!appNameVsTierVsMonitorConfigXML.ContainsKey(appName))
                    {
                        appNameVsTierVsMonitorConfigXML[appName] = new Dictionary<string, XmlDocument>();
                    }

                    var matchpointConfigDoc = XMLParseUtility.getXmlDocumentFromString(matchpointConfigString);
                    appNameVsTierVsMonitorConfigXML[appName][tierName] = matchpointConfigDoc.getBaseDoc();                

                    long matchpointConfigTimestamp = XMLParseUtility.safeParseLongValue(matchpointConfigDoc.getDocumentElement(), "time-stamp");
                    // Stored after parsing, so if parsing throws, this put is not reached and the
                    // old value stays.
                    _appNamesVsTransactionConfigurationTimeStampsByTier.get(appName).put(tierName, matchpointConfigTimestamp);
                }
            }

            UpdateMatchPointConfiguration(appNameVsTierVsMonitorConfigXML, logger);
        }

        /// <summary>
        /// Per-tier custom exit point definitions. Null tiers are skipped; for each remaining tier
        /// the timestamp is recorded, the definitions are converted to XML, and the result is
        /// stored under application and tier.
        /// </summary>
        private void GetCustomExitPointDefinitions(ADMap<string, AppWideConfiguration> multiAppConfiguration, ILogger logger)
        {
            var appNameVsMapOfTierVsCustomExitPointDefinitions = new Dictionary<string, Dictionary<string, XmlDocument>>();
            foreach (var appName in _appNames)
            {
                var appWideConfig = multiAppConfiguration.get(appName);
                if (appWideConfig == null) {
                    continue;
                }

                var tierVsCustomExitPointDefinitions = appWideConfig.getTierVsCustomExitPointDefinitions();
                if (tierVsCustomExitPointDefinitions == null)
                {
                    continue;
                }

                foreach (var tierName in tierVsCustomExitPointDefinitions.Keys)
                {
                    var customExitPointDefinitions = tierVsCustomExitPointDefinitions.get(tierName);
                    if (customExitPointDefinitions == null)
                    {
                        continue;
                    }

                    if (!appNameVsMapOfTierVsCustomExitPointDefinitions.ContainsKey(appName))
                    {
                        appNameVsMapOfTierVsCustomExitPointDefinitions[appName] = new Dictionary<string, XmlDocument>();
                    }

                    long configTimestamp = customExitPointDefinitions.getTimestamp();
                    _appNamesVsCustomExitPointDefTimestampsByTier.get(appName).put(tierName, configTimestamp);
                    var customExitPointConfigDoc = MultiAppWideConfigXmlConverter.getCustomExitPointConfig(customExitPointDefinitions.getDefinitions(), configTimestamp);
                    appNameVsMapOfTierVsCustomExitPointDefinitions[appName][tierName] = customExitPointConfigDoc.getBaseDoc();                
                }
            }

            UpdateCustomExitPointConfiguration(appNameVsMapOfTierVsCustomExitPointDefinitions, logger);
        }

        /// <summary>
        /// Same per-tier pattern for service endpoint definitions, using the wrapper's last-updated
        /// timestamp.
        /// </summary>
        private void GetServiceEndpointDefinitions(ADMap<string, AppWideConfiguration> multiAppConfiguration, ILogger logger)
        {
            var appNameVsMapOfTierVsServiceEndpointDefinitions = new Dictionary<string, Dictionary<string, XmlDocument>>();
            foreach (var appName in _appNames) {
                var appWideConfig = multiAppConfiguration.get(appName);
                if (appWideConfig == null) {
                    continue;
                }

                var tierVsServiceEndpointDefinitions = appWideConfig.getTierVsServiceEndpointDefinitionsWrapper();
                if (tierVsServiceEndpointDefinitions == null)
                {
                    continue;
                }

                foreach (var tierName in tierVsServiceEndpointDefinitions.Keys)
                {
                    var serviceEndpointDefinitionWrapper = tierVsServiceEndpointDefinitions.get(tierName);
                    if (serviceEndpointDefinitionWrapper == null)
                    {
                        continue;
                    }

                    if (!appNameVsMapOfTierVsServiceEndpointDefinitions.ContainsKey(appName))
                    {
                        // ADHashMap serves as the inner dictionary here, which compiles only
                        // because it is assignable to Dictionary<string, XmlDocument>.
                        appNameVsMapOfTierVsServiceEndpointDefinitions[appName] = new ADHashMap<string, XmlDocument>();
                    }

                    // This value is what the next request sends back for this tier.
                    long configTimestamp = serviceEndpointDefinitionWrapper.getLastUpdatedTimestamp();
                    _appNamesVsServiceEndpointsTimestampsByTier.get(appName).put(tierName, configTimestamp);
                    var serviceEndpointConfigDoc = MultiAppWideConfigXmlConverter.getServiceEndpointConfig(serviceEndpointDefinitionWrapper.getServiceEndpointDefinitions(), configTimestamp);
                    appNameVsMapOfTierVsServiceEndpointDefinitions[appName][tierName] = serviceEndpointConfigDoc.getBaseDoc();                
                }
            }

            UpdateServiceEndpointConfiguration(appNameVsMapOfTierVsServiceEndpointDefinitions, logger);
        }

        /// <summary>
        /// Returns null when the response is usable, otherwise a message for the first failed
        /// check. The checks run in order, so a response that both carries an exception and has no
        /// body reports only the missing body.
        /// </summary>
        private string ValidateRestResponse(IHttpExecutionResponse response)
        {
            string validationError = null;
            if (response == null)
            {
                validationError = "Response is null";
            } else if (response.getResponseBody() == null) {
                validationError = "ResponseBody is null";
            } else if (response.isExceptionHappened()) {
                validationError = $"Response encountered an exception. Exception: {response.getExceptionMessage()}. ResponseBody: {response.getResponseBody()}";
            } else if (response.isStatusNotOk()) {
                validationError = $"Response status is not okay. ResponseStatus: {response.getStatusCode()}. ResponseBody: {response.getResponseBody()}";
            }
            
            return validationError;
        }

        /// <summary>
        /// Each Update method forwards one section to its configuration singleton and logs a
        /// failure as a warning, so one failing section does not stop the sections after it.
        /// </summary>
        private void UpdateMatchPointConfiguration(Dictionary<string, Dictionary<string, XmlDocument>> appToTierToConfig, ILogger logger)
        {
            try
            {
                POCOConfiguration.Instance.Update(appToTierToConfig);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update match point configuration: {e}");
            }
        }

        private void UpdateCustomExitPointConfiguration(Dictionary<string, Dictionary<string, XmlDocument>> appToTierToCustomExitPointDefinitionConfig, ILogger logger)
        {
            try
            {
                CustomExitPointConfiguration.Instance.Update(appToTierToCustomExitPointDefinitionConfig);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update custom exit point configuration: {e}");
            }
        }

        private void UpdateServiceEndpointConfiguration(
            Dictionary<string, Dictionary<string, XmlDocument>> appToTierToServiceEndpointDefinitionConfig, ILogger logger)
        {
            try
            {
                ServiceEndpointConfiguration.Instance.Update(appToTierToServiceEndpointDefinitionConfig);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update service endpoint configuration: {e}");
            }
        }

        private void UpdateInfoPointsConfiguration(Dictionary<string, XmlDocument> appToInfoPointsXml, ILogger logger)
        {
            try
            {
                InfoPointsConfiguration.Instance.Update(appToInfoPointsXml);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update info point configuration: {e}");
            }
        }

        private void UpdateAsyncTransactionsConfiguration(Dictionary<string, XmlDocument> appToAsyncTransactionConfigsXml, ILogger logger)
        {
            try
            {
                AsyncTransactionsConfiguration.Instance.Update(appToAsyncTransactionConfigsXml);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update async transactions configuration: {e}");
            }
        }

        private void UpdateDataGatherersConfiguration(Dictionary<string, XmlDocument> appToDataGatherersXml, ILogger logger)
        {
            try
            {
                DataGatherersConfiguration.Instance.Update(appToDataGatherersXml);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update data gatherer configuration: {e}");
            }
        }

        /// <summary>
        /// Called first in the section order, so a failure here is logged and the remaining
        /// sections still run.
        /// </summary>
        private void UpdateCustomLoggerConfiguration(Dictionary<string, XmlDocument> appToCustomLoggerDefinitionXml, ILogger logger)
        {
            try
            {
                CustomLoggerConfiguration.Instance.Update(appToCustomLoggerDefinitionXml);
            }
            catch (Exception e)
            {
                logger.Warn($"Failed to update custom logger configuration: {e}");
            }
        }
    }
}
