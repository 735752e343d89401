using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ControllerStub
{
    /// <summary>
    /// /controller/instance/{machine}/... as the app agents call it. applicationConfiguration_PB_
    /// registers the node under the application, tier and node names posted (each held once by
    /// name; the host gets its machine id as for the machine agent) and answers the machine,
    /// application, tier and node ids, and the stand-in's node properties (NODE_PROPERTIES) when it
    /// holds any, its custom loggers (bt-error-configuration) and its BTs with slow thresholds
    /// (business-transactions, bt-sla-configuration) when it holds any, with no other
    /// configuration beside them; a later poll is answered
    /// STATUS "Success", or asked to register again when its machine id is not one the stand-in
    /// gave. btregistration_PB_ answers each posted business transaction, backend and error type
    /// (application diagnostic data) with an id, the same for a name the application registered
    /// before (the internal name the agent posts, else the name); backends are held as the
    /// application's. metrics_PB_, snapshotdata_PB_, events_PB_ and topsummarystats_PB_ naming a
    /// node are kept on the node (StubNode.Reports); those naming none, or node "0", are the
    /// machine agent's.
    /// </summary>
    internal sealed class AppAgentsHandler
    {
        private readonly ControllerServer _server;
        private readonly MachineAgentsHandler _machineAgents;
        private readonly Dictionary<string, int> _idByKey = new Dictionary<string, int>();
        private readonly Dictionary<string, string> _applicationByMachine = new Dictionary<string, string>();
        private readonly Dictionary<string, int> _nodeByMachine = new Dictionary<string, int>();
        private bool _logCaptureSent;

        public AppAgentsHandler(ControllerServer server, MachineAgentsHandler machineAgents)
        {
            _server = server;
            _machineAgents = machineAgents;
        }

        public StubResponse ApplicationConfiguration(ReceivedRequest request)
        {
            string applicationName = MachineAgentsHandler.PostedValue(request, "application-name");
            if (applicationName == null)
            {
                return MachineAgentsHandler.Success(_machineAgents.IsKnown(request)
                    ? Analytics(ApplicationOf(MachineAgentsHandler.MachineOf(request))).Concat(LogCapture(MachineAgentsHandler.MachineOf(request))).Concat(Eum()).ToList()
                    : new List<KeyValuePair<string, byte[]>> { Text("app-agent-reregistration", "true") });
            }
            string tierName = MachineAgentsHandler.PostedValue(request, "application-component-name") ?? string.Empty;
            string nodeName = MachineAgentsHandler.PostedValue(request, "application-component-node-name") ?? string.Empty;
            int machineId = _machineAgents.MachineIdOf(MachineAgentsHandler.PostedValue(request, "unique-host-identifier") ?? string.Empty);
            StubApplication application;
            StubNode node;
            lock (_server)
            {
                application = _server.Applications.FirstOrDefault(a => a.Name == applicationName) ?? _server.AddApplication(applicationName);
                StubTier tier = application.Tiers.FirstOrDefault(t => t.Name == tierName)
                    ?? application.AddTier(tierName, MachineAgentsHandler.PostedValue(request, "agent-type"));
                node = application.Nodes.FirstOrDefault(n => n.Tier == tier && n.Name == nodeName) ?? application.AddNode(nodeName, tier);
                _applicationByMachine[machineId.ToString()] = application.Name;
                _nodeByMachine[machineId.ToString()] = node.Id;
            }
            var answer = new List<KeyValuePair<string, byte[]>>
            {
                Text("machine-id", machineId.ToString()),
                Text("application-id", IdOf("application:" + application.Name).ToString()),
                Text("component-id", node.Tier.Id.ToString()),
                Text("node-id", node.Id.ToString()),
                new KeyValuePair<string, byte[]>("custom-exit-point-definitions", MessagingBackendDiscovery()),
            }.Concat(Analytics(application.Name)).Concat(Eum()).ToList();
            if (_server.NodeProperties.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("NODE_PROPERTIES", NodeProperties()));
            }
            if (_server.CustomLoggers.Count > 0 || _server.ErrorRedirectPages.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("bt-error-configuration", ErrorConfiguration()));
            }
            if (_server.SlowThresholds.Count > 0 || _server.DataGatherers.Count > 0)
            {
                answer.AddRange(SlowThresholds(application.Name, node.Tier.Id));
            }
            if (_server.DataGatherers.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("data-gatherer-config", DataGathererConfiguration()));
            }
            if (_server.ServiceEndpoints.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("service-end-points", ServiceEndpoints()));
                answer.Add(new KeyValuePair<string, byte[]>("service-end-points-timestamp", PayloadEntries.Int64(1, 1)));
            }
            if (_server.InfoPoints.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("info-point-gatherer-config", InfoPointConfiguration()));
            }
            if (_server.PocoEntryPoints.Count > 0)
            {
                answer.Add(Text("transaction-monitoring-service", TransactionConfiguration()));
            }
            return MachineAgentsHandler.Success(answer);
        }

        /// <summary>
        /// The business transactions of SlowThresholds as the application's known ones
        /// (business-transactions: BusinessTransactionList as in RegisterTransactions, entryPointType 2
        /// and entryPointTypeString 13 "ASP_DOTNET", internalName 3, componentId 4 the tier's) and their
        /// configuration (bt-sla-configuration: BTConfigurations {timestamp 2, Entries configs 3 of BT id
        /// to BTConfiguration {SnapshotCollectionPolicy policy 3 (all off), BTRequestThresholds
        /// requestThresholds 5 {startingNodeSlowThreshold 2, startingNodeExtremelySlowThreshold 3 (twice
        /// it), exitCallSlowThreshold 4, continuingSegmentSlowThreshold 5, PercentileConfiguration 7
        /// (off)}, enabledForEUM 6 with EumEnabled}}, each RequestThreshold {evaluationType 2 "STATIC",
        /// staticThresholdInMillis 5}), and the POCO BTs of DataGatherers (entryPointType "POCO"), each
        /// configured with its data gatherer (dataGathererIds 4), a snapshot of every call (policy 3
        /// {occuranceSnapshotCollectionEnabled 12, nthOccurance 13 = 1}) and the usual thresholds (slow
        /// at 3 standard deviations, very slow at 4: evaluationType "STANDARD_DEVIATION",
        /// standardDeviationThreshold 6, a float).
        /// </summary>
        private List<KeyValuePair<string, byte[]>> SlowThresholds(string applicationName, int tierId)
        {
            var transactions = new List<byte>();
            var configurations = new List<KeyValuePair<string, byte[]>>();
            foreach (var threshold in _server.SlowThresholds)
            {
                int id = IdOf("transaction:" + applicationName + "/" + threshold.Key);
                byte[] named = PayloadEntries.Field(1, PayloadEntries.Int64(2, id)).Concat(Utf8(2, threshold.Key)).ToArray();
                byte[] parent = new[] { 1, 1, 1 }.Aggregate(named, (message, field) => PayloadEntries.Field(field, message));
                transactions.AddRange(PayloadEntries.Field(2, parent.Concat(Utf8(2, "ASP_DOTNET")).Concat(Utf8(3, threshold.Key))
                    .Concat(PayloadEntries.Int64(4, tierId)).Concat(Utf8(13, "ASP_DOTNET")).ToArray()));
                byte[] slow = Utf8(2, "STATIC").Concat(PayloadEntries.Int64(5, threshold.Value)).ToArray();
                byte[] verySlow = Utf8(2, "STATIC").Concat(PayloadEntries.Int64(5, 2 * threshold.Value)).ToArray();
                _server.EndToEndDemarcations.TryGetValue(threshold.Key, out string demarcation);
                byte[] asyncConfigIds = demarcation == null ? new byte[0] : PayloadEntries.Int64(7, IdOf("async-transaction-config:" + demarcation));
                configurations.Add(new KeyValuePair<string, byte[]>(id.ToString(),
                    PayloadEntries.Field(3, new byte[0]).Concat(PayloadEntries.Field(5, PayloadEntries.Field(2, slow).Concat(PayloadEntries.Field(3, verySlow))
                        .Concat(PayloadEntries.Field(4, slow)).Concat(PayloadEntries.Field(5, slow)).Concat(PayloadEntries.Field(7, new byte[0])).ToArray()))
                    .Concat(_server.EumEnabled ? PayloadEntries.Int64(6, 1) : new byte[0]).Concat(asyncConfigIds).ToArray()));
            }
            foreach (var gatherer in _server.DataGatherers)
            {
                int id = IdOf("transaction:" + applicationName + "/" + gatherer.Value);
                byte[] named = PayloadEntries.Field(1, PayloadEntries.Int64(2, id)).Concat(Utf8(2, gatherer.Value)).ToArray();
                byte[] parent = new[] { 1, 1, 1 }.Aggregate(named, (message, field) => PayloadEntries.Field(field, message));
                transactions.AddRange(PayloadEntries.Field(2, parent.Concat(Utf8(2, "POCO")).Concat(Utf8(3, gatherer.Value))
                    .Concat(PayloadEntries.Int64(4, tierId)).Concat(Utf8(13, "POCO")).ToArray()));
                byte[] everyCall = PayloadEntries.Int64(12, 1).Concat(PayloadEntries.Int64(13, 1)).ToArray();
                byte[] slow = Utf8(2, "STANDARD_DEVIATION").Concat(new byte[] { 6 << 3 | 5 }).Concat(BitConverter.GetBytes(3f)).ToArray();
                byte[] verySlow = Utf8(2, "STANDARD_DEVIATION").Concat(new byte[] { 6 << 3 | 5 }).Concat(BitConverter.GetBytes(4f)).ToArray();
                configurations.Add(new KeyValuePair<string, byte[]>(id.ToString(),
                    PayloadEntries.Field(3, everyCall).Concat(PayloadEntries.Int64(4, IdOf("data-gatherer:" + gatherer.Key)))
                        .Concat(PayloadEntries.Field(5, PayloadEntries.Field(2, slow).Concat(PayloadEntries.Field(3, verySlow))
                        .Concat(PayloadEntries.Field(4, slow)).Concat(PayloadEntries.Field(5, slow)).Concat(PayloadEntries.Field(7, new byte[0])).ToArray())).ToArray()));
            }
            byte[] timestamp = PayloadEntries.Int64(2, 1);
            var answer = new List<KeyValuePair<string, byte[]>>
            {
                new KeyValuePair<string, byte[]>("business-transactions", transactions.ToArray()),
                new KeyValuePair<string, byte[]>("business-transactions-timestamp", PayloadEntries.Int64(1, 1)),
                new KeyValuePair<string, byte[]>("bt-sla-configuration", timestamp.Concat(PayloadEntries.Field(3, PayloadEntries.Write(configurations))).ToArray()),
            };
            if (_server.EndToEndDemarcations.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("async-transaction-configs", AsyncTransactionConfigs()));
            }
            return answer;
        }

        /// <summary>
        /// async-transaction-configs: AsyncTransactionConfigs {timestamp 2, AsyncTransactionConfig
        /// asyncTransactionConfigs 3 {parent 1 (AAppConfigObject {parent 1 (AConfigObject {parent 1
        /// {id 2}})}), configType 2 "CLASS_METHOD_DEMARCATION",
        /// methodDefinition 3 (POJOMethodDefinition as in ErrorConfiguration)}}, one per method of
        /// EndToEndDemarcations.
        /// </summary>
        private byte[] AsyncTransactionConfigs()
        {
            var configs = new List<byte>(PayloadEntries.Int64(2, 1));
            foreach (string demarcation in _server.EndToEndDemarcations.Values.Distinct())
            {
                int id = IdOf("async-transaction-config:" + demarcation);
                byte[] parent = PayloadEntries.Field(1, PayloadEntries.Field(1, PayloadEntries.Field(1, PayloadEntries.Int64(2, id))));
                configs.AddRange(PayloadEntries.Field(3, parent.Concat(Utf8(2, "CLASS_METHOD_DEMARCATION")).Concat(PayloadEntries.Field(3, MethodDefinition(id, demarcation))).ToArray()));
            }
            return configs.ToArray();
        }

        /// <summary>
        /// transaction-monitoring-service: the business-transactions document (time-stamp 1) of a
        /// new application, each entry point type on with automatic discovery by its usual naming
        /// scheme, POCO's discovery off and a custom transaction per POCO entry point, a poco-rule
        /// matching its class (matches-class) and method by name (EQUALS).
        /// </summary>
        private string TransactionConfiguration()
        {
            var root = new XElement("business-transactions", new XAttribute("time-stamp", 1));
            var uriNaming = new[] { new XElement("property", new XAttribute("name", "uri-length"), new XAttribute("value", "first-n-segments")),
                new XElement("property", new XAttribute("name", "segment-length"), new XAttribute("value", "2")) };
            foreach (var type in new[] { new { Tag = "asp-dotnet-entry-points", Naming = "uri" }, new { Tag = "asp-dotnet-web-service-entry-points", Naming = "service-name-and-operation-name" },
                new { Tag = "wcf-entry-points", Naming = "service-name-and-operation-name" }, new { Tag = "poco-entry-points", Naming = "fully-qualified-class-name" },
                new { Tag = "dotnet-jms-entry-points", Naming = "destination-name" }, new { Tag = "dotnet-remoting-entry-points", Naming = "service-name-and-operation-name" } })
            {
                var custom = new XElement("custom");
                if (type.Tag == "poco-entry-points")
                {
                    foreach (var entryPoint in _server.PocoEntryPoints)
                    {
                        custom.Add(new XElement("transaction", new XAttribute("name", entryPoint.Value), new XAttribute("id", IdOf("poco:" + entryPoint.Key)),
                            PocoRule(entryPoint.Key)));
                    }
                }
                root.Add(new XElement(type.Tag, new XAttribute("enabled", "true"), custom,
                    new XElement("automatic-transaction-discovery", new XAttribute("enabled", type.Tag != "poco-entry-points"), new XAttribute("resolution", "first-entry-point"),
                        new XElement("excludes"), new XElement("naming-scheme", new XAttribute("type", type.Naming), type.Naming == "uri" ? uriNaming : null))));
            }
            return root.ToString();
        }

        /// <summary>
        /// ProtocolBufferDataGathererConfigs {timestamp 2, repeated POJODataGathererConfig 4}: per data
        /// gatherer, parent 1 (ADataGathererConfig {parent 1 (AAppConfigObject {parent 1 (AConfigObject
        /// {parent 1 {id 2}, name 2 "Parameter 0"})}), enabledForApm 3}), definition 2 (its method) and
        /// methodDataGathererConfigs 3: the first parameter (gathererType 2 POSITION_GATHERER_TYPE, name
        /// 3, position 5 = 0, objectDataTransformer 6 {transformerType 2 TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE}).
        /// </summary>
        private byte[] DataGathererConfiguration()
        {
            var configs = new List<byte>(PayloadEntries.Int64(2, 1));
            foreach (var gatherer in _server.DataGatherers)
            {
                int id = IdOf("data-gatherer:" + gatherer.Key);
                byte[] named = PayloadEntries.Field(1, PayloadEntries.Int64(2, id)).Concat(Utf8(2, "Parameter 0")).ToArray();
                byte[] parameter = Utf8(2, "POSITION_GATHERER_TYPE").Concat(Utf8(3, "Parameter 0"))
                    .Concat(PayloadEntries.Field(6, Utf8(2, "TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE"))).ToArray();
                byte[] parent = PayloadEntries.Field(1, PayloadEntries.Field(1, named)).Concat(PayloadEntries.Int64(3, 1)).ToArray();
                configs.AddRange(PayloadEntries.Field(4, PayloadEntries.Field(1, parent).Concat(PayloadEntries.Field(2, MethodDefinition(id, gatherer.Key)))
                    .Concat(PayloadEntries.Field(3, parameter)).ToArray()));
            }
            return configs.ToArray();
        }

        /// <summary>
        /// InfoPointGathererConfigs {timestamp 2, repeated InfoPointGathererConfig 3}: per information
        /// point, parent 1 (AAppConfigObject {parent 1 (AConfigObject {parent 1 {id 2}, name 2})}),
        /// methodDefinition 2 (its method) and metricDefinitions 3: InfoPointMetricDefinition {parent 1
        /// (AConfigObject, name "Parameter 0"), methodDataGathererConfig 2 {gathererType 2
        /// POSITION_GATHERER_TYPE, position 5 = 0, objectDataTransformer 6 {transformerType 2
        /// TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE}}, metricTimeRollupType 4 SUM}.
        /// </summary>
        private byte[] InfoPointConfiguration()
        {
            var configs = new List<byte>(PayloadEntries.Int64(2, 1));
            foreach (var infoPoint in _server.InfoPoints)
            {
                int id = IdOf("info-point:" + infoPoint.Key);
                byte[] named = PayloadEntries.Field(1, PayloadEntries.Int64(2, id)).Concat(Utf8(2, infoPoint.Value)).ToArray();
                byte[] gatherer = Utf8(2, "POSITION_GATHERER_TYPE").Concat(Utf8(3, "Parameter 0"))
                    .Concat(PayloadEntries.Field(6, Utf8(2, "TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE"))).ToArray();
                byte[] metric = PayloadEntries.Field(1, PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("info-point-metric:" + infoPoint.Key))).Concat(Utf8(2, "Parameter 0")).ToArray())
                    .Concat(PayloadEntries.Field(2, gatherer)).Concat(Utf8(4, "SUM")).ToArray();
                configs.AddRange(PayloadEntries.Field(3, PayloadEntries.Field(1, PayloadEntries.Field(1, named))
                    .Concat(PayloadEntries.Field(2, MethodDefinition(id, infoPoint.Key))).Concat(PayloadEntries.Field(3, metric)).ToArray()));
            }
            return configs.ToArray();
        }

        /// <summary>
        /// POJOMethodDefinition {parent 1 {id 2}, matchType 2 MATCHES_CLASS, className 3, methodName 4}
        /// of "Namespace.Class.Method".
        /// </summary>
        private static byte[] MethodDefinition(int id, string method)
        {
            int dot = method.LastIndexOf('.');
            return PayloadEntries.Field(1, PayloadEntries.Int64(2, id)).Concat(Utf8(2, "MATCHES_CLASS")).Concat(Utf8(3, method.Substring(0, dot)))
                .Concat(Utf8(4, method.Substring(dot + 1))).ToArray();
        }

        /// <summary>
        /// ServiceEndpointDefinitionList {repeated ServiceEndpointDefinition = 2}: per service
        /// endpoint, parent 1 {parent 1 {parent 1 {id 2}}, name 2}, definitionName 3 (the name again),
        /// matchPointRuleXml 4 (its
        /// poco-rule) and entryPointTypeString 5 "POCO".
        /// </summary>
        private byte[] ServiceEndpoints()
        {
            var definitions = new List<byte>();
            foreach (var endpoint in _server.ServiceEndpoints)
            {
                byte[] parent = PayloadEntries.Field(1, PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("sep:" + endpoint.Key)))).Concat(Utf8(2, endpoint.Value)).ToArray();
                definitions.AddRange(PayloadEntries.Field(2, PayloadEntries.Field(1, parent).Concat(Utf8(3, endpoint.Value)).Concat(Utf8(4, PocoRule(endpoint.Key).ToString()))
                    .Concat(Utf8(5, "POCO")).ToArray()));
            }
            return definitions.ToArray();
        }

        /// <summary>
        /// A poco-rule matching the class of "Namespace.Class.Method" (matches-class) and its method
        /// by name (EQUALS).
        /// </summary>
        private static XElement PocoRule(string method)
        {
            int dot = method.LastIndexOf('.');
            return new XElement("poco-rule",
                new XElement("match-class", new XAttribute("type", "matches-class"), NameMatch(method.Substring(0, dot))),
                new XElement("match-method", NameMatch(method.Substring(dot + 1))));
        }

        private static XElement NameMatch(string value)
        {
            return new XElement("name", new XAttribute("filter-type", "EQUALS"), new XAttribute("filter-value", value));
        }

        /// <summary>
        /// bt-error-configuration (DotNetErrorConfiguration {ErrorConfiguration parent = 1}) with the
        /// stand-in's custom loggers and the agent's default settings beside them: ErrorConfiguration
        /// {parent 1 {id 2}, customerLoggerDefinitions 4, errorRedirectPages 6, captureLoggerErrorAndFatalMessages 11,
        /// maxFramesInRootCause 13, stackTraceLineLimit 14, markTransactionAsErrorOnErrorMessageLog 15};
        /// CustomLoggerDefinition {parent 1 {id 2}, definition 2 (POJOMethodDefinition {parent 1 {id 2},
        /// matchType 2, className 3, methodName 4}), methodParamExceptionIndex 3, name 4,
        /// methodParamMessageIndex 6}; ErrorRedirectPage {parent 1 {id 2}, name 2, match 3 (StringMatch
        /// {matchType 2 "CONTAINS", matchPattern 3})}.
        /// </summary>
        private byte[] ErrorConfiguration()
        {
            var configuration = new List<byte>(PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("error-configuration"))));
            foreach (string logger in _server.CustomLoggers)
            {
                byte[] id = PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("custom-logger:" + logger)));
                byte[] method = MethodDefinition(IdOf("custom-logger:" + logger), logger);
                configuration.AddRange(PayloadEntries.Field(4, id.Concat(PayloadEntries.Field(2, method)).Concat(PayloadEntries.Int64(3, 0))
                    .Concat(Utf8(4, logger)).Concat(PayloadEntries.Int64(6, 1)).ToArray()));
            }
            foreach (var page in _server.ErrorRedirectPages)
            {
                byte[] id = PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("error-page:" + page.Key)));
                configuration.AddRange(PayloadEntries.Field(6, id.Concat(Utf8(2, page.Key))
                    .Concat(PayloadEntries.Field(3, Utf8(2, "CONTAINS").Concat(Utf8(3, page.Value)).ToArray())).ToArray()));
            }
            configuration.AddRange(PayloadEntries.Int64(11, 1).Concat(PayloadEntries.Int64(13, 5)).Concat(PayloadEntries.Int64(14, 30)).Concat(PayloadEntries.Int64(15, 1)));
            return PayloadEntries.Field(1, configuration.ToArray());
        }

        /// <summary>
        /// NodeProperties {int64 timestamp = 2; repeated NameValuePair nameValuePairs = 3},
        /// NameValuePair {string name = 2; string value = 3}.
        /// </summary>
        private byte[] NodeProperties()
        {
            var properties = new List<byte>(PayloadEntries.Int64(2, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds));
            foreach (var property in _server.NodeProperties)
            {
                properties.AddRange(PayloadEntries.Field(3, PayloadEntries.Field(2, Encoding.UTF8.GetBytes(property.Key))
                    .Concat(PayloadEntries.Field(3, Encoding.UTF8.GetBytes(property.Value))).ToArray()));
            }
            return properties.ToArray();
        }

        /// <summary>
        /// custom-exit-point-definitions (CustomExitPointDefinitons: timestamp 2, backendConfigs 4)
        /// holding the default discovery of messaging backends, by which the agent resolves its
        /// messaging exits (RabbitMQ, MSMQ, ...), of Azure Service Fabric (a custom exit of that
        /// subtype, named by its URL) and of Mongo DB (by host, port and database): BackendDiscoveryConfig (parent 1 .name 2, identityOptions 3
        /// {name 2, namingOptions 3 {name 2, value 3}, enabled 5}, discoveryEnabled 4,
        /// correlationEnabled 5, supportsCorrelation 6, exitPointType 8, exitPointSubType 9).
        /// </summary>
        private static byte[] MessagingBackendDiscovery()
        {
            byte[] jms = BackendDiscovery("Default .NET JMS configuration", new[] { "Host", "Destination", "DestinationType", "Vendor" }, 4, Utf8(8, "JMS"));
            byte[] serviceFabric = BackendDiscovery("Default .NET Azure Service Fabric configuration", new[] { "URL", "OperationContract", "ServiceContract" }, 1,
                Utf8(8, "CUSTOM").Concat(Utf8(9, "Azure Service Fabric")).ToArray());
            byte[] mongo = BackendDiscovery("Default MongoDB configuration", new[] { "Host", "Port", "Database" }, 3, Utf8(8, "CUSTOM").Concat(Utf8(9, "Mongo DB")).ToArray());
            return PayloadEntries.Int64(2, 1).Concat(PayloadEntries.Field(4, jms)).Concat(PayloadEntries.Field(4, serviceFabric)).Concat(PayloadEntries.Field(4, mongo)).ToArray();
        }

        /// <summary>
        /// A discovery, correlation-enabled configuration whose first options are enabled, each option
        /// using its entire value.
        /// </summary>
        private static byte[] BackendDiscovery(string name, string[] options, int enabledOptions, byte[] exitPointType)
        {
            var config = new List<byte>(PayloadEntries.Field(1, Utf8(2, name)));
            for (int i = 0; i < options.Length; i++)
            {
                byte[] useEntireString = Utf8(2, "use-entire-string").Concat(Utf8(3, "True")).ToArray();
                config.AddRange(PayloadEntries.Field(3, Utf8(2, options[i]).Concat(PayloadEntries.Field(3, useEntireString)).Concat(PayloadEntries.Int64(5, i < enabledOptions ? 1 : 0)).ToArray()));
            }
            config.AddRange(PayloadEntries.Int64(4, 1).Concat(PayloadEntries.Int64(5, 1)).Concat(PayloadEntries.Int64(6, 1)).Concat(exitPointType));
            return config.ToArray();
        }

        private static byte[] Utf8(int field, string value)
        {
            return PayloadEntries.Field(field, Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Each list posted is answered under the same key, an item as posted with an id merged
        /// into it (a second parent holding the id), the same id for the same name in the
        /// application: business-transactions (BusinessTransactionList {repeated BusinessTransaction
        /// = 2}, id at parent.parent.parent.parent.id; a discovered one, posted with its
        /// internalName (3) only, is named by it at parent.parent.parent.name; createdOn = 7 set to
        /// now in milliseconds, as the agent writes it); unregistered-backends, answered as
        /// registered-backends (UnresolvedBackendCallInfoList {repeated = 2}, id at parent.id, named by exit point type
        /// and display name) and held as the application's backends. application-diagnostic-data
        /// (ApplicationDiagnosticDataList {repeated = 2}) is answered as Entries of diagnosticType
        /// (9) to Entries of key (4) to LongPB id.
        /// </summary>
        public StubResponse RegisterTransactions(ReceivedRequest request)
        {
            StubNode node = NodeOf(request);
            if (node == null)
            {
                return UnknownNode(request);
            }
            StubApplication application = _server.Applications.First(a => a.Nodes.Contains(node));
            var posted = PayloadEntries.Read(request.RawBody);
            var answer = new List<KeyValuePair<string, byte[]>>();

            var transactions = new List<byte>();
            foreach (byte[] transaction in Items(posted, "business-transactions"))
            {
                string name = Read(transaction, 3);
                name = name.Length > 0 ? name : Read(transaction, 1, 1, 1, 2);
                byte[] named = PayloadEntries.Field(1, PayloadEntries.Int64(2, IdOf("transaction:" + application.Name + "/" + name)))
                    .Concat(PayloadEntries.Field(2, Encoding.UTF8.GetBytes(name))).ToArray();
                byte[] parent = new[] { 1, 1, 1 }.Aggregate(named, (message, field) => PayloadEntries.Field(field, message));
                byte[] createdOn = PayloadEntries.Int64(7, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
                transactions.AddRange(PayloadEntries.Field(2, transaction.Concat(parent).Concat(createdOn).ToArray()));
            }
            if (transactions.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("business-transactions", transactions.ToArray()));
            }

            var backends = new List<byte>();
            foreach (byte[] backend in Items(posted, "unregistered-backends"))
            {
                string name = Read(backend, 6);
                string exitPointType = Read(backend, 2, 2);
                StubBackend held;
                lock (_server)
                {
                    held = application.Backends.FirstOrDefault(b => b.Name == name && b.ExitPointType == exitPointType)
                        ?? application.AddBackend(name, exitPointType);
                }
                backends.AddRange(PayloadEntries.Field(2, backend.Concat(PayloadEntries.Field(1, PayloadEntries.Int64(2, held.Id))).ToArray()));
            }
            if (backends.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("registered-backends", backends.ToArray()));
            }

            var diagnostics = Items(posted, "application-diagnostic-data").GroupBy(d => Read(d, 9)).Select(type =>
                new KeyValuePair<string, byte[]>(type.Key, PayloadEntries.Write(type.Select(d => Read(d, 4)).Distinct().Select(key =>
                    new KeyValuePair<string, byte[]>(key, PayloadEntries.Int64(1, IdOf("diagnostic:" + application.Name + "/" + type.Key + "/" + key))))))).ToList();
            if (diagnostics.Count > 0)
            {
                answer.Add(new KeyValuePair<string, byte[]>("application-diagnostic-data", PayloadEntries.Write(diagnostics)));
            }
            return MachineAgentsHandler.Success(answer);
        }

        public StubResponse Record(ReceivedRequest request)
        {
            string nodeId = MachineAgentsHandler.PostedValue(request, "node-id");
            if (nodeId == null || nodeId == "0")
            {
                return _machineAgents.Record(request);
            }
            StubNode node = NodeOf(request);
            if (node == null)
            {
                return UnknownNode(request);
            }
            lock (_server)
            {
                node.Reports.Add(request);
            }
            return MachineAgentsHandler.Success(new List<KeyValuePair<string, byte[]>>());
        }

        /// <summary>
        /// The node the posted node-id names, when the machine of the path is the one posted and
        /// known; else null.
        /// </summary>
        private StubNode NodeOf(ReceivedRequest request)
        {
            string nodeId = MachineAgentsHandler.PostedValue(request, "node-id");
            if (!_machineAgents.IsKnown(request) || MachineAgentsHandler.PostedValue(request, "machine-id") != MachineAgentsHandler.MachineOf(request))
            {
                return null;
            }
            return _server.Applications.SelectMany(a => a.Nodes).FirstOrDefault(n => n.Id.ToString() == nodeId);
        }

        /// <summary>
        /// The id of an application ("application:name"), business transaction
        /// ("transaction:application/name") or error type ("diagnostic:application/type/key"),
        /// the same each time it is named.
        /// </summary>
        private int IdOf(string key)
        {
            lock (_idByKey)
            {
                int id;
                if (!_idByKey.TryGetValue(key, out id))
                {
                    id = _server.NextId();
                    _idByKey.Add(key, id);
                }
                return id;
            }
        }

        /// <summary>
        /// With AnalyticsEnabled: analytics-dynamic-service-config (AnalyticsDynamicServiceConfig
        /// {timestamp 1, enabled 2}) and analytics-enabled-transactions (LongList {repeated int64
        /// 2}: every business transaction the application registered) with its timestamp.
        /// </summary>
        private List<KeyValuePair<string, byte[]>> Analytics(string applicationName)
        {
            var entries = new List<KeyValuePair<string, byte[]>>();
            if (!_server.AnalyticsEnabled || applicationName == null)
            {
                return entries;
            }
            var transactions = new List<byte>();
            lock (_idByKey)
            {
                foreach (var id in _idByKey.Where(e => e.Key.StartsWith("transaction:" + applicationName + "/")))
                {
                    transactions.AddRange(PayloadEntries.Int64(2, id.Value));
                }
            }
            entries.Add(new KeyValuePair<string, byte[]>("analytics-dynamic-service-config",
                PayloadEntries.Int64(1, 1).Concat(new byte[] { 2 << 3, 1 }).ToArray()));
            entries.Add(new KeyValuePair<string, byte[]>("analytics-enabled-transactions", transactions.ToArray()));
            entries.Add(new KeyValuePair<string, byte[]>("analytics-enabled-transactions-timestamp", PayloadEntries.Int64(1, transactions.Count)));
            return entries;
        }

        /// <summary>
        /// With LogCaptureRequested, once: app-agent-operation-info (AppAgentOperationInfo
        /// {repeated AppAgentOperation newOperations = 2}) holding operation 1,
        /// OPERATION_APP_AGENT_LOGS (parent {id 2} = 1, operationName 2, applicationComponentNodeId 4:
        /// the node last registered from the poll's machine, status 6 "PENDING").
        /// </summary>
        private List<KeyValuePair<string, byte[]>> LogCapture(string machineId)
        {
            var entries = new List<KeyValuePair<string, byte[]>>();
            lock (_idByKey)
            {
                if (!_server.LogCaptureRequested || _logCaptureSent)
                {
                    return entries;
                }
                _logCaptureSent = true;
            }
            int nodeId;
            lock (_server)
            {
                _nodeByMachine.TryGetValue(machineId, out nodeId);
            }
            byte[] operation = PayloadEntries.Field(1, PayloadEntries.Int64(2, 1))
                .Concat(PayloadEntries.Field(2, Encoding.UTF8.GetBytes("OPERATION_APP_AGENT_LOGS")))
                .Concat(PayloadEntries.Int64(4, nodeId))
                .Concat(PayloadEntries.Field(6, Encoding.UTF8.GetBytes("PENDING"))).ToArray();
            entries.Add(new KeyValuePair<string, byte[]>("app-agent-operation-info", PayloadEntries.Field(2, operation)));
            return entries;
        }

        /// <summary>
        /// With EumEnabled: callgraph-configuration-service (CallGraphConfiguration
        /// {samplingRateInMilliSeconds 2 = 10}), which the agent needs to read the application
        /// configuration at all, with instrumentation-level PRODUCTION, and eum-configuration (EUMConfiguration {enabled 2, injectedJSTemplate
        /// 3, automatic 6, eumCloudApplicationKey 8, eumBeaconUrl 9, eumJSUrl 10}).
        /// </summary>
        private List<KeyValuePair<string, byte[]>> Eum()
        {
            var entries = new List<KeyValuePair<string, byte[]>>();
            if (!_server.EumEnabled)
            {
                return entries;
            }
            entries.Add(new KeyValuePair<string, byte[]>("callgraph-configuration-service", PayloadEntries.Int64(2, 10)));
            entries.Add(Text("instrumentation-level", "PRODUCTION"));
            byte[] eum = new byte[] { 2 << 3, 1, 6 << 3, 1 }
                .Concat(PayloadEntries.Field(3, Encoding.UTF8.GetBytes("window['adrum-app-key'] = 'EUM-STUB-KEY';")))
                .Concat(PayloadEntries.Field(8, Encoding.UTF8.GetBytes("EUM-STUB-KEY")))
                .Concat(PayloadEntries.Field(9, Encoding.UTF8.GetBytes("http://127.0.0.1/eum")))
                .Concat(PayloadEntries.Field(10, Encoding.UTF8.GetBytes("http://127.0.0.1/adrum.js"))).ToArray();
            entries.Add(new KeyValuePair<string, byte[]>("eum-configuration", eum));
            return entries;
        }

        /// <summary>
        /// fileupload: the multipart part ZippedLogFile is kept (UploadedFiles, and written to the
        /// working directory under its file name).
        /// </summary>
        public StubResponse FileUpload(ReceivedRequest request)
        {
            string body = Encoding.GetEncoding("ISO-8859-1").GetString(request.RawBody);
            int field = body.IndexOf("name=\"ZippedLogFile\"; filename=\"", StringComparison.Ordinal);
            if (field < 0)
            {
                return new StubResponse(400, "No ZippedLogFile");
            }
            int nameStart = field + "name=\"ZippedLogFile\"; filename=\"".Length;
            string fileName = Path.GetFileName(body.Substring(nameStart, body.IndexOf('"', nameStart) - nameStart));
            string boundary = body.Substring(0, body.IndexOf("\r\n", body.IndexOf("--", StringComparison.Ordinal), StringComparison.Ordinal)).Trim();
            int start = body.IndexOf("\r\n\r\n", nameStart, StringComparison.Ordinal) + 4;
            int end = body.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
            byte[] content = request.RawBody.Skip(start).Take(end - start).ToArray();
            lock (_server)
            {
                _server.UploadedFiles[fileName] = content;
            }
            File.WriteAllBytes(fileName, content);
            Console.WriteLine("Kept ZippedLogFile {0} ({1} bytes)", fileName, content.Length);
            return new StubResponse(200, string.Empty);
        }

        /// <summary>
        /// The application whose node last registered from that machine (a later poll names only
        /// its machine); null for a machine none registered from.
        /// </summary>
        private string ApplicationOf(string machineId)
        {
            lock (_server)
            {
                string application;
                return _applicationByMachine.TryGetValue(machineId ?? string.Empty, out application) ? application : null;
            }
        }

        /// <summary>
        /// The items of the list posted under the key (each list holds its items as field 2).
        /// </summary>
        private static List<byte[]> Items(List<KeyValuePair<string, byte[]>> posted, string key)
        {
            return PayloadEntries.Fields(posted.Where(e => e.Key == key).Select(e => e.Value).FirstOrDefault(), 2);
        }

        /// <summary>
        /// The text at the path of fields (messages, then the string), "" where absent.
        /// </summary>
        private static string Read(byte[] message, params int[] path)
        {
            IEnumerable<byte[]> values = new[] { message };
            foreach (int field in path)
            {
                values = values.SelectMany(m => PayloadEntries.Fields(m, field)).ToList();
            }
            return Encoding.UTF8.GetString(values.FirstOrDefault() ?? new byte[0]);
        }

        private static KeyValuePair<string, byte[]> Text(string key, string value)
        {
            return new KeyValuePair<string, byte[]>(key, PayloadEntries.String(value));
        }

        private static StubResponse UnknownNode(ReceivedRequest request)
        {
            return new StubResponse(404, "No such node: " + MachineAgentsHandler.PostedValue(request, "node-id"));
        }
    }
}
