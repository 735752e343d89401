/*
 * Holds string constants for interceptor names, most of them dot-separated prefixes. Several are
 * built from shorter ones, so ENTRY_PREFIX and EXIT_PREFIX flow into many composed values. Because
 * they are const, their values are compiled into every assembly that uses them, and a change only
 * reaches those assemblies once they are rebuilt.
 */
namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    /// <summary>
    /// Holds only constants and declares no instance members.
    /// </summary>
    public class InterceptorConstants
    {
        public const string CASSANDRA_EXIT_PREFIX = "exit.cassandra.";
        public const string CUSTOM_ENTRY_PREFIX = "entry.custom.";
        public const string DATA_PREFIX = "data.";
        /// <summary>
        /// Composed, so this is "data.eum." and moves with DATA_PREFIX.
        /// </summary>
        public const string EUM_PREFIX = DATA_PREFIX + "eum.";
        public const string DIAG_BT = "diag.tx.";
        public const string DIAG_MEM = "diag.mem.";
        public const string DIAG_SNAPSHOT = "diag.snapshot.";
        public const string DIAG_UNINSTRUMENTED = "diag.uninstrumented.";
        public const string DIAG_LIVEMODE = "diag.livemode.";
        public const string EJB_ENTRY_PREFIX = "entry.ejb.";
        public const string ENTRY_FORK = "entry.thread.";
        /// <summary>
        /// Many later constants are built from this and EXIT_PREFIX, but literals such as
        /// "entry.ejb." are spelled out and would not follow a change to them.
        /// </summary>
        public const string ENTRY_PREFIX = "entry.";
        public const string EXIT_PREFIX = "exit.";
        public const string HTTP_EXIT_PREFIX = "exit.http.";
        public const string JDBC_EXIT_PREFIX = "exit.jdbc.";
        public const string MONGO_EXIT_PREFIX = "exit.mongo.";
        public const string JMS_ENTRY_PREFIX = "entry.jms.";
        public const string JMS_EXIT_PREFIX = "exit.jms.";
        public const string JAKARTA_EXIT_PREFIX = "exit.jakarta.";
        public const string JAKARTA_ENTRY_PREFIX = "entry.jakarta.";
        public const string KAFKA_EXIT_PREFIX = "exit.kafka.";
        public const string KAFKA_ENTRY_PREFIX = "entry.kafka.";
        public const string AXON_EXIT_PREFIX = "exit.axon.";
        public const string AXON_ENTRY_PREFIX = "entry.axon.";
        public const string LOGGER_PREFIX = "logger.";
        public const string MULE = "mule.";
        /// <summary>
        /// Evaluates to "exit.mule.".
        /// </summary>
        public const string MULE_EXIT = EXIT_PREFIX + MULE;
        public const string POJO_ENTRY_PREFIX = "entry.pojo.";
        /// <summary>
        /// Any string that starts with this also starts with POJO_ENTRY_PREFIX; for example
        /// "entry.pojo.local.x" matches both.
        /// </summary>
        public const string LOCAL_POJO_ENTRY_PREFIX = "entry.pojo.local.";
        public const string SERVLET_ENTRY_PREFIX = "entry.servlet.";
        public const string SOAP_EXIT_PREFIX = "exit.soap.";
        /// <summary>
        /// Unlike the other exit values this puts "custom" first and has no trailing dot, so it
        /// does not start with EXIT_PREFIX.
        /// </summary>
        public const string CUSTOM_EXIT_PREFIX = "custom.exit";
        public const string SPRING_ENTRY_PREFIX = "entry.spring.";
        public const string SPRING_EXIT_PREFIX = "exit.spring.";
        /// <summary>
        /// Gives "exit.spring.int." and "entry.spring.int.", each starting with the plain Spring
        /// prefix above it.
        /// </summary>
        public const string SPRING_INTEGRATION_EXIT_PREFIX = SPRING_EXIT_PREFIX + "int.";
        public const string SPRING_INTEGRATION_ENTRY_PREFIX = SPRING_ENTRY_PREFIX + "int.";
        public const string STRUTS_ENTRY_PREFIX = "entry.struts.";
        /// <summary>
        /// Evaluates to "entry.synapse", so "entry.synapseX" would start with it as well as
        /// "entry.synapse.x".
        /// </summary>
        public const string SYNAPSE_ENTRY_PREFIX = ENTRY_PREFIX + "synapse"; // there's no "." here on purpose
        public const string THRIFT_ENTRY_PREFIX = "entry.thrift.";
        public const string THRIFT_EXIT_PREFIX = "exit.thrift.";
        public const string WEBSERVICE_ENTRY_PREFIX = "entry.webservice.";
        public const string WEBSOCKET_ENTRY_PREFIX = "entry.websocket.";
        public const string WEBSOCKET_EXIT_PREFIX = "exit.websocket.";
        /// <summary>
        /// Has no trailing dot, unlike most prefixes here.
        /// </summary>
        public const string JDBC_RESULTSET_PREFIX = "jdbc.resultset";
        public const string ASYNC_HANDOFF_PREFIX = "async.handoff.";
        public const string ASYNC2_PREFIX = "async2.";
        public const string CUSTOM_ACTIVITY = "activity.";
        public const string CUSTOM_ACTIVITY_PRODUCER = CUSTOM_ACTIVITY + "producer.";
        public const string CUSTOM_ACTIVITY_CONSUMER = CUSTOM_ACTIVITY + "consumer.";
        public const string NETWORK_SOCKET_PREFIX = "socket.interceptor"; // No "." here on purpose
        public const string NPM_PREFIX = "npm.socket";
        public const string JRUBY_PREFIX = "jruby";
        /// <summary>
        /// Evaluates to "exit.aws.".
        /// </summary>
        public const string AWS_PREFIX = EXIT_PREFIX + "aws.";
        public const string CLEANUP_PREFIX = "cleanup.";
        public const string HEAP_COUNT_PREFIX = "heap.count";
        public const string ERROR_CAPTURE_PREFIX = "error.capture";
        public const string MICRONAUT = "netty.micronaut.";
        public const string PLAY_PREFIX = "play.";

        /// <summary>
        /// The Vert.x producer and consumer literals below equal CUSTOM_ACTIVITY_PRODUCER or
        /// CUSTOM_ACTIVITY_CONSUMER followed by "vertx.http.". They are spelled out rather than
        /// composed, so they would not follow a change to those constants.
        /// </summary>
        public const string VERTX_HTTP_ENTRY_PREFIX = ENTRY_PREFIX + "vertx.http.";
        public const string VERTX_HTTP_EXIT_PREFIX = EXIT_PREFIX + "vertx.http.";
        public const string VERTX_HTTP_ERROR_PREFIX = "error.vertx.http.";
        // Used to create the tracking context
        public const string VERTX_HTTP_INPROCESS_PRODUCER_PREFIX = "activity.producer.vertx.http.";
        // Used to create the Request Segment
        public const string VERTX_HTTP_INPROCESS_CONSUMER_PREFIX = "activity.consumer.vertx.http.";
        public const string VERTX_MESSAGE_ENTRY_PREFIX = ENTRY_PREFIX + "vertx.message.";
        public const string VERTX_MESSAGE_EXIT_PREFIX = EXIT_PREFIX + "vertx.message.";

        public const string VERTX_DB_EXIT_PREFIX = EXIT_PREFIX + "vertx.db.";

        public const string AKKA_LOCAL_PREFIX = "akka.local.activity.";

        public const string TIBCO_PREFIX = "tibco.";

        public const string IBM_BPM_REST_PREFIX = "ibmbpm.rest.";
        /// <summary>
        /// Gives "entry.ibmbpm.rest.", and the POJO pair below gives "entry.ibmbpm.pojo.".
        /// </summary>
        public const string IBM_BPM_REST_ENTRY_PREFIX = ENTRY_PREFIX + IBM_BPM_REST_PREFIX;
        public const string IBM_BPM_POJO_PREFIX = "ibmbpm.pojo.";
        public const string IBM_BPM_POJO_ENTRY_PREFIX = ENTRY_PREFIX + IBM_BPM_POJO_PREFIX;
        /// <summary>
        /// Evaluate to "activity.producer.ibmbpm.rest." and "activity.consumer.ibmbpm.rest.".
        /// </summary>
        public const string IBM_BPM_CUSTOM_ACTIVITY_PRODUCER = CUSTOM_ACTIVITY_PRODUCER + IBM_BPM_REST_PREFIX;
        public const string IBM_BPM_CUSTOM_ACTIVITY_CONSUMER = CUSTOM_ACTIVITY_CONSUMER + IBM_BPM_REST_PREFIX;

        public const string RESOURCE_ENTRY_PREFIX = "entry.resource.";

        /// <summary>
        /// The Netty v4 values below are not built from NETTY; the entry and exit ones use
        /// ENTRY_PREFIX and EXIT_PREFIX instead.
        /// </summary>
        public const string NETTY = "netty.";
        public const string NETTY_V4_ENTRY_PREFIX = ENTRY_PREFIX + "netty.v4.http.";
        /// <summary>
        /// The error values here and for Vert.x and Ribbon begin with a literal "error." that is
        /// not held in any constant.
        /// </summary>
        public const string NETTY_V4_HTTP_ERROR_PREFIX = "error.netty.v4.http.";
        public const string NETTY_V4_EXIT_PREFIX = EXIT_PREFIX + "netty.v4.http.";

        public const string RIBBON_HTTP_ERROR_PREFIX = "error.ribbon.http.";

        public const string DATAPIPELINE_PREFIX = "datapipeline.";

        /// <summary>
        /// Evaluate to "entry.grpc." and "exit.grpc.".
        /// </summary>
        public const string GRPC_ENTRY_PREFIX = ENTRY_PREFIX + "grpc.";
        public const string GRPC_EXIT_PREFIX = EXIT_PREFIX + "grpc.";

        public const string COUCHBASE_EXIT_PREFIX = EXIT_PREFIX + "couchbase.";

        /// <summary>
        /// These start with "micronaut.", while MICRONAUT above is "netty.micronaut.", so neither
        /// is a prefix of the other.
        /// </summary>
        public const string MICRONAUT_ENTRY_PREFIX = ENTRY_PREFIX + "micronaut.http.";
        public const string MICRONAUT_EXIT_PREFIX = EXIT_PREFIX + "micronaut.http.";

        public const string WSO2_HTTP_ENTRY_PREFIX = ENTRY_PREFIX + "wso2.http.";
        public const string WSO2_HTTP_EXIT_PREFIX = EXIT_PREFIX + "wso2.http.";

        public const string JETTY_HTTP_ENTRY_PREFIX = ENTRY_PREFIX + "jetty.http.";

        public const string QUARKUS_BEAN_PREFIX = "quarkus.bean.";
    }
}
