/*
 * Defines the configuration key strings and default values for the JMX service, along with the
 * abstract contract such a service implements. IJMXServiceConstants holds only constants.
 * IJMXService derives from it, so implementations can use those names unqualified, and it declares
 * abstract members for lifecycle, memory usage, MBean registration and the poller. C# allows one
 * base class, so the two kernel types listed after IJMXServiceConstants must be interfaces.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.spi
{
    /// <summary>
    /// Holds only constants, and IJMXService inherits it, so any subclass reaches these members
    /// without qualification.
    /// </summary>
    public class IJMXServiceConstants
    {
        /// <summary>
        /// These int values are const, so callers compile them in, and changing one means
        /// rebuilding every assembly that uses it. The static readonly fields further down are read
        /// at run time instead.
        /// </summary>
        public const int JMX_EVENT_THRESHOLD_PERCENTATGE_DEFAULT = 80;
        public const int JMX_JVM_METRICS_UPDATE_INTERVAL_IN_SECONDS_DEFAULT = 60;
        public const int JMX_SERVER_METRICS_UPDATE_INTERVAL_IN_SECONDS_DEFAULT = 15;
        public const int JMX_APPSERVER_MBEAN_FINDER_DELAY_IN_SECONDS_DEFAULT = 120;
        public const int JMX_APPSERVER_MBEAN_FINDER_RETRIES_DEFAULT = 2;
        public const int JMX_MEMORY_METRIC_RETRY_COUNT_DEFAULT = 5;
        /// <summary>
        /// These two values are the same as their field names, unlike the hyphenated keys that
        /// follow.
        /// </summary>
        public static readonly String JMX_GC_MINORCOLLECTIONBEAN = "JMX_GC_MINORCOLLECTIONBEAN";
        public static readonly String JMX_GC_MAJORCOLLECTIONBEAN = "JMX_GC_MAJORCOLLECTIONBEAN";
        public static readonly String HOTSPOT_GCMBEAN_LEAK_FIXED_IN = "1.6.0_21";
        /// <summary>
        /// From here on most fields are key strings. Where a bool *_DEFAULT follows a key with the
        /// same stem, it is that key's default; for example, JMX_SHELL is followed by
        /// JMX_SHELL_DEFAULT = false.
        /// </summary>
        public static readonly String JMX_DATA_COLLECTION = "jmx-data-collection";
        public static readonly bool JMX_DATA_COLLECTION_DEFAULT = true;
        public static readonly String JMX_APPSERVER = "jmx-appserver";
        public static readonly bool JMX_APPSERVER_DEFAULT = true;
        /// <summary>
        /// The value differs from the key on the next line only in the spelling "treshold". They
        /// are separate strings, so matching one never matches the other.
        /// </summary>
        public static readonly String JMX_EVENT_THRESHOLD_PERCENTAGE_MISSPELLED = "jmx-event-treshold-percentage";
        public static readonly String JMX_EVENT_THRESHOLD_PERCENTAGE = "jmx-event-threshold-percentage";
        public static readonly String JMX_JVM_METRICS_UPDATE_INTERVAL_IN_SECONDS = "jmx-jvm-metrics-update-interval-in-seconds";
        public static readonly String JMX_SERVER_METRICS_UPDATE_INTERVAL_IN_SECONDS = "jmx-server-metrics-update-interval-in-seconds";
        public static readonly String JMX_APPSERVER_MBEAN_FINDER_DELAY_IN_SECONDS = "jmx-appserver-mbean-finder-delay-in-seconds";
        public static readonly String JMX_APPSERVER_MBEAN_FINDER_RETRIES = "jmx-appserver-mbean-finder-retries";
        public static readonly String JMX_SHELL = "jmx-shell";
        public static readonly bool JMX_SHELL_DEFAULT = false;
        /// <summary>
        /// Unlike its hyphenated neighbours, this key uses dots as separators.
        /// </summary>
        public static readonly String JMX_AGENT_RESOURCE_TRACKER = "jmx.agent.resource.tracker";
        public static readonly bool JMX_AGENT_RESOURCE_TRACKER_DEFAULT = false;
        public static readonly String JMX_METRIC_TIMER = "jmx-metric-timer";
        public static readonly bool JMX_METRIC_TIMER_DEFAULT = false;
        public static readonly String JMX_DISCOVER_MBEANS = "jmx-discover-mbeans";
        public static readonly String JMX_MAX_XML_ELEMENTS_PER_FILE = "jmx-max-xml-elements-per-file";
        public static readonly String JMX_USE_LOCAL_XML_CONFIG = "jmx-use-local-xml-config";
        public static readonly String JMX_MAX_MBEANS_TO_LOAD_PER_DOMAIN = "jmx-max-mbeans-to-load-per-domain";
        public static readonly String JMX_MAX_MBEAN_ATTRIBUTES_TO_LOAD = "jmx-max-mbean-attributes-to-load";
        public static readonly String JMX_MBEAN_QUERY_DEPTH = "jmx-mbean-query-depth";
        public static readonly String JMX_PERF_SERVLET_URL = "jmx-perf-servlet-url";
        public static readonly String JMX_PERF_SERVLET_USERNAME = "jmx-perf-servlet-username";
        public static readonly String JMX_PERF_SERVLET_PASSWORD = "jmx-perf-servlet-password";
        public static readonly String JMX_MBEAN_FINDER_OPTION = "jmx-mbean-finder-option";
        public static readonly String JMX_MAX_METRICS_TO_REPORT = "jmx-max-metrics-to-report";
        public static readonly String JMX_EXCLUDE_MBEAN_ATTRIBUTES = "jmx-exclude-mbean-attributes";
        /// <summary>
        /// The field name and its value differ. The key string is
        /// jmx-max-memory-metrics-fail-count, which pairs by name with
        /// JMX_MEMORY_METRIC_RETRY_COUNT_DEFAULT of 5.
        /// </summary>
        public static readonly String JMX_MEMORY_METRIC_RETRY_COUNT = "jmx-max-memory-metrics-fail-count";
        public static readonly String JMX_REDISCOVER_MBEAN_SERVERS = "jmx-rediscover-mbean-servers";
        public static readonly String HEAP_STORAGE_MONITOR_ENABLED = "heap-storage-monitor-enabled";
        public static readonly String HEAP_STORAGE_MONITOR_TRIGGER_PCT = "heap-storage-monitor-trigger-pct";
        public static readonly String HEAP_STORAGE_MONITOR_CHECK_FREQUENCY = "heap-storage-monitor-check-frequency";
        public static readonly String HEAP_STORAGE_MONITOR_GC_CHECK_FREQUENCY = "heap-storage-monitor-gc-check-frequency";
        public static readonly String HEAP_STORAGE_MONITOR_SHUTDOWN_ACTIVE = "heap-storage-monitor-shutdown-active";
        public static readonly String HEAP_STORAGE_MONITOR_DEVMODE_DISABLE_TRIGGER_PCT = "heap-storage-monitor-devmode-disable-trigger-pct";
        public static readonly String MAX_GC_COUNT_ITERATIONS_PROP = "max-gc-count-iterations";
        public static readonly String HEAP_STORAGE_MONITOR_REENABLE_TRIGGER_PCT = "heap-storage-monitor-reenable-trigger-pct";
        public static readonly String BOOT_AMX = "boot-amx";
        public static readonly String JMX_EXCLUDE_OBJECT_NAMES_WITH_WILDCARDS = "jmx-exclude-object-names-with-wildcards";
        
    }
    /// <summary>
    /// Declares abstract members only, so a concrete JMX service must implement every method below,
    /// and it inherits every constant of IJMXServiceConstants.
    /// </summary>
    public abstract class IJMXService : IJMXServiceConstants, com.alvirel.ee.agent.appagent.kernel.spi.IAgentService, com.alvirel.ee.agent.appagent.kernel.spi.Service
    {

        public abstract String getName();


        public abstract void setServiceContext(com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext serviceContext);


        public abstract void configure(com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig serviceConfig);


        public abstract void start();


        public abstract void allServicesStarted();

        public abstract void stop();

        public abstract void hotDisable();


        public abstract void hotEnable();


        public abstract com.alvirel.ee.agent.appagent.kernel.spi.IMemoryUsageProvider getMemoryUsageProvider();


        /// <summary>
        /// The implementation is passed as a plain object next to its IMBeanInfo, so no
        /// compile-time type check ties the two together.
        /// </summary>
        public abstract void registerMBean(Object mbeanImplementation, com.alvirel.ee.agent.appagent.kernel.spi.agent.IMBeanInfo mbeanInfo);


        public abstract IJMXPoller getJMXPoller();
    }
}
