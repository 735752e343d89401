/*
 * Registers interception on System.Net.Sockets.Socket so that its receive, send, connect, accept
 * and close methods each report under one of five interceptor names. Five readonly
 * MethodTransformation fields, one per name, are shared by all matches of their kind, so 41 method
 * signatures collapse into five categories. Field initializers run before the constructor body, so
 * the transformations already exist when the constructor creates the default instrumentation. The
 * constructor then registers every signature in a single AddClassToInstrument call.
 */
namespace AlviRel.Agent.Instrumentors
{
    sealed class SocketInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        /// <summary>
        /// Public interceptor names for the five socket categories; each is the only argument to
        /// its matching transformation field below. Public const values are compiled into any code
        /// that references them, so changing one requires rebuilding those callers.
        /// </summary>
        public const string ReadInterceptorName = "Socket Read";
        public const string WriteInterceptorName = "Socket Write";
        public const string ConnectInterceptorName = "Socket Connected";
        public const string AcceptInterceptorName = "Socket Accepted";
        public const string CloseInterceptorName = "Socket Closed";

        /// <summary>
        /// One shared transformation per category; reusing the same instance across many
        /// MethodMatch entries keeps every signature of a category on the same interceptor name.
        /// </summary>
        readonly Conf.MethodTransformation readTransformation = new Conf.MethodTransformation(ReadInterceptorName);
        readonly Conf.MethodTransformation writeTransformation = new Conf.MethodTransformation(WriteInterceptorName);
        readonly Conf.MethodTransformation connectTransformation = new Conf.MethodTransformation(ConnectInterceptorName);
        readonly Conf.MethodTransformation acceptTransformation = new Conf.MethodTransformation(AcceptInterceptorName);
        readonly Conf.MethodTransformation closeTransformation = new Conf.MethodTransformation(CloseInterceptorName);

        /// <summary>
        /// Takes no arguments; the whole configuration is fixed here, and this class adds nothing
        /// to it afterwards.
        /// </summary>
        public SocketInstrumentor()
        {
            // Instrumentation has to be assigned before the AddClassToInstrument call below, which
            // goes through it.
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            // The 41 matches group as 12 read, 14 write, 9 connect, 4 accept and 2 close, each
            // group pointing at its own transformation field. To cover another Socket method, add
            // a MethodMatch here with the transformation for its category; for example, a new
            // receive signature paired with readTransformation reports as "Socket Read".
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemNetSocketsSocket,

                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveBytesSizeFlagsError, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveByteSegmentFlagsError, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveAsyncSocketAsync, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveFromBytesSizeFlagsEndpoint, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveFromAsyncArgs, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveMessageFromBytesSizeFlagsEndpointPacket, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ReceiveMessageFromAsyncArgs, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginReceiveBytesSizeFlagsErrorCallback, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginReceiveByteSegmentFlagsErrorCallback, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginReceiveFromBytesSizeFlagsEndpointCallback, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginReceiveMessageFromBytesSizeFlagsEndpointCallback, readTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.UnsafeBeginReceiveBytesSizeFlagsCallback, readTransformation),

                new Conf.MethodMatch(WellKnownMethodSignatures.BeginSendBytesSizeFlagsErrorCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginSendByteSegmentFlagsErrorCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginSendFileStringBytesArrayCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginSendToBytesSizeFlagsEndpointCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendByteSegmentFlagsError, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendBytesSizeFlagsError, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendAsyncArgs, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendFileStringBytesArray, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendPacketsAsyncArgs, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendToBytesSizeFlagsEndpoint, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.SendToAsyncArgs, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.UnsafeBeginMultipleSendOffsetFlagsCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.UnsafeBeginSendBytesSizeFlagsCallback, writeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.MultipleSendOffsetSizeFlags, writeTransformation),

                new Conf.MethodMatch(WellKnownMethodSignatures.BeginConnectEndpointCallback, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginConnectHostCallback, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.BeginConnectAddressesCallback, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ConnectAsyncSocketAsync, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.ConnectAsyncSocketTypeProtocolAsync, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.DoConnectEndpointSocket, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.EndConnectResult, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.InternalConnectEndpoint, connectTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.InternalEndConnectResult, connectTransformation),

                new Conf.MethodMatch(WellKnownMethodSignatures.AcceptSocketEmpty, acceptTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.AcceptAsyncArgs, acceptTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.EndAcceptBytesArrayInt32ResultAll, acceptTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.UpdateAcceptSocketSocketEndpointBoolean, acceptTransformation),

                new Conf.MethodMatch(WellKnownMethodSignatures.CloseEmpty, closeTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.CloseInt32, closeTransformation)
                );
        }
    }
}
