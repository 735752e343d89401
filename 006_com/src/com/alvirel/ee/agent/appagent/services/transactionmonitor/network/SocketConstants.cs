/*
 * Gathers the string names used for socket collection: two property keys that switch collection
 * on, fully qualified Java class names for sockets, streams, channels and buffers, method names,
 * and plain type names. Every value is a literal string, so anything compared with them must match
 * exactly, including package prefixes and array brackets. EXCLUDE_OVERRIDE_CLASS_NAMES groups six
 * of the class names into one list. The class is abstract and has only static members, so it
 * serves purely as a holder and is never instantiated.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network {
    public abstract class SocketConstants {
        public static readonly System.String ENABLE_NODE_PROPERTY = "alvirel.socket.collection.enabled"; // NOI18N
        /// <summary>
        /// Unlike the other fields this one is not readonly, so it can be reassigned at run time
        /// and readers see whatever value it holds at that moment.
        /// </summary>
        public static System.String ENABLE_SOCKET_COLLECTION_SYSTEM_PROPERTY = "alvirel.socket.collection.bci.enabled"; // NOI18N

        public static readonly System.String SOCKET_CLASS_NAME = "java.net.Socket"; // NOI18N
        public static readonly System.String SOCKET_INPUT_STREAM_CLASS_NAME = "java.net.SocketInputStream"; // NOI18N
        public static readonly System.String SOCKET_OUTPUT_STREAM_CLASS_NAME = "java.net.SocketOutputStream"; // NOI18N
        public static readonly System.String SERVER_SOCKET_CLASS_NAME = "java.net.ServerSocket"; // NOI18N
        public static readonly System.String SOCKET_CHANNEL_CLASS_NAME = "java.nio.channels.SocketChannel"; // NOI18N
        public static readonly System.String SUN_NIO_CH_SOCKETCHANNELIMPL = "sun.nio.ch.SocketChannelImpl"; // NOI18N
        public static readonly System.String JAVA_NIO_BYTE_BUFFER = "java.nio.ByteBuffer"; // NOI18N
        /// <summary>
        /// The array form is written with brackets, so it is a different string from
        /// JAVA_NIO_BYTE_BUFFER and the two never match each other.
        /// </summary>
        public static readonly System.String JAVA_NIO_BYTE_BUFFER_ARRAY = "java.nio.ByteBuffer[]"; // NOI18N
        public static readonly System.String JAVA_IO_OUTPUT_STREAM = "java.io.OutputStream"; // NOI18N
        public static readonly System.String JAVA_IO_INPUT_STREAM = "java.io.InputStream"; // NOI18N
        public static readonly System.String GET_OUTPUT_STREAM = "getOutputStream"; // NOI18N
        public static readonly System.String GET_INPUT_STREAM = "getInputStream"; // NOI18N
        public static readonly System.String WRITE = "write"; // NOI18N
        public static readonly System.String READ = "read"; // NOI18N
        public static readonly System.String ENTRY = "Entry"; // NOI18N
        public static readonly System.String SOCKET = "Socket"; // NOI18N
        public static readonly System.String INT_TYPE = "int"; // NOI18N
        public static readonly System.String BYTE_ARRAY = "byte[]"; // NOI18N
        public static readonly System.String VOID = "void"; // NOI18N
        public static readonly System.String LONG = "long"; // NOI18N

        /// <summary>
        /// Holds the four socket classes, the channel class and its implementation class; the
        /// stream base classes and buffer types are not in it. The field is readonly but the array
        /// elements can still be replaced by any code.
        /// </summary>
        public static readonly System.String[] EXCLUDE_OVERRIDE_CLASS_NAMES = new System.String[]{
            SOCKET_CLASS_NAME,
            SERVER_SOCKET_CLASS_NAME,
            SOCKET_INPUT_STREAM_CLASS_NAME,
            SOCKET_OUTPUT_STREAM_CLASS_NAME,
            SOCKET_CHANNEL_CLASS_NAME,
            SUN_NIO_CH_SOCKETCHANNELIMPL
        };
    }
}
