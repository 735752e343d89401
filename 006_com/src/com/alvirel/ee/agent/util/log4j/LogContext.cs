/*
 * Holds logger-name constants for the agent. Values ending in a dot read as prefixes for longer
 * names; those without one are full names. Most start with ROOT, and many nest: a constant whose
 * value begins with another's sits beneath it in the dotted hierarchy, such as RMI under
 * TRANSACTION_SERVICE. A few values fall outside ROOT entirely, and some pairs share a value or
 * differ only by case or a trailing dot.
 */
namespace com.alvirel.ee.agent.util.log4j
{
    /// <summary>
    /// Only constants are declared, so nothing here needs an instance or any initialization order.
    /// </summary>
    internal class LogContext
    {
        /// <summary>
        /// A const, so any check on it is settled at compile time; changing it needs a rebuild of
        /// the code that reads it.
        /// </summary>
        public const bool DEV_DEBUG = false;
        /// <summary>
        /// Ends with the dot, so appending a suffix, e.g. ROOT + "data", gives the same text as
        /// DATA.
        /// </summary>
        public const string ROOT = "com.alvirel.";
        /// <summary>
        /// This and the next three lack a trailing dot, so they are full names rather than
        /// prefixes; DEBUG_SERVICE differs from DEBUG further down in case and the dot.
        /// </summary>
        public const string BOOTIMPL = "com.alvirel.bootimpl";
        public const string DATA = "com.alvirel.data";
        public const string DEBUG_SERVICE = "com.alvirel.DEBUG";
        public const string SECURITY = "com.alvirel.SecurityConfig";
        public const string CONFIGURATION_SERVICE = "com.alvirel.CONFIG.";
        public const string METRIC_SERVICE = "com.alvirel.METRICS.";
        public const string BT_SERVICE = "com.alvirel.BT.";
        public const string SNAPSHOT_SERVICE = "com.alvirel.snapshot.";
        /// <summary>
        /// Begins with SNAPSHOT_SERVICE, so it nests under it.
        /// </summary>
        public const string HOTSPOT = "com.alvirel.snapshot.hotspot.";
        /// <summary>
        /// Parent prefix of nearly every interceptor name below that starts with "com.alvirel.tm.".
        /// </summary>
        public const string TRANSACTION_SERVICE = "com.alvirel.tm.";
        /// <summary>
        /// Parent of SOAP_CORRELATION, CUSTOM_CORRELATION and CUSTOM_ACTIVTY, whose values all
        /// begin with this text.
        /// </summary>
        public const string CORRELATION = "com.alvirel.tm.correlation.";
        public const string JMX_SERVICE = "com.alvirel.JMX.";
        public const string LOG_TAIL_SERVICE = "com.alvirel.logtailcapture.";
        public const string BCI_SERVICE = "com.alvirel.bci.";
        public const string EVENT_SERVICE = "com.alvirel.event.";
        public const string DIAGNOSTIC_SERVICE = "com.alvirel.diagnostics.";
        public const string OBJECT_MONITOR_SERVICE = "com.alvirel.objectmonitor.";
        public const string OBJECT_REGISTRY = "com.alvirel.registry.";
        public const string PROXY_SERVICE = "com.alvirel.proxy.";
        public const string PROXY_CONTROL = "com.alvirel.proxyControl.";
        public const string INCONSISTENCY = "com.alvirel.inconsistency.";
        public const string CONTAINER = "com.alvirel.container.";
        public const string MANAGEMENT = "com.alvirel.management.";
        public const string REST = "com.alvirel.REST.";
        public const string MULTI_AGENT_MANAGER_SERVICE = "com.alvirel.multiagentmanager.";
        /// <summary>
        /// This and UUID do not begin with ROOT, so on their own they name loggers outside the
        /// com.alvirel tree.
        /// </summary>
        public const string SECRET_DEBUG = "debug.";
        public const string UUID = "uuid.";
        public const string RMI = "com.alvirel.tm.rmi.";
        public const string WEBSERVICES = "com.alvirel.tm.ws.";
        public const string JAXRS = "com.alvirel.tm.jaxrs.";
        public const string ASYNC_JERSEY_CLIENT = "com.alvirel.tm.async.jerseyclient.";
        public const string SYNC_JERSEY_CLIENT = "com.alvirel.tm.sync.jerseyclient.";
        public const string RESTSERVICES = "com.alvirel.tm.rs.";
        public const string THRIFT = "com.alvirel.tm.thrift.";
        /// <summary>
        /// No trailing dot, unlike THRIFT above it, though it still begins with THRIFT's text.
        /// </summary>
        public const string CASSANDRA = "com.alvirel.tm.thrift.cassandra";
        /// <summary>
        /// Begins with WEBSERVICES rather than a separate http prefix, so it nests under ws.
        /// </summary>
        public const string HTTP = "com.alvirel.tm.ws.http.";
        public const string EJB = "com.alvirel.tm.ejb.";
        public const string JMS = "com.alvirel.tm.jms.";
        public const string AMAZON = "com.alvirel.tm.amazon.";
        /// <summary>
        /// The three AMAZON_ entries extend AMAZON without a trailing dot and are full names.
        /// </summary>
        public const string AMAZON_SQS = "com.alvirel.tm.amazon.sqs";
        public const string AMAZON_S3 = "com.alvirel.tm.amazon.s3";
        public const string AMAZON_SNS = "com.alvirel.tm.amazon.sns";
        public const string APACHE = "com.alvirel.tm.apache.";
        /// <summary>
        /// PLAY keeps the trailing dot while KAFKA drops it; both begin with APACHE.
        /// </summary>
        public const string PLAY = "com.alvirel.tm.apache.play.";
        public const string KAFKA = "com.alvirel.tm.apache.kafka";
        public const string AXON = "com.alvirel.tm.axon.";
        /// <summary>
        /// Does not begin with AXON: the segment is AxonExitCall in mixed case directly under tm,
        /// so it is not nested under AXON.
        /// </summary>
        public const string AXON_EXIT_CALL = "com.alvirel.tm.AxonExitCall";
        public const string NING = "com.alvirel.tm.ning.";
        public const string VERTX_HTTP = "com.alvirel.tm.vertx.http.";
        public const string VERTX_MESSAGE = "com.alvirel.tm.vertx.message.";
        public const string VERTX_DB = "com.alvirel.tm.vertx.db.";
        public const string MULE_HTTP = "com.alvirel.tm.mule.http.";
        /// <summary>
        /// MULE_HTTP above begins with this value, so it is a child even though it is declared
        /// first.
        /// </summary>
        public const string MULE = "com.alvirel.tm.mule.";
        public const string UNDERTOW = "com.alvirel.tm.undertow.";
        /// <summary>
        /// Nested under JMS; likewise JDBCID below nests under JDBC.
        /// </summary>
        public const string JMS_ENTRY = "com.alvirel.tm.jms.entry.";
        public const string JDBC = "com.alvirel.tm.jdbc.";
        public const string JDBCID = "com.alvirel.tm.jdbc.id.";
        public const string POJO = "com.alvirel.tm.pojo.";
        public const string SPRING = "com.alvirel.tm.spring.";
        public const string SPRING_INTEGRATION = "com.alvirel.tm.springintegration.";
        public const string SPRING_BATCH = "com.alvirel.tm.springbatch.";
        public const string STRUTS = "com.alvirel.tm.struts.";
        public const string XML = "com.alvirel.tm.xml.";
        public const string JSON = "com.alvirel.tm.json.";
        public const string JNDI = "com.alvirel.tm.jndi.";
        public const string CUSTOM = "com.alvirel.tm.custom.";
        public const string IO = "com.alvirel.tm.io.";
        /// <summary>
        /// Sits under TRANSACTION_SERVICE and is distinct from DIAGNOSTIC_SERVICE, which has no tm
        /// segment; THREAD_DUMP_LOGGER belongs to the latter.
        /// </summary>
        public const string DIAGNOSTICS = "com.alvirel.tm.diagnostics.";
        public const string ERROR = "com.alvirel.tm.error.";
        /// <summary>
        /// Begins with ERROR, so it is nested under it.
        /// </summary>
        public const string LOGGER = "com.alvirel.tm.error.logger.";
        public const string LOG = "com.alvirel.tm.log.";
        public const string THREAD_DUMP_LOGGER = "com.alvirel.diagnostics.ThreadDumpLogger";
        public const string SOAP_CORRELATION = "com.alvirel.tm.correlation.SoapCorrelation.";
        public const string CUSTOM_CORRELATION = "com.alvirel.tm.correlation.customcorrelation.";
        public const string CUSTOM_ACTIVTY = "com.alvirel.tm.correlation.customactivity.";
        public const string NETWORK = "com.alvirel.tm.network.";
        public const string KERNEL = "com.alvirel.kernel.";
        /// <summary>
        /// Nested under KERNEL.
        /// </summary>
        public const string SELF_SERVICE = "com.alvirel.kernel.selfservice.";
        public const string SYNAPSE = "com.alvirel.tm.synapse.";
        public const string LOG_GUID = "com.alvirel.tm.loganalytics";
        public const string OBJECT_COUNTER = "com.alvirel.tm.objectcounter.";
        public const string RESOURCE = "com.alvirel.tm.resource.";
        public const string MICRONAUT = "com.alvirel.tm.micronaut.";
        public const string QUARKUS = "com.alvirel.tm.quarkus.";
        public const string NETTY = "com.alvirel.tm.netty.";
        /// <summary>
        /// NETTY_V3 and NETTY_V4 both begin with NETTY.
        /// </summary>
        public const string NETTY_V3 = "com.alvirel.tm.netty.v3.";
        public const string NETTY_V4 = "com.alvirel.tm.netty.v4.";
        public const string RIBBON = "com.alvirel.tm.ribbon.";
        public const string GRPC = "com.alvirel.tm.grpc.";
        public const string WSO2 = "com.alvirel.tm.wso2.";
        public const string JETTY = "com.alvirel.tm.jetty.";
        public const string CXF = "com.alvirel.tm.cxf.";
        /// <summary>
        /// Outside ROOT, like CALLGRAPH_TRACER and REFLECTOR below.
        /// </summary>
        public const string REACTOR_NETTY = "reactor.netty";
        public const string TRANSIENT_EVENT_CHANNEL = "com.alvirel.transientevent.";
        /// <summary>
        /// This and the bt entry begin with TRANSIENT_EVENT_CHANNEL.
        /// </summary>
        public const string TRANSIENT_EVENT_CHANNEL_OPS_JMX = "com.alvirel.transientevent.jmx.";
        public const string TRANSIENT_EVENT_CHANNEL_OPS_BT = "com.alvirel.transientevent.bt.";
        public const string TOPK = "com.alvirel.topk.";
        public const string TIBCO = "com.alvirel.TIBCO";
        public const string OSB = "com.alvirel.OSB.";
        public const string CALLGRAPH_TRACER = "CallgraphTracer";
        public const string MEMORY_CALCULATOR = "com.alvirel.MemoryCalculator";
        public const string DUMP_STACK = "com.alvirel.StackDump";
        /// <summary>
        /// Same value as OPS_ROOT, so the two are interchangeable; RUNBOOK and CAPTURE_LOG_FILES
        /// begin with it.
        /// </summary>
        public const string OPERATION_SERVICE = "com.alvirel.ops.";
        public const string DOT_NET_WRAPPERS = "com.alvirel.ee.wrappers.";
        public const string OPS_ROOT = "com.alvirel.ops.";
        public const string RUNBOOK = "com.alvirel.ops.runbook.";
        public const string CAPTURE_LOG_FILES = "com.alvirel.ops.logs.";
        public const string EUM = "com.alvirel.eum.";
        public const string BACKENDID = "com.alvirel.backendid.";
        public const string SERVLET = "com.alvirel.servlet.";
        /// <summary>
        /// Lower-case and dotted, so it does not equal DEBUG_SERVICE, and neither value begins with
        /// the other.
        /// </summary>
        public const string DEBUG = "com.alvirel.debug.";
        public const string FORK = "com.alvirel.fork.";
        public const string ASYNC = "com.alvirel.async.";
        public const string SEGMENT = "com.alvirel.segment.";
        public const string ERROR_SAFETY = "com.alvirel.errorsafety.";
        public const string DYNAMIC_SERVICE_MANAGER_ROOT = "com.alvirel.dynamicservice.";
        public const string DYNAMIC_SERVICE_MANAGER = "com.alvirel.dynamicservice.DynamicServiceManager";
        /// <summary>
        /// Both names after DYNAMIC_SERVICE_MANAGER_ROOT are full names beneath it, and this one
        /// also begins with DYNAMIC_SERVICE_MANAGER's text.
        /// </summary>
        public const string DYNAMIC_SERVICE_MANAGER_COMMAND_FILE_PROCESSOR = "com.alvirel.dynamicservice.DynamicServiceManagerCommandFileProcessor";
        public const string SDK = "com.alvirel.instrumentation.sdk.";
        /// <summary>
        /// The three instrumentation names are full names beneath SDK.
        /// </summary>
        public const string INSTRUMENTATION_SDK_MANAGER = "com.alvirel.instrumentation.sdk.InstrumentationSdkPluginManager";
        public const string INSTRUMENTATION_SDK_JAR_PROCESSOR = "com.alvirel.instrumentation.sdk.InstrumentationSdkPluginJarProcessor";
        public const string INSTRUMENTATION_SDK_RULE_APPLIER = "com.alvirel.instrumentation.sdk.InstrumentationSdkPluginRuleApplier";
        /// <summary>
        /// SCALA, FORK_JOIN and JRUBY sit under TRANSACTION_SERVICE but carry no trailing dot.
        /// </summary>
        public const string SCALA = "com.alvirel.tm.scala";
        public const string FORK_JOIN = "com.alvirel.tm.forkjoin";
        public const string SERVICE_ENDPOINTS = "com.alvirel.serviceendpoints.";
        public const string JRUBY = "com.alvirel.tm.jruby";
        public const string MONGO = "com.alvirel.tm.mongo.";
        public const string COUCHBASE = "com.alvirel.tm.couchbase.";
        public const string WEBMETHODS = "com.alvirel.tm.webmethods.";
        public const string ANALYTICS = "com.alvirel.analytics.";
        public const string GLASSFISH = "com.alvirel.glassfish.";
        /// <summary>
        /// Directly under ROOT, not under AMAZON, which lies beneath tm.
        /// </summary>
        public const string AWS = "com.alvirel.amazon.aws.";
        public const string INFOPOINTS = "com.alvirel.infopoints.";
        public const string REFLECTOR = "reflector";
        public const string JAVA17_SERVICE_ROOT = "com.alvirel.Java17AgentService.";
        public const string JAVA_GCVISIBILITY_ROOT = "com.alvirel.GCVisibility.";
        public const string LOG_PARSER_ROOT = "com.alvirel.LogParser.";
        public const string EVENT_NOTIFICATION_ROOT = "com.alvirel.EventNotification.";
        public const string DERIVED_METRIC_SERVICE = "com.alvirel.derivedmetric.";
        public const string IBM_BPM = "com.alvirel.tm.ibmbpm.";
        /// <summary>
        /// Equals AGENT_API_LOGGER_ROOT plus a trailing dot.
        /// </summary>
        public const string API_LOGGER_PREFIX = "com.alvirel.api.";
        /// <summary>
        /// The async client value ends with a dot and the sync one below does not.
        /// </summary>
        public const string JAVA11_ASYNC_CLIENT = "com.alvirel.tm.async.java11.client.";
        public const string JAVA11_SYNC_CLIENT = "com.alvirel.tm.sync.java11.client";
        public const string OKHTTP_CLIENT = "com.alvirel.tm.okhttp.client.";
        public const string OPENAI = "com.alvirel.tm.openai.";
        public const string JBV = "com.alvirel.tm.jbv.";
        /// <summary>
        /// A name that begins with this text need not begin with API_LOGGER_PREFIX, e.g.
        /// com.alvirel.apix.
        /// </summary>
        public const string AGENT_API_LOGGER_ROOT = "com.alvirel.api";
        public const string TRACE_CONTEXT = "com.alvirel.tm.tracecontext.";
        public const string OPENTELEMETRY = "com.alvirel.OpenTelemetry.";
        /// <summary>
        /// Last constant; new names can go anywhere, since declaration order carries no meaning
        /// here.
        /// </summary>
        public const string PROMETHEUS = "com.alvirel.prometheus.";
    }
}
