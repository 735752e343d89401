/*
 * Defines string constants that name the agent's services, so code refers to each service through
 * one shared identifier.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public class AgentServiceNames
    {
        public const string TRANSACTION_MONITORING_SERVICE_NAME = "TransactionMonitoringService";

        public const string SNAPSHOT_SERVICE_NAME = "SnapshotService";

        public const string BCI_ENGINE_SERVICE_NAME = "BCIEngine";

        public const string BCI_FIXER_SERVICE_NAME = "BCIFixer";

        public const string JMX_SERVICE_NAME = "JMXService";

        /// <summary>
        /// Service Name (3.8 versions and later)
        /// </summary>
        public const string AGENT_DIAGNOSTIC_SERVICE = "AgentDiagnosticsService";

        /// <summary>
        /// The constant's name and its value differ here, so searching for the value
        /// "Agent17Service" will not find the name.
        /// </summary>
        public const string JAVA_17_AGENT_SERVICE = "Agent17Service";
        public const string OBJECT_MONITORING_SERVICE = "ObjectMonitoringService";
        public const string CLRMETRICS_SERVICE = "CLRMetricsService";

        public const string DEBUG_LOGGING_SERVICE = "DebugLoggingService";

        /// <summary>
        /// The value is "LogUploaderService", not the constant's doubled name.
        /// </summary>
        public const string LOGUPLOADERSERVICE_SERVICE = "LogUploaderService";

        public const string AGENTOPERATION_SERVICE = "AgentOperationService";

        public const string AGENT_PROXY_SERVICE = "AgentProxyService";

        /// <summary>
        /// New Service Name (3.9 versions and later)
        /// </summary>
        public const string METRIC_SERVICE = "MetricService";
   
        /// <summary>
        /// The value is "ResourceMonitoringService", longer than the constant name suggests.
        /// </summary>
        public const string RESOURCE_SERVICE = "ResourceMonitoringService";
   
        public const string DYNAMIC_SERVICE = "DynamicService";

        public const string DYNAMIC_SERVICE_MANAGER = "DynamicServiceManager";

        public const string INSTRUMENTATION_SDK_PLUGIN_MANAGER = "InstrumentationSdkPluginManager";

        public const string LOG_PARSER_SERVICE = "LogParserService";

        public const string DERIVED_METRIC_SERVICE = "DerivedMetricService";

        /// <summary>
        /// The value is "MultiAgentManager", with no "Service" suffix.
        /// </summary>
        public const string MULTI_AGENT_MANAGER_SERVICE = "MultiAgentManager";

        public const string AGENT_RESOURCE_MONITOR = "AgentResourceMonitor";

        /// <summary>
        /// Prometheus Metric Service Name (4.5.21 versions and later)
        /// </summary>
        public const string PROMETHEUS_METRIC_SERVICE = "PrometheusMetricService";

    }
}
