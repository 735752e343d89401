/*
 * Lists kinds of metadata stored per request, covering several messaging, async and framework
 * sources.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Each member has an explicit number, so reordering keeps values stable; casting other ints
    /// still compiles but matches no name.
    /// </summary>
    public enum RequestDataStoreMetadataType {
        MONGODBEXIT = 0,
        ASYNCEXIT = 1,
        PLAY_ASYNC_PAYLOAD = 2,
        NETTY = 3,
        KAFKA_CONSUMER = 4,
        AKKA_METRICS_SERIALIZATION_KEY = 5,
        AKKA_METRICS_CONSUMER_KEY = 6,
        IBM_MQ_CONSUMER = 7,
        IBM_BPM_TASK_KEY = 8,
        IBM_BPM_BPD_KEY = 9,
        IBM_BPM_PROJECT_KEY = 10,
        IBM_BPM_PROCESS_KEY = 11,
        VERTX_ASYNC_PAYLOAD = 12,
        COOKIE_HEADER_MAP = 13,
        JAVA11_SYNC_EXIT = 14,
        GRPC_SYNC_EXIT = 15,
        MSMQ_CONSUMER = 16,
        ACTIVEMQ_CONSUMER = 17,
        NSERVICEBUS_CONSUMER = 18,
    }
}
