/*
 * Turns an agent's configuration request into a protobuf payload, and turns the controller's
 * per-application reply back into configuration objects the agent can use. The request constructor
 * creates the payload before adding the vCPU count, and the setters then add agent details and a
 * map of per-application timestamps. On the reply side, getAppNameVsAppWideConfig decodes the
 * name-to-configuration entries and hands each value to a tree of static Convert overloads, one
 * per configuration section. Each overload copies its own fields and calls a Populate overload on
 * every Parent message to fill base-class fields such as id, version and name. The logger, the
 * back-off helper and the _isLogged warning flag are static, so every instance of the class shares
 * them.
 */
using AlviRel.Shared.Communication.protobuf;
using AlviRel.Utils.Communication;
using AlviRel.Utils.Logger;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.remoting;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.webservices;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf;
using com.alvirel.ee.transactiondefinition.config.xml.webservices;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request
{
    /// <summary>
    /// Serves as both the outgoing request and the decoder of the reply. Reply values are read from
    /// Payload by key, and the request setters write to the same Payload under fixed string keys.
    /// </summary>
    internal class MultiAppWideConfigurationRequest : AProtoBufControllerRequest, IMultiAppAppWideConfigurationRequest
    {
        /// <summary>
        /// The logger name is the configuration-service context prefix followed by the class name,
        /// so trace output from every static Convert overload appears under one name.
        /// </summary>
        private static readonly AlviRel.Log.LazyLogger Logger =
            new AlviRel.Log.LazyLogger(DotNetLogContext.CONFIGURATION_SERVICE
                                           + "MultiAppWideConfigurationRequest");
        /// <summary>
        /// Static, so a single helper answers isRequestOverConnectionLimit for every instance of
        /// this request type.
        /// </summary>
        private static readonly ConnectionBackOffHelper BackOffHelper = new ConnectionBackOffHelper();
        /// <summary>
        /// Process-wide flag shared by both service-endpoint warnings in
        /// Convert(ServiceEndpointDefinitionsWrapper). Once either warning has been logged, neither
        /// is logged again by any instance for the life of the process.
        /// </summary>
        private static bool _isLogged;

        /// <summary>
        /// Request-side constructor. It passes the connection details and the fixed request-name
        /// prefix to the base class, then seeds the payload with the host's processor count.
        /// </summary>
        public MultiAppWideConfigurationRequest(
            global::AlviRel.Log.ILogger logger, 
            AlviRel.Controller_api.Communication.Http.HttpCommunicator controller, 
            string machineId, 
            string accountKey)
            : base(controller, machineId, accountKey, null, "0", "multiAppAppWideConfiguration_PB_", logger)
        {
            // Payload must exist before any AddEntry call, so this has to run before the vCPU
            // entry and before any setter is used on this instance.
            CreatePayload();
            // Invariant culture keeps the number free of locale-specific formatting; for example,
            // 8 logical processors are sent as the string "8".
            Payload.AddEntry("number-of-vcpus", Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reply-side constructor. It only forwards the response to the base class and, unlike the
        /// request constructor, adds no payload entries.
        /// </summary>
        public MultiAppWideConfigurationRequest(IHttpExecutionResponse resp, global::AlviRel.Log.ILogger logger)
            : base(resp, logger)
        {
        }

        /// <summary>
        /// Decodes the reply's application-name map into configuration objects. The raw value is an
        /// Entries message whose entry values are serialized AppWideConfiguration messages, and
        /// each one is expanded through Convert(AppWideConfiguration) and the section converters it
        /// calls.
        /// </summary>
        public ADMap<string, AppWideConfiguration> getAppNameVsAppWideConfig()
        {
            var appNameVsAppWideConfigEntries =
                ProtobufPayload.Convert<Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries>(
                    global::Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser,
                    Payload.GetFirstValueByKey("application-name-vs-app-wide-configuration-map"));

            // A null from the entries conversion is passed on as a null map, not an empty one, so
            // callers must tell "no map" apart from "no applications".
            if (appNameVsAppWideConfigEntries == null)
            {
                return null;
            }

            var appNameVsAppWideConfig = new ADHashMap<string, AppWideConfiguration>();
            foreach (var entry in appNameVsAppWideConfigEntries.Entry)
            {
                // Keys are lower-cased, so names that differ only in case, such as "Orders" and
                // "orders", end up under the same key in the result.
                var appName = entry.Key.ToLower();
                var appWideConfig = Convert(
                    ProtobufPayload.SafeConvertEntryValue<Com.Ralbevel.Ee.Dto.Pb.AppWideConfiguration>(
                        Com.Ralbevel.Ee.Dto.Pb.AppWideConfiguration.Parser, entry));

                // Entries whose value converts to null are left out, so the result can hold fewer
                // applications than the reply listed.
                if (appWideConfig != null)
                {
                    appNameVsAppWideConfig.put(appName, appWideConfig);
                }
            }

            return appNameVsAppWideConfig;
        }

        /// <summary>
        /// Serializes the per-application timestamp map through AddMapValueToPayload. Every map
        /// value must be non-null, because ConvertToPb calls its getters directly.
        /// </summary>
        public void setAppNameVsTimestamps(ADMap<string, AgentAppWideConfigurationRequestTimestamps> appNameVsTimestamps)
        {
            AddMapValueToPayload("application-name-vs-config-timestamps", appNameVsTimestamps);
        }

        public void setStopAgentFromReporting(bool stopReporting)
        {
            // Stored under the same key that isStopAgentFromReporting reads back as a bool.
            Payload.AddEntry("stop-agent-from-reporting", stopReporting);
        }

        public bool isStopAgentFromReporting()
        {
            return Payload.GetFirstValueByKeyBool("stop-agent-from-reporting");
        }

        public void setAgentType(AgentType? agentType)
        {
            // A null agent type is written as an empty string, because Nullable<T>.ToString
            // returns "" when there is no value; otherwise the enum member's name is sent.
            Payload.AddEntry("agent-type", agentType.ToString());
        }

        public void setAgentVersion(string version)
        {
            Payload.AddEntry("agent-version", version);
        }

        public void setDeployerEnvironmentName(string deployerEnvironmentName)
        {
            Payload.AddEntry("deployer-env-name", deployerEnvironmentName);
        }

        public bool hasAgentDeployerConfig()
        {
            // Reads a bool flag from the payload; the key name is the only link to whatever sets
            // it.
            return Payload.GetFirstValueByKeyBool("has-agent-deployer-config");
        }

        /// <summary>
        /// Maps each tier key to the string held in a StringPB entry value. A null input yields
        /// null. An entry whose value converts to null still keeps its tier key, mapped to null.
        /// </summary>
        public static ADMap<string, string> ConvertFromTransactionMatchPointEntries(
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries transactionMonitorService)
        {
            if (transactionMonitorService == null)
            {
                return null;
            }

            ADMap<string, string> tierVsTransactionMonitoringService = new ADHashMap<string, string>();
            foreach (var entry in transactionMonitorService.Entry)
            {
                var tier = entry.Key;
                var serviceName =
                    ProtobufPayload.SafeConvertEntryValue<Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB>(
                        Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB.Parser, entry);
                string convertedServiceName = null;
                if (serviceName != null)
                {
                    // A present StringPB whose Entry is null is stored as an empty string, so in
                    // the result null means the value did not convert and "" means it converted
                    // but was empty.
                    convertedServiceName = serviceName.Entry ?? string.Empty;
                }

                // Every entry is put, including those with a null service name, unlike
                // getAppNameVsAppWideConfig, which drops null values.
                tierVsTransactionMonitoringService.put(tier, convertedServiceName);
            }

            return tierVsTransactionMonitoringService;
        }

        /// <summary>
        /// Same pattern as the transaction-match converter, but each value is a serialized
        /// CustomExitPointDefinitons message expanded by Convert(CustomExitPointDefinitons); tiers
        /// whose value fails to convert stay in the map with null.
        /// </summary>
        public static ADMap<string, CustomExitPointDefinitons> ConvertFromCustomExitPointDefinitionEntries(
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries customExitPointDefinitions)
        {
            if (customExitPointDefinitions == null)
            {
                return null;
            }

            ADMap<string, CustomExitPointDefinitons> tierVsCustomExitPointDefinitions =
                new ADHashMap<string, CustomExitPointDefinitons>();
            foreach (var entry in customExitPointDefinitions.Entry)
            {
                var tier = entry.Key;
                var customExitPointDefinition =
                    ProtobufPayload
                        .SafeConvertEntryValue<Com.Ralbevel.Ee.Dto.Pb.CustomExitPointDefinitons>(
                            Com.Ralbevel.Ee.Dto.Pb.CustomExitPointDefinitons.Parser, entry);
                CustomExitPointDefinitons convertedCustomExitPointDefinition = null;
                if (customExitPointDefinition != null)
                {
                    convertedCustomExitPointDefinition = Convert(customExitPointDefinition);
                }

                // Keeps the tier even when the definition is null, so the map's key set matches
                // the reply's entries one for one.
                tierVsCustomExitPointDefinitions.put(tier, convertedCustomExitPointDefinition);
            }

            return tierVsCustomExitPointDefinitions;
        }

        /// <summary>
        /// Same pattern again, for service endpoint definitions; each non-null value is expanded by
        /// Convert(ServiceEndpointDefinitionsWrapper), and null values stay mapped to their tier.
        /// </summary>
        public static ADMap<string, ServiceEndpointDefinitionsWrapper>
            ConvertFromServiceEndpointDefinitionEntries(
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries serviceEndpointDefinitions)
        {
            if (serviceEndpointDefinitions == null)
            {
                return null;
            }

            ADMap<string, ServiceEndpointDefinitionsWrapper> tierVsServiceEndpointDefinitionsWrapper =
                new ADHashMap<string, ServiceEndpointDefinitionsWrapper>();
            foreach (var entry in serviceEndpointDefinitions.Entry)
            {
                var tier = entry.Key;
                var serviceEndpointDefinition =
                    ProtobufPayload
                        .SafeConvertEntryValue<Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinitionsWrapper>(
                            Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinitionsWrapper.Parser, entry);
                ServiceEndpointDefinitionsWrapper convertedServiceEndpointDefinition = null;
                if (serviceEndpointDefinition != null)
                {
                    convertedServiceEndpointDefinition = Convert(serviceEndpointDefinition);
                }

                tierVsServiceEndpointDefinitionsWrapper.put(tier, convertedServiceEndpointDefinition);
            }

            return tierVsServiceEndpointDefinitionsWrapper;
        }

        /// <summary>
        /// Builds an EntityDefinition from the protobuf form, returning null for a null input.
        /// Persistent base fields come from Parent, then the id and type are copied.
        /// </summary>
        protected static EntityDefinition Convert(global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition pbEd)
        {
            if (pbEd == null)
            {
                return null;
            }

            var ed = new EntityDefinition();
            Populate(pbEd.Parent, ed);
            ed.setEntityId(pbEd.EntityId);
            // Enum.Parse needs EntityType to be an exact enum member name or a numeric string; any
            // other value, including an empty one, throws ArgumentException and aborts the whole
            // conversion.
            ed.setEntityType((EntityType)Enum.Parse(typeof(EntityType), pbEd.EntityType));

            return ed;
        }

        /// <summary>
        /// Flattens the three protobuf lists of POJO, HTTP and SQL gatherer configs into one array
        /// of the shared base type. The timestamp is carried over as is.
        /// </summary>
        public static DataGathererConfigs Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.ProtocolBufferDataGathererConfigs pbDataGathererConfig)
        {
            if (pbDataGathererConfig == null)
            {
                return null;
            }
            
            Logger.Trace($"Pb.ProtocolBufferDataGathererConfigs = {pbDataGathererConfig}");

            var dgConfigs = new DataGathererConfigs();
            dgConfigs.setTimestamp(pbDataGathererConfig.Timestamp);
            var dgConfigList = new List<ADataGathererConfig>();
            // The kinds are appended in a fixed order: all POJO configs, then all HTTP, then all
            // SQL. Code that reads the result by position sees that order, whatever order the
            // controller used.
            if (pbDataGathererConfig.PojoDataGathererConfigs.Count > 0)
            {
                foreach (var pbPojoDgConfig in pbDataGathererConfig.PojoDataGathererConfigs)
                {
                    var pojoDgConfig = new POJODataGathererConfig();
                    Populate(pbPojoDgConfig.Parent, pojoDgConfig);
                    pojoDgConfig.setDefinition(Convert(pbPojoDgConfig.Definition));
                    var midgConfigs = new List<MethodInvocationDataGathererConfig>();
                    foreach (var midg in pbPojoDgConfig.MethodDataGathererConfigs)
                    {
                        midgConfigs.Add(Convert(midg));
                    }

                    // Method gatherer configs are collected per POJO config into a fresh list, so
                    // no two configs share an array.
                    pojoDgConfig.setMethodDataGathererConfigs(midgConfigs.ToArray());
                    dgConfigList.Add(pojoDgConfig);
                }
            }

            if (pbDataGathererConfig.HttpDataGathererConfigs.Count > 0)
            {
                foreach (var pbHttpDgConfig in pbDataGathererConfig.HttpDataGathererConfigs)
                {
                    var httpDgConfig = new HTTPRequestDataGathererConfig();
                    Populate(pbHttpDgConfig.Parent, httpDgConfig);
                    // ToList().ToArray() copies the repeated field into a new plain array, so the
                    // DTO holds its own copy of the cookie names, not the protobuf collection.
                    httpDgConfig.setCookieNames(pbHttpDgConfig.CookieNames.ToList().ToArray());
                    httpDgConfig.setGatherSessionId(pbHttpDgConfig.GatherSessionId);
                    httpDgConfig.setGatherURL(pbHttpDgConfig.GatherURL);
                    httpDgConfig.setGatherUserPrincipal(pbHttpDgConfig.GatherUserPrincipal);
                    httpDgConfig.setHeaders(pbHttpDgConfig.Headers.ToList().ToArray());
                    var list = new List<HTTPRequestParameter>();
                    foreach (var reqParam in pbHttpDgConfig.RequestParameters)
                    {
                        var hrp = new HTTPRequestParameter();
                        hrp.setDisplayName(reqParam.DisplayName);
                        hrp.setName(reqParam.Name);
                        list.Add(hrp);
                    }

                    httpDgConfig.setRequestParameters(list.ToArray());
                    httpDgConfig.setSessionKeys(pbHttpDgConfig.SessionKeys.ToList().ToArray());
                    httpDgConfig.setUserPrincipalEvalExpression(pbHttpDgConfig.UserPrincipalEvalExpression);
                    dgConfigList.Add(httpDgConfig);
                }
            }

            if (pbDataGathererConfig.SqlDataGathererConfigs.Count > 0)
            {
                foreach (var pbSqlDgConfig in pbDataGathererConfig.SqlDataGathererConfigs)
                {
                    var sqlDgConfig = new SQLDataGathererConfig();
                    Populate(pbSqlDgConfig.Parent, sqlDgConfig);
                    sqlDgConfig.setMatch(Convert(pbSqlDgConfig.Match));
                    // The repeated int64 ids are copied slot by slot into a nullable array of
                    // equal length; for example, ids [5, 9] become {5, 9}, and no slot is ever
                    // null.
                    var uunIds = pbSqlDgConfig.UnresolvedBackendCallInfoIds;
                    long?[] unResolvedIdsArray = new long?[uunIds.Count];
                    var index = 0;
                    foreach (var uunId in uunIds)
                    {
                        unResolvedIdsArray[index] = uunId;
                        index++;
                    }

                    sqlDgConfig.setUnresolvedBackendCallInfoIds(unResolvedIdsArray);
                    sqlDgConfig.setSqlQuery(pbSqlDgConfig.SqlQuery);
                    var midgConfigs = new List<MethodInvocationDataGathererConfig>();
                    foreach (var midg in pbSqlDgConfig.MethodDataGathererConfigs)
                    {
                        midgConfigs.Add(Convert(midg));
                    }

                    sqlDgConfig.setMethodDataGathererConfigs(midgConfigs.ToArray());
                    dgConfigList.Add(sqlDgConfig);
                }
            }

            // The combined list becomes an array only here, after all three kinds are added.
            dgConfigs.setDataGathererConfigs(dgConfigList.ToArray());
            return dgConfigs;
        }

        /// <summary>
        /// Converts each info point config, attaching its method definition and metric definitions.
        /// A null input returns null.
        /// </summary>
        public static InfoPointGathererConfigs Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.InfoPointGathererConfigs pbInfoPointGathererConfigs)
        {
            if (pbInfoPointGathererConfigs == null)
            {
                return null;
            }
            
            Logger.Trace($"Pb.InfoPointGathererConfigs = {pbInfoPointGathererConfigs}");

            var infoPointGathererConfigs = new InfoPointGathererConfigs();
            infoPointGathererConfigs.setTimestamp(pbInfoPointGathererConfigs.Timestamp);
            var dgConfigList = new List<InfoPointGathererConfig>();
            foreach (var pbInfoPointGathererConfig in pbInfoPointGathererConfigs.InfoPointGathererConfigs_)
            {
                var infoPointGathererConfig = new InfoPointGathererConfig();
                Populate(pbInfoPointGathererConfig.Parent, infoPointGathererConfig);
                infoPointGathererConfig.setMethodDefinition(Convert(pbInfoPointGathererConfig.MethodDefinition));
                // Copies the config's own id onto its method definition. This only works after
                // Populate has set that id, and it needs MethodDefinition to be present, since
                // Convert returns null for a missing one and the getter result is used directly.
                infoPointGathererConfig.getMethodDefinition().setId(infoPointGathererConfig.getId());
                infoPointGathererConfig.setMetricDefinitions(
                    Convert(pbInfoPointGathererConfig.MetricDefinitions));
                dgConfigList.Add(infoPointGathererConfig);
            }

            infoPointGathererConfigs.setInfoPointGathererConfigs(dgConfigList.ToArray());
            return infoPointGathererConfigs;
        }

        /// <summary>
        /// Converts async transaction configs, parsing each config type by enum name. The result
        /// holds a List rather than an array.
        /// </summary>
        public static AsyncTransactionConfigs Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.AsyncTransactionConfigs pbAsyncTransactionConfigs)
        {
            if (pbAsyncTransactionConfigs == null)
            {
                return null;
            }
            
            Logger.Trace($"Pb.AsyncTransactionConfigs = {pbAsyncTransactionConfigs}");

            var asyncTransactionConfig = new AsyncTransactionConfigs();
            asyncTransactionConfig.setTimestamp(pbAsyncTransactionConfigs.Timestamp);
            var async_txn_config = new List<AsyncTransactionConfig>();
            foreach (
                var pbAsyncTxnConfig in
                    pbAsyncTransactionConfigs.AsyncTransactionConfigs_)
            {
                var asyncTxnConfig = new AsyncTransactionConfig();
                Populate(pbAsyncTxnConfig.Parent, asyncTxnConfig);
                // ConfigType must name an AsyncTransactionConfigType member exactly, or Enum.Parse
                // throws and no part of this section is returned.
                var configType =
                    (AsyncTransactionConfigType)Enum.Parse(typeof(AsyncTransactionConfigType),
                        pbAsyncTxnConfig.ConfigType);
                asyncTxnConfig.setConfigType(configType);
                asyncTxnConfig.setMethodDefinition(Convert(pbAsyncTxnConfig.MethodDefinition));
                async_txn_config.Add(asyncTxnConfig);
            }

            asyncTransactionConfig.setAsyncTransactionConfigs(async_txn_config);
            return asyncTransactionConfig;
        }

        /// <summary>
        /// Builds custom exit point definitions together with the backend discovery configs shared
        /// at the top level. Each definition gets its own identifiers, and it gets an
        /// instrumentation point only when the reply includes one.
        /// </summary>
        public static CustomExitPointDefinitons Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.CustomExitPointDefinitons
                pbCustomExitPointDefinitions)
        {
            if (pbCustomExitPointDefinitions == null)
            {
                return null;
            }         
            Logger.Trace($"Pb.CustomExitPointDefinitions = {pbCustomExitPointDefinitions}");
            var customExitPointDefinitions = new CustomExitPointDefinitons();
            customExitPointDefinitions.setTimestamp(pbCustomExitPointDefinitions.Timestamp);
            // The list overload returns an empty list rather than null when there are no backend
            // configs.
            var backendConfigs = Convert(pbCustomExitPointDefinitions.BackendConfigs);
            customExitPointDefinitions.setBackendConfigs(backendConfigs);
            var definitions = new List<CustomExitPointDefinition>();
            foreach (var def in pbCustomExitPointDefinitions.Definitions)
            {
                var definition = new CustomExitPointDefinition();
                Populate(def.Parent, definition);
                definition.setEnabled(def.Enabled);
                definition.setType(def.Type);
                definition.setExitPointIdentifiers(
                    Convert(def.ExitPointIdentifiers));
                // When no instrumentation point was sent, the definition keeps whatever default
                // its class sets, since no setter is called.
                if (def.InstrumentationPoint != null)
                {
                    var instPoint = def.InstrumentationPoint;
                    var instrumentationPoint = new InstrumentationPoint();
                    Populate(instPoint.Parent, instrumentationPoint);
                    instrumentationPoint.setApplyForAllTransactions(instPoint.ApplyForAllTransactions);
                    instrumentationPoint.setBusinessTransactionIds(
                        instPoint.BusinessTransactionIds.ToList().ToArray());
                    instrumentationPoint.setCustomMetricDefinitions(
                        Convert(instPoint.CustomMetricDefinitions));
                    instrumentationPoint.setDataGathererConfigurations(
                        Convert(instPoint.DataGathererConfigurations));
                    instrumentationPoint.setMethodDefinition(Convert(instPoint.MethodDefinition));
                    definition.setInstrumentationPoint(instrumentationPoint);
                }

                definitions.Add(definition);
            }

            customExitPointDefinitions.setDefinitions(definitions);
            return customExitPointDefinitions;
        }

        /// <summary>
        /// Rebuilds service endpoint definitions, choosing a match-rule parser from the entry point
        /// type of each definition. Definitions whose type this code does not recognize are skipped
        /// after only their base fields are filled.
        /// </summary>
        public static ServiceEndpointDefinitionsWrapper Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinitionsWrapper
                pbServiceEndpointDefinitionsWrapper)
        {
            if (pbServiceEndpointDefinitionsWrapper == null)
            {
                return null;
            }
            
            Logger.Trace($"Pb.ServiceEndpointDefinitionsWrapper = {pbServiceEndpointDefinitionsWrapper}");
            ServiceEndpointDefinitionsWrapper serviceEndpointDefinitionsWrapper = new ServiceEndpointDefinitionsWrapper();
            serviceEndpointDefinitionsWrapper.setLastUpdatedTimestamp(pbServiceEndpointDefinitionsWrapper.LastUpdatedTimestamp);
            // The array is sized to the full protobuf count up front, and slot i is filled before
            // any check, so skipped definitions still hold an object, with only base fields and
            // possibly a name set.
            serviceEndpointDefinitionsWrapper.setServiceEndpointDefinitions(
                new ServiceEndpointDefinition[pbServiceEndpointDefinitionsWrapper.ServiceEndpointDefinitions.Count]);
            for (int i = 0; i < pbServiceEndpointDefinitionsWrapper.ServiceEndpointDefinitions.Count; i++)
            {
                var def = pbServiceEndpointDefinitionsWrapper.ServiceEndpointDefinitions[i];
                var serviceEndpointDefinition = new ServiceEndpointDefinition();
                serviceEndpointDefinitionsWrapper.getServiceEndpointDefinitions()[i] = serviceEndpointDefinition;
                Populate(def.Parent, serviceEndpointDefinition);
                if (!string.IsNullOrEmpty(def.DefinitionName))
                {
                    serviceEndpointDefinition.setDefinitionName(def.DefinitionName);
                }
                TransactionEntryPointType? transactionEntryPointType = null;
                // The type string is stored first, and the type is then read back through the
                // getter. A null result means the string did not map to a known type, and that
                // sends the definition down the skip path.
                if (!string.IsNullOrEmpty(def.EntryPointTypeString))
                {
                    serviceEndpointDefinition.setEntryPointTypeString(def.EntryPointTypeString);
                    transactionEntryPointType = serviceEndpointDefinition.getEntryPointType();
                }
                // An empty or unrecognized type skips the match rule. The warning is logged at
                // most once per process, because the shared flag is set whether or not the message
                // was written.
                if (!transactionEntryPointType.HasValue)
                {
                    if (!_isLogged)
                    {
                        MultiAppWideConfigurationRequest.Logger.Warn(
                            "Service endpoint type not recognized for .net, ignoring");
                    }
                    _isLogged = true;
                    continue;
                }
                // A definition without rule XML keeps no match rule but remains in the array; no
                // warning is logged for that case.
                if (!string.IsNullOrEmpty(def.MatchPointRuleXml))
                {
                    Element rootElement =
                        new Element(
                            XMLParseUtility.getXmlDocumentFromString(def.MatchPointRuleXml).getBaseDoc().DocumentElement);
                    IMatchPointRule matchPointRule = default;

                    if (transactionEntryPointType.HasValue) {
                        // Each supported entry point type has its own parser for the same XML root
                        // element. An enum value not listed here leaves matchPointRule null and
                        // falls into the warning branch below.
                        switch (transactionEntryPointType.GetValueOrDefault())
                        {
                            case TransactionEntryPointType.ASP_DOTNET:
                                matchPointRule = new ASPDotNetMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.POCO:
                                matchPointRule = new POCOMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.DOTNET_REMOTING:
                                matchPointRule = new DotNetRemotingMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.WCF:
                                matchPointRule = new WCFMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.WEB_SERVICE:
                                matchPointRule = new WebServiceMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.ASP_DOTNET_WEB_SERVICE:
                                matchPointRule = new ASPDotNetWebserviceMatchRuleParser().parseMatchRule(rootElement);
                                break;
                            case TransactionEntryPointType.DOTNET_JMS:
                                matchPointRule = new DotNetMessageMatchRuleParser().parseMatchRule(rootElement);
                                break;
                        }
                    }

                    // The parsed rule and its source XML are stored together, and only on success,
                    // so they stay consistent with each other.
                    if (matchPointRule != null)
                    {
                        serviceEndpointDefinition.setMatchPointRule(matchPointRule);
                        serviceEndpointDefinition.setMatchPointRuleXml(def.MatchPointRuleXml);
                    }
                    else
                    {
                        // Shares the one-time flag with the entry-point warning, so if that
                        // warning already fired, this one is silent.
                        if (!_isLogged)
                        {
                            MultiAppWideConfigurationRequest.Logger.Warn("Match point not recognized for .net ");
                        }
                        _isLogged = true;
                    }
                }
            }

            return serviceEndpointDefinitionsWrapper;
        }

        /// <summary>
        /// Bottom of the Populate chain: it copies the id and version. Every Populate overload
        /// returns without change when its protobuf argument is null, so a missing Parent leaves
        /// the target's inherited fields at their defaults.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject pbPersistentObject,
            APersistentObject persistentObject)
        {
            if (pbPersistentObject == null)
            {
                return;
            }
            persistentObject.setId(pbPersistentObject.Id);
            persistentObject.setVersion(pbPersistentObject.Version);
        }

        /// <summary>
        /// Fills the hierarchical level, then recurses to its Parent. The overload is chosen by the
        /// static type of Parent, so each protobuf base class maps to its matching DTO base.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.AHierarchicalConfigObject pbConfigObject,
            AHierarchicalConfigObject configObject)
        {
            if (pbConfigObject == null)
            {
                return;
            }

            Populate(pbConfigObject.Parent, configObject);
            configObject.setAttachedEntity(Convert(pbConfigObject.AttachedEntity));
            AgentType agentTypeFromName;
            // The agent type is set only when the name parses; an unknown or empty name leaves the
            // existing value unchanged and raises no exception, unlike the Enum.Parse calls
            // elsewhere.
            if (EnumHelper.tryParse(pbConfigObject.AgentType, out agentTypeFromName))
            {
                configObject.setAgentType(agentTypeFromName);
            }
        }

        /// <summary>
        /// Adds the name on top of the Parent level. The AConfigObject overload below follows the
        /// same two steps for its own base type.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.ASubHierarchicalConfigObject pbConfigObject,
            ASubHierarchicalConfigObject configObject)
        {
            if (pbConfigObject == null)
            {
                return;
            }

            Populate(pbConfigObject.Parent, configObject);
            configObject.setName(pbConfigObject.Name);
        }

        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.AConfigObject pbConfigObject,
            AConfigObject configObject)
        {
            if (pbConfigObject == null)
            {
                return;
            }
            Populate(pbConfigObject.Parent, configObject);
            configObject.setName(pbConfigObject.Name);
        }

        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject pbConfigObject,
            AAppConfigObject configObject)
        {
            if (pbConfigObject == null)
            {
                return;
            }
            Populate(pbConfigObject.Parent, configObject);
            configObject.setApplicationId(pbConfigObject.ApplicationId);
        }

        /// <summary>
        /// Adds the three gatherer flags after the Parent chain, so every POJO, HTTP and SQL
        /// gatherer config shares this base handling.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.ADataGathererConfig pbDataGathererConfig,
            ADataGathererConfig dataGathererConfig)
        {
            if (pbDataGathererConfig == null)
            {
                return;
            }
            Populate(pbDataGathererConfig.Parent, dataGathererConfig);
            dataGathererConfig.setAttachToNewDiscoveredBTs(pbDataGathererConfig.AttachToNewDiscoveredBTs);
            dataGathererConfig.setEnabledForApm(pbDataGathererConfig.EnabledForApm);
            dataGathererConfig.setEnabledForAnalytics(pbDataGathererConfig.EnabledForAnalytics);
        }

        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject pbConfigObject,
            AAppComponentConfigObject configObject)
        {
            if (pbConfigObject == null)
            {
                return;
            }

            Populate(pbConfigObject.Parent, configObject);
            configObject.setApplicationComponentId(pbConfigObject.ApplicationComponentId);
        }

        /// <summary>
        /// Converts a sequence of method gatherer configs. A null sequence gives an empty array,
        /// never null.
        /// </summary>
        private static MethodInvocationDataGathererConfig[] Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig>
                pbMidgcs)
        {
            var list = new List<MethodInvocationDataGathererConfig>();
            if (pbMidgcs == null)
            {
                return list.ToArray();
            }

            foreach (var pbMidgc in pbMidgcs)
            {
                list.Add(Convert(pbMidgc));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Converts info point metric definitions, and like the other sequence converters it
        /// returns an empty array for null input.
        /// </summary>
        private static InfoPointMetricDefinition[] Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition> pbIpmds)
        {
            var list = new List<InfoPointMetricDefinition>();
            if (pbIpmds == null)
            {
                return list.ToArray();
            }

            foreach (var pbIpmd in pbIpmds)
            {
                var ipmd = new InfoPointMetricDefinition();
                Populate(pbIpmd.Parent, ipmd);
                ipmd.setMethodDataGathererConfig(Convert(pbIpmd.MethodDataGathererConfig));
                ipmd.setMetricId(pbIpmd.MetricId);
                // The rollup type must match a MetricTimeRollupType member name, or Enum.Parse
                // throws; the parsed value is then boxed into the nullable setter type.
                ipmd.setMetricTimeRollupType(
                    (MetricTimeRollupType?)Enum.Parse(typeof(MetricTimeRollupType), pbIpmd.MetricTimeRollupType));
                list.Add(ipmd);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns a List, not an array, because that is what setBackendConfigs receives; null
        /// input gives an empty list.
        /// </summary>
        private static List<BackendDiscoveryConfig> Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.BackendDiscoveryConfig> pbBdcs)
        {
            var list = new List<BackendDiscoveryConfig>();
            if (pbBdcs == null)
            {
                return list;
            }

            foreach (var pbBdc in pbBdcs)
            {
                var bdc = new BackendDiscoveryConfig();
                Populate(pbBdc.Parent, bdc);
                bdc.setCorrelationEnabled(pbBdc.CorrelationEnabled);
                bdc.setExitPointType(pbBdc.ExitPointType);
                bdc.setExitPointSubType(pbBdc.ExitPointSubType);
                bdc.setPriority(pbBdc.Priority);
                bdc.setDiscoveryConditions(
                    Convert(pbBdc.DiscoveryConditions));
                bdc.setSupportsCorrelation(pbBdc.SupportsCorrelation);
                bdc.setIdentityOptions(Convert(pbBdc.IdentityOptions));
                bdc.setDiscoveryEnabled(pbBdc.DiscoveryEnabled);
                list.Add(bdc);
            }

            return list;
        }

        /// <summary>
        /// Converts discovery conditions, each with an identity name and a string match.
        /// </summary>
        private static BackendDiscoveryCondition[] Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.BackendDiscoveryCondition> pbBdcs)
        {
            var list = new List<BackendDiscoveryCondition>();
            if (pbBdcs == null)
            {
                return list.ToArray();
            }

            foreach (var pbBdc in pbBdcs)
            {
                var bdc = new BackendDiscoveryCondition();
                Populate(pbBdc.Parent, bdc);
                bdc.setIdentityName(pbBdc.IdentityName);
                bdc.setMatch(Convert(pbBdc.Match));
                list.Add(bdc);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Converts identity options. Naming actions and naming options are each filled by the
        /// helper into their own list.
        /// </summary>
        private static BackendIdentityOption[] Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.BackendIdentityOption> pbBios)
        {
            var list = new List<BackendIdentityOption>();
            if (pbBios == null)
            {
                return list.ToArray();
            }

            foreach (var pbBio in pbBios)
            {
                var bio = new BackendIdentityOption();
                Populate(pbBio.Parent, bio);
                bio.setEnabled(pbBio.Enabled);
                bio.setName(pbBio.Name);
                var nameValuePairs = new List<NameValuePair>();
                ProtobufPayloadHelper.Convert(nameValuePairs, pbBio.NamingActions);
                bio.setNamingActions(nameValuePairs.ToArray());
                // A fresh list is required here, because reusing the first one would add the
                // options to the actions already held in it.
                nameValuePairs = new List<NameValuePair>();
                ProtobufPayloadHelper.Convert(nameValuePairs, pbBio.NamingOptions);
                bio.setNamingOptions(nameValuePairs.ToArray());
                list.Add(bio);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Builds the .NET error configuration: inherited error settings come from the Parent
        /// chain, then the four .NET logging switches are copied. A null input returns null.
        /// </summary>
        public static DotNetErrorConfiguration Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.DotNetErrorConfiguration pbErrorConfiguration)
        {
            if (pbErrorConfiguration == null)
            {
                return null;
            }
            Logger.Trace($"Pb.DotNetErrorConfiguration = {pbErrorConfiguration}");
            var ec = new DotNetErrorConfiguration();
            Populate(pbErrorConfiguration.Parent, ec);
            ec.setDisableEventLog(pbErrorConfiguration.DisableEventLog);
            ec.setDisableLog4NetLogging(pbErrorConfiguration.DisableLog4NetLogging);
            ec.setDisableNLog(pbErrorConfiguration.DisableNLog);
            ec.setDisableSystemTrace(pbErrorConfiguration.DisableSystemTrace);
            return ec;
        }

        /// <summary>
        /// Copies the general error settings, including nested logger definitions, HTTP code
        /// ranges, redirect pages, message patterns and per-entity overrides, each converted
        /// element by element into arrays.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.ErrorConfiguration pbErrorConfiguration,
            ErrorConfiguration errorConfiguration)
        {
            if (pbErrorConfiguration == null)
            {
                return;
            }
            Populate(pbErrorConfiguration.Parent, errorConfiguration);
            errorConfiguration.setIgnoreExceptions(pbErrorConfiguration.IgnoreExceptions.ToList().ToArray());
            errorConfiguration.setIgnoreLoggerNames(pbErrorConfiguration.IgnoreLoggerNames.ToList().ToArray());
            // Select runs Convert on each protobuf element, and ToArray forces that to happen
            // right away, so the array holds finished DTOs.
            errorConfiguration.setCustomerLoggerDefinitions(
                pbErrorConfiguration.CustomerLoggerDefinitions.Select(pbCld => Convert(pbCld)).ToArray());
            errorConfiguration.setHttpErrorReturnCodes(Convert(pbErrorConfiguration.HttpErrorReturnCodes));
            errorConfiguration.setErrorRedirectPages(Convert(pbErrorConfiguration.ErrorRedirectPages));
            errorConfiguration.setDisableJavaLogging(pbErrorConfiguration.DisableJavaLogging);
            errorConfiguration.setDisableLog4JLogging(pbErrorConfiguration.DisableLog4JLogging);
            errorConfiguration.setDisableDefaultHTTPErrorCode(
                pbErrorConfiguration.DisableDefaultHTTPErrorCode);
            errorConfiguration.setIgnoreExceptionMsgPatterns(
                Convert(pbErrorConfiguration.IgnoreExceptionMsgPatterns));
            errorConfiguration.setCaptureLoggerErrorAndFatalMessages(
                pbErrorConfiguration.CaptureLoggerErrorAndFatalMessages);
            errorConfiguration.setIgnoreLoggerMsgPatterns(
                Convert(pbErrorConfiguration.IgnoreLoggerMsgPatterns));
            errorConfiguration.setMaxFramesInRootCause(pbErrorConfiguration.MaxFramesInRootCause);
            errorConfiguration.setStackTraceLineLimit(pbErrorConfiguration.StackTraceLineLimit);
            errorConfiguration.setMarkTransactionAsErrorOnErrorMessageLog(
                pbErrorConfiguration.MarkTransactionAsErrorOnErrorMessageLog);
            errorConfiguration.setDisableSLF4JLogging(pbErrorConfiguration.DisableSLF4JLogging);
            errorConfiguration.setEntityErrorConfigurations(
                pbErrorConfiguration.EntityErrorConfigurations.Select(pbEc => Convert(pbEc)).ToArray());
        }

        /// <summary>
        /// Has no null guard; it is called only from Select over repeated fields, and those yield
        /// non-null elements.
        /// </summary>
        private static CustomLoggerDefinition Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.CustomLoggerDefinition pbCustomLoggerDefinition)
        {
            var cld = new CustomLoggerDefinition();
            Populate(pbCustomLoggerDefinition.Parent, cld);
            cld.setDefinition(Convert(pbCustomLoggerDefinition.Definition));
            cld.setDisable(pbCustomLoggerDefinition.Disable);
            cld.setMethodParamExceptionIndex(pbCustomLoggerDefinition.MethodParamExceptionIndex);
            cld.setMethodParamMessageIndex(pbCustomLoggerDefinition.MethodParamMessageIndex);
            cld.setName(pbCustomLoggerDefinition.Name);
            return cld;
        }

        /// <summary>
        /// Takes the protobuf RepeatedField directly and does not check for null, so callers must
        /// pass a collection that exists.
        /// </summary>
        private static ErrorRedirectPage[] Convert(
            Google.Protobuf.Collections.RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.ErrorRedirectPage> pbErps)
        {
            var list = new List<ErrorRedirectPage>();
            foreach (var pbErp in pbErps)
            {
                var erp = new ErrorRedirectPage();
                Populate(pbErp.Parent, erp);
                erp.setDisable(pbErp.Disable);
                erp.setMatch(Convert(pbErp.Match));
                erp.setName(pbErp.Name);
                list.Add(erp);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Copies HTTP error code ranges. Lower and upper bounds are copied as given, and their
        /// order is not checked; for example, 400 and 499 stay as 400 and 499.
        /// </summary>
        private static HttpErrorReturnCode[] Convert(
            Google.Protobuf.Collections.RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.HttpErrorReturnCode> pbHercs)
        {
            var list = new List<HttpErrorReturnCode>();
            foreach (var pbHerc in pbHercs)
            {
                var herc = new HttpErrorReturnCode();
                Populate(pbHerc.Parent, herc);
                herc.setDisable(pbHerc.Disable);
                herc.setLowerBound(pbHerc.LowerBound);
                herc.setName(pbHerc.Name);
                herc.setUpperBound(pbHerc.UpperBound);
                list.Add(herc);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Entity-level overrides repeat part of the general error settings with an entity id and
        /// type added. The argument must be non-null, because its Parent is read at once.
        /// </summary>
        private static void Populate(
            global::Com.Ralbevel.Ee.Dto.Pb.EntityErrorConfiguration pbEntityErrorConfiguration,
            EntityErrorConfiguration entityErrorConfiguration)
        {
            Populate(pbEntityErrorConfiguration.Parent, entityErrorConfiguration);
            entityErrorConfiguration.setEntityId(pbEntityErrorConfiguration.EntityId);
            entityErrorConfiguration.setEntityType(pbEntityErrorConfiguration.EntityType);
            entityErrorConfiguration.setIgnoreExceptions(
                pbEntityErrorConfiguration.IgnoreExceptions.ToArray());
            entityErrorConfiguration.setIgnoreLoggerNames(
                pbEntityErrorConfiguration.IgnoreLoggerNames.ToArray());
            entityErrorConfiguration.setCustomerLoggerDefinitions(
                pbEntityErrorConfiguration.CustomerLoggerDefinitions.Select(pbCld => Convert(pbCld)).ToArray());
            entityErrorConfiguration.setHttpErrorReturnCodes(
                Convert(pbEntityErrorConfiguration.HttpErrorReturnCodes));
            entityErrorConfiguration.setErrorRedirectPages(Convert(pbEntityErrorConfiguration.ErrorRedirectPages));
            entityErrorConfiguration.setIgnoreExceptionMsgPatterns(
                Convert(pbEntityErrorConfiguration.IgnoreExceptionMsgPatterns));
            entityErrorConfiguration.setIgnoreLoggerMsgPatterns(
                Convert(pbEntityErrorConfiguration.IgnoreLoggerMsgPatterns));
        }

        /// <summary>
        /// Wrapper that allows EntityErrorConfiguration to be used in a Select projection.
        /// </summary>
        private static EntityErrorConfiguration Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.EntityErrorConfiguration pbEntityErrorConfiguration)
        {
            var ec = new EntityErrorConfiguration();
            Populate(pbEntityErrorConfiguration, ec);
            return ec;
        }

        /// <summary>
        /// Converts a method definition, including its match conditions, each with a nested string
        /// match and gatherer config. A null input returns null.
        /// </summary>
        public static POJOMethodDefinition Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition pbPojoMethodDefinition)
        {
            if (pbPojoMethodDefinition == null)
            {
                return null;
            }
            
            Logger.Trace($"Pb.POJOMethodDefinition = {pbPojoMethodDefinition}");

            var pojoMethodDefinition = new POJOMethodDefinition();
            Populate(pbPojoMethodDefinition.Parent, pojoMethodDefinition);
            pojoMethodDefinition.setModuleName(pbPojoMethodDefinition.ModuleName);
            pojoMethodDefinition.setClassName(pbPojoMethodDefinition.ClassName);
            var methodInvocationDataMatchCondition = new List<MethodInvocationDataMatchCondition>();
            foreach (var pbMidmc in pbPojoMethodDefinition.MatchConditions)
            {
                var midmc = new MethodInvocationDataMatchCondition();
                Populate(pbMidmc.Parent, midmc);
                midmc.setMatch(Convert(pbMidmc.Match));
                midmc.setMethodDataGathererConfig(Convert(pbMidmc.MethodDataGathererConfig));
                methodInvocationDataMatchCondition.Add(midmc);
            }

            pojoMethodDefinition.setMatchConditions(methodInvocationDataMatchCondition.ToArray());
            // MatchType has to name a POJOMatchType member, or Enum.Parse throws and the
            // definition is not built.
            pojoMethodDefinition.setMatchType(
                (POJOMatchType?)Enum.Parse(typeof(POJOMatchType), pbPojoMethodDefinition.MatchType));
            pojoMethodDefinition.setMethodName(pbPojoMethodDefinition.MethodName);
            pojoMethodDefinition.setMethodParameterTypes(
                pbPojoMethodDefinition.MethodParameterTypes.ToList().ToArray());
            return pojoMethodDefinition;
        }

        /// <summary>
        /// Converts each string match through the single-item overload; null input gives an empty
        /// array.
        /// </summary>
        private static StringMatch[] Convert(
            IEnumerable<global::Com.Ralbevel.Ee.Dto.Pb.StringMatch> pbSms)
        {
            var list = new List<StringMatch>();
            if (pbSms == null)
            {
                return list.ToArray();
            }

            foreach (var pbSm in pbSms)
            {
                list.Add(Convert(pbSm));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns null for null input. MatchType is parsed strictly by enum name, while the lists
        /// and flags are copied unchanged.
        /// </summary>
        public static StringMatch Convert(global::Com.Ralbevel.Ee.Dto.Pb.StringMatch pbStringMatch)
        {
            if (pbStringMatch == null)
            {
                return null;
            }

            var sm = new StringMatch();
            sm.setMatchType(
                (StringMatchType?)Enum.Parse(typeof(StringMatchType), pbStringMatch.MatchType));
            // An empty extended type or pattern is stored as null, so an unset field and "" look
            // the same afterwards; for example, ExtendedMatchPattern "" becomes null, and "abc"
            // stays "abc".
            sm.setExtendedMatchType(pbStringMatch.ExtendedMatchType == "" ? null : pbStringMatch.ExtendedMatchType);
            sm.setRegexGroups(pbStringMatch.RegexGroups.ToList().ToArray());
            sm.setInList(pbStringMatch.InList.ToList().ToArray());
            sm.setInverse(pbStringMatch.Inverse);
            sm.setMatchPattern(pbStringMatch.MatchPattern);
            sm.setExtendedMatchPattern(pbStringMatch.ExtendedMatchPattern == "" ? null : pbStringMatch.ExtendedMatchPattern);
            return sm;
        }

        /// <summary>
        /// Converts one method gatherer config. A null input returns null, and that null is passed
        /// into the arrays built by its callers.
        /// </summary>
        private static MethodInvocationDataGathererConfig Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig pbMethodInvocationDataGathererConfig)
        {
            if (pbMethodInvocationDataGathererConfig == null)
            {
                return null;
            }
            var midgc = new MethodInvocationDataGathererConfig();
            Populate(pbMethodInvocationDataGathererConfig.Parent,
                midgc);
            midgc.setGathererType(pbMethodInvocationDataGathererConfig.GathererType);
            midgc.setName(pbMethodInvocationDataGathererConfig.Name);
            // The transformer setter runs only when a transformer was sent, so its absence leaves
            // the DTO's own default in place.
            var idt = Convert(pbMethodInvocationDataGathererConfig.ObjectDataTransformer);
            if (idt != null)
            {
                midgc.setObjectDataTransformer(idt);
            }

            midgc.setPosition(pbMethodInvocationDataGathererConfig.Position);
            midgc.setReturnValue(pbMethodInvocationDataGathererConfig.ReturnValue);
            return midgc;
        }

        /// <summary>
        /// Copies the transformer fields as they are. The getter-method list is copied into a new
        /// array.
        /// </summary>
        public static ObjectDataTransformer Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.ObjectDataTransformer pbObjectDataTransformer)
        {
            if (pbObjectDataTransformer == null)
            {
                return null;
            }
            Logger.Trace($"Pb.ObjectDataTransformer = {pbObjectDataTransformer}");
            var odt = new ObjectDataTransformer();
            odt.setFieldName(pbObjectDataTransformer.FieldName);
            odt.setObjectStateGetterMethods(
                pbObjectDataTransformer.ObjectStateGetterMethods.ToList().ToArray());
            odt.setRegex(pbObjectDataTransformer.Regex);
            odt.setTransformerType(pbObjectDataTransformer.TransformerType);
            odt.setUserDefinedName(pbObjectDataTransformer.UserDefinedName);
            odt.setUseToString(pbObjectDataTransformer.UseToString);
            return odt;
        }

        /// <summary>
        /// Assembles one application's configuration from its sections. Each section converter
        /// returns null for a missing section, so an application can come back with any mix of null
        /// sections.
        /// </summary>
        private static AppWideConfiguration Convert(
            global::Com.Ralbevel.Ee.Dto.Pb.AppWideConfiguration pbAppWideConfiguration)
        {
            if (pbAppWideConfiguration == null)
            {
                return null;
            }

            var appWideConfiguration = new AppWideConfiguration();
            appWideConfiguration.setApplicationConfigurationTimestamp(
                pbAppWideConfiguration.ApplicationConfigurationTimestamp);
            appWideConfiguration.setDataGathererConfigurations(
                Convert(pbAppWideConfiguration.DataGathererConfigurations));
            appWideConfiguration.setErrorConfiguration(Convert(pbAppWideConfiguration.ErrorConfiguration));
            appWideConfiguration.setInfoPointGathererConfigurations(
                Convert(pbAppWideConfiguration.InfoPointGathererConfigurations));
            appWideConfiguration.setAsyncTransactionConfigurations(
                Convert(pbAppWideConfiguration.AsyncTransactionConfigurations));
            // The three tier maps are decoded by the static entry converters above, and tiers
            // whose values fail to convert stay present with null values.
            appWideConfiguration.setTierVsTransactionMonitoringService(
                ConvertFromTransactionMatchPointEntries(pbAppWideConfiguration.TierVsTransactionMonitoringService));
            appWideConfiguration.setTierVsCustomExitPointDefinitions(
                ConvertFromCustomExitPointDefinitionEntries(pbAppWideConfiguration
                    .TierVsCustomExitPointDefinitions));
            appWideConfiguration.setTierVsServiceEndpointDefinitionsWrapper(
                ConvertFromServiceEndpointDefinitionEntries(pbAppWideConfiguration
                    .TierVsServiceEndpointDefinitionsWrapper));
            return appWideConfiguration;
        }

        /// <summary>
        /// Encodes a tier-to-timestamp map as Entries with serialized LongPB values. The map itself
        /// must be non-null, because its Keys are read directly.
        /// </summary>
        private static Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries ConvertToPb(
            ADMap<string, long?> map)
        {
            var entries =
                new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
            foreach (var key in map.Keys)
            {
                // A null timestamp is sent as -1 and a null key as an empty string; for example,
                // {"web": null} becomes key "web" with value -1.
                var longValue = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongPB
                {
                    Entry = map.get(key) ?? -1L
                };

                var entry = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry
                {
                    Key = key ?? string.Empty,
                    Value = Google.Protobuf.ByteString.CopyFrom(ProtobufPayload.Convert(longValue))
                };
                entries.Entry.Add(entry);
            }

            return entries;
        }

        /// <summary>
        /// Encodes the outer application-to-timestamps map. Each value becomes a serialized
        /// timestamps message, and null keys become "".
        /// </summary>
        private static Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries ConvertToPb(
            ADMap<string, AgentAppWideConfigurationRequestTimestamps> map)
        {
            var entries =
                new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
            foreach (var key in map.Keys)
            {
                var entryAppWideConfigTimestamps =
                    ConvertToPb(map.get(key));

                var entry = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry
                {
                    Key = key ?? string.Empty,
                    Value = Google.Protobuf.ByteString.CopyFrom(
                        ProtobufPayload.Convert(entryAppWideConfigTimestamps))
                };
                entries.Entry.Add(entry);
            }

            return entries;
        }

        /// <summary>
        /// Copies the four scalar timestamps and encodes the three tier maps through the long-map
        /// overload. The input and all three of its maps must be non-null.
        /// </summary>
        private static Com.Ralbevel.Ee.Dto.Pb.AgentAppWideConfigurationRequestTimestamps
            ConvertToPb(AgentAppWideConfigurationRequestTimestamps timestamps)
        {
            return
                new Com.Ralbevel.Ee.Dto.Pb.AgentAppWideConfigurationRequestTimestamps
                {
                    ApplicationConfigurationTimestamp = timestamps.getApplicationConfigurationTimestamp(),
                    DataGathererConfigTimestamp = timestamps.getDataGathererConfigTimestamp(),
                    InfoPointGathererConfigTimestamp = timestamps.getInfoPointGathererConfigTimestamp(),
                    AsyncTransactionConfigChangeTimestamp = timestamps.getAsyncTransactionConfigChangeTimestamp(),
                    TierVsCustomExitPointDefinitionTimestamp =
                        ConvertToPb(timestamps.getTierVsCustomExitPointDefinitionTimestamp()),
                    TierVsTransactionConfigTimestamp =
                        ConvertToPb(timestamps.getTierVsTransactionConfigTimestamp()),
                    TierVsServiceEndpointTimestamp =
                        ConvertToPb(timestamps.getTierVsServiceEndpointTimestamp())
                };
        }

        /// <summary>
        /// Converts the map to protobuf, then adds its serialized bytes to the payload under the
        /// given key.
        /// </summary>
        protected void AddMapValueToPayload(
            string property, ADMap<string, AgentAppWideConfigurationRequestTimestamps> map)
        {
            var pbMap = ConvertToPb(map);
            Payload.AddEntry(property, ProtobufPayload.Convert(pbMap));
        }

        /// <summary>
        /// Leaves the back-off decision to the shared static helper, so the error count is judged
        /// by the same helper for every instance.
        /// </summary>
        protected override bool isRequestOverConnectionLimit(int errorCount)
        {
            return BackOffHelper.isRequestOverConnectionLimit(errorCount);
        }

    }
}
