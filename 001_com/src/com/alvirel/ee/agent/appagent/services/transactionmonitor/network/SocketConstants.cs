/*
 * String constants gathered in one abstract class. They cover property keys that switch socket
 * event collection on, and the class, method, field and type names that pick out socket-related
 * members by name. Every value is a compile-time constant, so code that references one gets it
 * inlined, and the class holds no state.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network
{
    public abstract class SocketConstants
    {

        /// <summary>
        /// Three separate keys follow: this node property and two system properties, one of which
        /// names local sockets in its value.
        /// </summary>
        public const string ENABLE_NODE_PROPERTY = "socket-collection-bci-enable";

        public const string ENABLE_SOCKET_COLLECTION_SYSTEM_PROPERTY = "alvirel.socket.collection.bci.enable";

        public const string ENABLE_LOCAL_SOCKET_COLLECTION_SYSTEM_PROPERTY = "alvirel.local.socket.collection.bci.enable";

        /// <summary>
        /// Fully qualified class names written in dotted form. The nested classes further down use
        /// the '$' separator instead.
        /// </summary>
        public const string SOCKET_CLASS_NAME = "java.net.Socket";

        public const string SOCKET_INPUT_STREAM_CLASS_NAME = "java.net.SocketInputStream";

        public const string SOCKET_OUTPUT_STREAM_CLASS_NAME = "java.net.SocketOutputStream";

        public const string SERVER_SOCKET_CLASS_NAME = "java.net.ServerSocket";

        public const string SOCKET_CHANNEL_CLASS_NAME = "java.nio.channels.SocketChannel";

        public const string SUN_NIO_CH_SOCKETCHANNELIMPL = "sun.nio.ch.SocketChannelImpl";

        public const string JAVA_NIO_BYTE_BUFFER = "byte";

        public const string JAVA_NIO_BYTE_BUFFER_ARRAY = "byte[]";

        public const string JAVA_IO_OUTPUT_STREAM = "java.io.OutputStream";

        public const string JAVA_IO_INPUT_STREAM = "AlviRel.Utils.Wrappers.InputStream";

        public const string KAFKA_CONSUMER_SOCKET_CHANNEL = "org.apache.kafka.common.network.KafkaChannel";

        /// <summary>
        /// '$' sits between the outer and inner class name, which is the runtime form for a nested
        /// type rather than the dotted source form.
        /// </summary>
        public const string JAVA_13_SOCKET_READ_STREAM = "java.net.Socket$SocketInputStream";

        public const string JAVA_13_SOCKET_WRITE_STREAM = "java.net.Socket$SocketOutputStream";

        /// <summary>
        /// Member names follow: methods first, then fields. SOCKET_METHOD and SOCKET_FIELD share
        /// one value and differ only in whether the member is a method or a field.
        /// </summary>
        public const string GET_OUTPUT_STREAM = "getOutputStream";

        public const string GET_INPUT_STREAM = "getInputStream";

        public const string WRITE = "write";

        public const string READ = "read";

        public const string ENTRY = "entry";

        public const string SOCKET_METHOD = "socket";

        public const string SOCKET_FIELD = "socket";

        public const string ORACLE_COHERENCE_NIO_CHANNEL_SOCKET = "f_socket";

        public const string JAVA_13_SOCKET = "parent";

        public const string KAFKA_CONSUMER_SOCKET_CHANNEL_METHOD = "send";

        /// <summary>
        /// Type names as written in signatures. BYTE_ARRAY has the same value as
        /// JAVA_NIO_BYTE_BUFFER_ARRAY.
        /// </summary>
        public const string INT_TYPE = "int";

        public const string BYTE_ARRAY = "byte[]";

        public const string VOID = "void";

        public const string LONG = "long";

        public const string CONNECT = "connect";

        public const string CLOSE = "close";

        public const string ACCEPT = "accept";

        public const string ABSTRACT_EPOLL_STREAM_CHANNEL_CLASS = "io.netty.channel.epoll.AbstractEpollStreamChannel";

        public const string DO_WRITE_METHOD = "doWrite";

        public const string LOCAL_ADDRESS_METHOD = "localAddress";

        public const string REMOTE_ADDRESS_METHOD = "remoteAddress";

        /// <summary>
        /// Because the class is abstract, this protected constructor means it can't be created
        /// directly, but a subclass can still derive from it.
        /// </summary>
        protected SocketConstants()
        {
        }

    }

}
