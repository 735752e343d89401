/*
 * Collects the string names used for gRPC handling. These are gRPC runtime class names, method
 * names, dot-separated member paths that lead to call details, and default and placeholder values
 * used when a name cannot be found.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc
{
    public class GrpcConstants
    {

        /// <summary>
        /// Class names use a dollar sign between an outer class and its nested class, as in
        /// ServerCalls$UnaryServerCallHandler.
        /// </summary>
        public const string UNARY_CALL_HANDLER_CLASS = "io.grpc.stub.ServerCalls$UnaryServerCallHandler";
        public const string STREAMING_CALL_HANDLER_CLASS = "io.grpc.stub.ServerCalls$StreamingServerCallHandler";
        public const string SERVER_CALL_CLASS = "io.grpc.ServerCall";
        public const string SERVER_CALL_IMPL_CLASS = "io.grpc.internal.ServerCallImpl";
        public const string METADATA_CLASS = "io.grpc.Metadata";
        public const string STATUS_CLASS = "io.grpc.Status";

        public const string START_CALL_METHOD = "startCall";
        public const string CLOSE_METHOD = "close";

        public static readonly string[] STREAM_PROCESSING_METHODS = { "onMessage", "onReady" };
        public static readonly string[] STREAM_COMPLETION_METHODS = { "onHalfClose", "onCancel", "onComplete" };

        public const string STREAMING_SERVER_CALL_LISTENER = "io.grpc.stub.ServerCalls$StreamingServerCallHandler$StreamingServerCallListener";
        public const string UNARY_SERVER_CALL_LISTENER = "io.grpc.stub.ServerCalls$UnaryServerCallHandler$UnaryServerCallListener";
        /// <summary>
        /// .ctor is the CLR metadata name of an instance constructor, so this names constructors
        /// rather than an ordinary method.
        /// </summary>
        public const string INIT_METHOD = ".ctor";
        public const string CLIENT_CALL_IMPL_CLASS = "io.grpc.internal.ClientCallImpl";
        public const string START_METHOD = "start";
        public const string CLOSE_OBSERVER_METHOD = "closeObserver";
        public const string CANCEL_METHOD = "cancel";

        public const string CLIENTCALL_LISTENER_CLASS = "io.grpc.ClientCall$Listener";
        public const string STREAM_LISTENER_CLASS = "io.grpc.stub.ClientCalls$StreamObserverToCallListenerAdapter";
        public const string METADATA_KEY_CLASS = "io.grpc.Metadata$Key";
        public const string METADATA_ASCIIMARSHALLER_CLASS = "io.grpc.Metadata$AsciiMarshaller";
        public const string ASCII_STRING_MARSHALLER = "ASCII_STRING_MARSHALLER";
        public const string OF_METHOD = "of";
        public const string PUT_METHOD = "put";
        public const string GET_METHOD = "get";

        public const string GRPC_NAME_PREFIX = "com.alvirel.grpc.";

        public const string GRPC_VENDOR = "gRPC";

        /// <summary>
        /// Getter chains are dot-separated member paths; for example, method.fullMethodName goes
        /// through method to its fullMethodName.
        /// </summary>
        public const string FULL_METHOD_NAME_GETTER_CHAIN = "method.fullMethodName";
        public const string THIS = "this";
        public const string DELEGATE_FULL_METHOD_NAME_GETTER_CHAIN = "delegate.method.fullMethodName";
        public const string SERVICE_URL_GETTER_CHAIN = "clientTransportProvider.this$0.target";
        /// <summary>
        /// Reaches the same target member as the chain above, but through clientStreamProvider
        /// instead of clientTransportProvider.
        /// </summary>
        public const string SERVICE_URL_GETTER_CHAIN_1_32_x = "clientStreamProvider.this$0.target";
        public const string METHOD_TYPE_GETTER_CHAIN = "method.getType";
        public const string CAUSE_FIELD = "cause";

        public const string DEFAULT_SERVICE_NAME = "gRPC_Service";
        public const string DEFAULT_METHOD_NAME = "method";

        /// <summary>
        /// gRPC full method names take the form service/method, and this is that separator.
        /// </summary>
        public const string SEPARATOR = "/";


        /// <summary>
        /// GrpcBackendResolver compares a service name with UNKNOWN_SERVICE_NAME to decide whether
        /// to show the service URL in its place.
        /// </summary>
        public const string UNKNOWN_SERVICE_NAME = "UnknownService";
        public const string UNKNOWN_METHOD_NAME = "UnknownOperation";
        public const string UNKNOWN_METHOD_TYPE = "UnknownMethodType";
    }
}
