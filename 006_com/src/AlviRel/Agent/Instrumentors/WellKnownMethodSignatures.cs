/*
 * Collects the method signatures as string constants, grouped by the type they belong to. The
 * groups are socket reads, writes and connection handling, ContextAwareResult, Service Fabric
 * remoting, TIBCO messaging, and WCF, data service, Web API and SOAP entry points. Each string
 * leaves out its declaring type, which the grouping comments name instead.
 */
namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Full method signatures in the profiler's form, "ReturnType Name(ParamType,ParamType)", with
    /// "&amp;" for ref and out parameters. Each name tells the method and the parameters that set
    /// the overload apart.
    /// </summary>
    internal static class WellKnownMethodSignatures
    {
        // System.Net.Sockets.Socket: reads
        public const string ReceiveBytesSizeFlagsError = "System.Int32 Receive(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&)";
        /// <summary>
        /// Generic arguments follow the arity in angle brackets, as in
        /// IList`1&lt;ArraySegment`1&lt;Byte&gt;&gt;, with full names nested inside.
        /// </summary>
        public const string ReceiveByteSegmentFlagsError = "System.Int32 Receive(System.Collections.Generic.IList`1<System.ArraySegment`1<System.Byte>>,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&)";
        /// <summary>
        /// Event-args style asynchronous calls return System.Boolean, not a task or IAsyncResult.
        /// </summary>
        public const string ReceiveAsyncSocketAsync = "System.Boolean ReceiveAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// EndPoint&amp; marks the remote endpoint passed by reference and filled in on return.
        /// </summary>
        public const string ReceiveFromBytesSizeFlagsEndpoint = "System.Int32 ReceiveFrom(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.EndPoint&)";
        public const string ReceiveFromAsyncArgs = "System.Boolean ReceiveFromAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Flags, endpoint and packet information are all by reference here, each marked with
        /// &amp;.
        /// </summary>
        public const string ReceiveMessageFromBytesSizeFlagsEndpointPacket = "System.Int32 ReceiveMessageFrom(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags&,System.Net.EndPoint&,System.Net.Sockets.IPPacketInformation&)";
        public const string ReceiveMessageFromAsyncArgs = "System.Boolean ReceiveMessageFromAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Begin methods add the AsyncCallback and state Object at the end and return
        /// System.IAsyncResult.
        /// </summary>
        public const string BeginReceiveBytesSizeFlagsErrorCallback = "System.IAsyncResult BeginReceive(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&,System.AsyncCallback,System.Object)";
        public const string BeginReceiveByteSegmentFlagsErrorCallback = "System.IAsyncResult BeginReceive(System.Collections.Generic.IList`1<System.ArraySegment`1<System.Byte>>,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&,System.AsyncCallback,System.Object)";
        public const string BeginReceiveFromBytesSizeFlagsEndpointCallback = "System.IAsyncResult BeginReceiveFrom(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.EndPoint&,System.AsyncCallback,System.Object)";
        public const string BeginReceiveMessageFromBytesSizeFlagsEndpointCallback = "System.IAsyncResult BeginReceiveMessageFrom(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.EndPoint&,System.AsyncCallback,System.Object)";
        /// <summary>
        /// Unlike BeginReceive, this form has no SocketError&amp; parameter.
        /// </summary>
        public const string UnsafeBeginReceiveBytesSizeFlagsCallback = "System.IAsyncResult UnsafeBeginReceive(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.AsyncCallback,System.Object)";

        // System.Net.Sockets.Socket: writes
        public const string BeginSendBytesSizeFlagsErrorCallback = "System.IAsyncResult BeginSend(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&,System.AsyncCallback,System.Object)";
        /// <summary>
        /// The ArraySegment list form of BeginSend, with SocketError&amp; before the callback.
        /// </summary>
        public const string BeginSendByteSegmentFlagsErrorCallback = "System.IAsyncResult BeginSend(System.Collections.Generic.IList`1<System.ArraySegment`1<System.Byte>>,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&,System.AsyncCallback,System.Object)";
        /// <summary>
        /// Two byte arrays follow the file name, then TransmitFileOptions; no parameter is by
        /// reference.
        /// </summary>
        public const string BeginSendFileStringBytesArrayCallback = "System.IAsyncResult BeginSendFile(System.String,System.Byte[],System.Byte[],System.Net.Sockets.TransmitFileOptions,System.AsyncCallback,System.Object)";
        /// <summary>
        /// On the send side the endpoint is passed by value, so EndPoint carries no &amp;, unlike
        /// ReceiveFrom.
        /// </summary>
        public const string BeginSendToBytesSizeFlagsEndpointCallback = "System.IAsyncResult BeginSendTo(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.EndPoint,System.AsyncCallback,System.Object)";
        public const string SendByteSegmentFlagsError = "System.Int32 Send(System.Collections.Generic.IList`1<System.ArraySegment`1<System.Byte>>,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&)";
        /// <summary>
        /// Synchronous Send returns the Int32 byte count and reports errors through
        /// SocketError&amp;.
        /// </summary>
        public const string SendBytesSizeFlagsError = "System.Int32 Send(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.Sockets.SocketError&)";
        public const string SendAsyncArgs = "System.Boolean SendAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// A method with no return value is written with System.Void.
        /// </summary>
        public const string SendFileStringBytesArray = "System.Void SendFile(System.String,System.Byte[],System.Byte[],System.Net.Sockets.TransmitFileOptions)";
        public const string SendPacketsAsyncArgs = "System.Boolean SendPacketsAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        public const string SendToBytesSizeFlagsEndpoint = "System.Int32 SendTo(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.Net.EndPoint)";
        public const string SendToAsyncArgs = "System.Boolean SendToAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Array parameters keep their brackets, as in BufferOffsetSize[].
        /// </summary>
        public const string UnsafeBeginMultipleSendOffsetFlagsCallback = "System.IAsyncResult UnsafeBeginMultipleSend(System.Net.BufferOffsetSize[],System.Net.Sockets.SocketFlags,System.AsyncCallback,System.Object)";
        public const string UnsafeBeginSendBytesSizeFlagsCallback = "System.IAsyncResult UnsafeBeginSend(System.Byte[],System.Int32,System.Int32,System.Net.Sockets.SocketFlags,System.AsyncCallback,System.Object)";
        /// <summary>
        /// The synchronous counterpart of UnsafeBeginMultipleSend, without callback and state.
        /// </summary>
        public const string MultipleSendOffsetSizeFlags = "System.Void MultipleSend(System.Net.BufferOffsetSize[],System.Net.Sockets.SocketFlags)";

        // System.Net.Sockets.Socket: connect, accept, close
        public const string BeginConnectEndpointCallback = "System.IAsyncResult BeginConnect(System.Net.EndPoint,System.AsyncCallback,System.Object)";
        public const string BeginConnectHostCallback = "System.IAsyncResult BeginConnect(System.String,System.Int32,System.AsyncCallback,System.Object)";
        /// <summary>
        /// IPAddress[] plus port: the overload for a list of addresses.
        /// </summary>
        public const string BeginConnectAddressesCallback = "System.IAsyncResult BeginConnect(System.Net.IPAddress[],System.Int32,System.AsyncCallback,System.Object)";
        public const string ConnectAsyncSocketAsync = "System.Boolean ConnectAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Differs from ConnectAsyncSocketAsync by the leading SocketType and ProtocolType
        /// parameters.
        /// </summary>
        public const string ConnectAsyncSocketTypeProtocolAsync = "System.Boolean ConnectAsync(System.Net.Sockets.SocketType,System.Net.Sockets.ProtocolType,System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Takes an EndPoint and a System.Net.SocketAddress.
        /// </summary>
        public const string DoConnectEndpointSocket = "System.Void DoConnect(System.Net.EndPoint,System.Net.SocketAddress)";
        public const string EndConnectResult = "System.Void EndConnect(System.IAsyncResult)";
        public const string InternalConnectEndpoint = "System.Void InternalConnect(System.Net.EndPoint)";
        /// <summary>
        /// Same parameter list as EndConnect; only the name differs.
        /// </summary>
        public const string InternalEndConnectResult = "System.Void InternalEndConnect(System.IAsyncResult)";
        /// <summary>
        /// A method with no parameters ends in empty parentheses.
        /// </summary>
        public const string AcceptSocketEmpty = "System.Net.Sockets.Socket Accept()";
        /// <summary>
        /// Like the other event-args methods, takes one SocketAsyncEventArgs and returns Boolean.
        /// </summary>
        public const string AcceptAsyncArgs = "System.Boolean AcceptAsync(System.Net.Sockets.SocketAsyncEventArgs)";
        /// <summary>
        /// Two by-reference parameters, Byte[]&amp; and Int32&amp;, come before the IAsyncResult.
        /// </summary>
        public const string EndAcceptBytesArrayInt32ResultAll = "System.Net.Sockets.Socket EndAccept(System.Byte[]&,System.Int32&,System.IAsyncResult)";
        /// <summary>
        /// Returns a Socket and takes a socket, an endpoint and a flag.
        /// </summary>
        public const string UpdateAcceptSocketSocketEndpointBoolean = "System.Net.Sockets.Socket UpdateAcceptSocket(System.Net.Sockets.Socket,System.Net.EndPoint,System.Boolean)";
        public const string CloseEmpty = "System.Void Close()";
        /// <summary>
        /// Close with an Int32 argument; together with CloseEmpty, both Close overloads are
        /// covered.
        /// </summary>
        public const string CloseInt32 = "System.Void Close(System.Int32)";

        // System.Net.ContextAwareResult
        public const string CtorBoolBoolBoolObjectObjectAsyncCallback = "System.Void .ctor(System.Boolean,System.Boolean,System.Boolean,System.Object,System.Object,System.AsyncCallback)";
        /// <summary>
        /// Takes a native pointer, System.IntPtr.
        /// </summary>
        public const string CompleteIntPtr = "System.Void Complete(System.IntPtr)";

        // Azure Service Fabric remoting
        public const string TaskInvokeAsyncToByte = "System.Threading.Tasks.Task`1<System.Byte[]> InvokeAsync(System.Int32,System.Int32,System.Byte[],System.Threading.CancellationToken)";
        /// <summary>
        /// The V2 path returns Task`1 of IServiceRemotingResponseMessage and takes two Int32, a
        /// String, the request body and a CancellationToken.
        /// </summary>
        public const string TaskInvokeAsyncImplV2ToResponse = "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> InvokeAsyncImplV2(System.Int32,System.Int32,System.String,Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessageBody,System.Threading.CancellationToken)";
        /// <summary>
        /// Same as the constant above, with one more System.String before the message body.
        /// </summary>
        public const string TaskInvokeAsyncImplV2ToResponseWithServiceName = "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> InvokeAsyncImplV2(System.Int32,System.Int32,System.String,System.String,Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessageBody,System.Threading.CancellationToken)";
        public const string TaskInvokeAsyncToResponse = "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> InvokeAsync(Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessage,System.String,System.Threading.CancellationToken)";
        /// <summary>
        /// Likewise, one extra System.String over TaskInvokeAsyncToResponse.
        /// </summary>
        public const string TaskInvokeAsyncToResponseWithServiceName = "System.Threading.Tasks.Task`1<Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingResponseMessage> InvokeAsync(Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingRequestMessage,System.String,System.String,System.Threading.CancellationToken)";
        /// <summary>
        /// Returns ActorProxy and takes the V2 partition client and message body factory.
        /// </summary>
        public const string CreateActorProxy = "Microsoft.ServiceFabric.Actors.Client.ActorProxy CreateActorProxy(Microsoft.ServiceFabric.Services.Remoting.V2.Client.IServiceRemotingPartitionClient,Microsoft.ServiceFabric.Services.Remoting.V2.IServiceRemotingMessageBodyFactory)";

        // TIBCO EMS and Rendezvous
        public const string TIBCO_EMS_MessageConsumer_Receive = "TIBCO.EMS.Message Receive()";
        /// <summary>
        /// The timed Receive, with one System.Int64 argument.
        /// </summary>
        public const string TIBCO_EMS_MessageConsumer_ReceiveTimeout = "TIBCO.EMS.Message Receive(System.Int64)";
        /// <summary>
        /// A callback taking a TIBCO.EMS.Message and returning nothing.
        /// </summary>
        public const string TIBCO_EMS_MessageConsumer_OnMessageCallback = "System.Void OnMessageCallback(TIBCO.EMS.Message)";
        public const string TIBCO_EMS_MessageProducer_Send = "System.Void Send(TIBCO.EMS.Destination,TIBCO.EMS.Message,System.Int32,System.Int32,System.Int64)";
        /// <summary>
        /// Adds a trailing ICompletionListener to the five-argument Send above.
        /// </summary>
        public const string TIBCO_EMS_MessageProducer_SendCompletion = "System.Void Send(TIBCO.EMS.Destination,TIBCO.EMS.Message,System.Int32,System.Int32,System.Int64,TIBCO.EMS.ICompletionListener)";
        /// <summary>
        /// The Rendezvous send takes only the message.
        /// </summary>
        public const string TIBCO_RV_Transport_Send = "System.Void Send(TIBCO.Rendezvous.Message)";
        /// <summary>
        /// A handler receiving MessageReceivedEventArgs.
        /// </summary>
        public const string TIBCO_RV_Listener_FireMessageReceived = "System.Void FireMessageReceived(TIBCO.Rendezvous.MessageReceivedEventArgs)";

        // WCF, WCF routing and data services, Web API, SOAP
        public const string System_ServiceModel_Dispatcher_MethodInvoker_Invoke = "System.Object Invoke(System.Object,System.Object[],System.Object[]&)";
        /// <summary>
        /// The Begin form returns IAsyncResult; InvokeEnd below takes it back along with the output
        /// array.
        /// </summary>
        public const string System_ServiceModel_Dispatcher_MethodInvoker_InvokeBegin = "System.IAsyncResult InvokeBegin(System.Object,System.Object[],System.AsyncCallback,System.Object)";
        public const string System_ServiceModel_Dispatcher_MethodInvoker_InvokeEnd = "System.Object InvokeEnd(System.Object,System.Object[]&,System.IAsyncResult)";
        /// <summary>
        /// Request takes a message and a TimeSpan and returns the reply message.
        /// </summary>
        public const string System_ServiceModel_Channels_IRequestChannel_Request = "System.ServiceModel.Channels.Message Request(System.ServiceModel.Channels.Message,System.TimeSpan)";
        /// <summary>
        /// Same parameters as Request, but returns System.Void.
        /// </summary>
        public const string System_ServiceModel_Channels_IOutputChannel_Send = "System.Void Send(System.ServiceModel.Channels.Message,System.TimeSpan)";
        /// <summary>
        /// An open generic parameter of the declaring type is written by name, T1, inside
        /// RoutingClientBase`1&lt;T1&gt;.
        /// </summary>
        public const string System_ServiceModel_Routing_RoutingClientBase_OperationAsyncResult_ctor = "System.Void .ctor(System.ServiceModel.Routing.RoutingClientBase`1<T1>,System.ServiceModel.Channels.Message,System.AsyncCallback,System.Object)";
        /// <summary>
        /// No parameters; returns IAsyncResult.
        /// </summary>
        public const string System_ServiceModel_Routing_RoutingClientBase_OperationAsyncResult_CallOperation = "System.IAsyncResult CallOperation()";
        /// <summary>
        /// An array of DataServiceRequest is the only parameter.
        /// </summary>
        public const string SystemDataServicesClientDataServiceResponseExecuteBatch = "System.Data.Services.Client.DataServiceResponse ExecuteBatch(System.Data.Services.Client.DataServiceRequest[])";
        /// <summary>
        /// Takes the SaveChangesOptions enum as its only argument.
        /// </summary>
        public const string SystemDataServicesClientDataServiceResponseSaveChanges = "System.Data.Services.Client.DataServiceResponse SaveChanges(System.Data.Services.Client.SaveChangesOptions)";
        /// <summary>
        /// Returns Task`1&lt;HttpResponseMessage&gt; and takes the controller context and a
        /// cancellation token.
        /// </summary>
        public const string System_Web_Http_ApiController_ExecuteAsync = "System.Threading.Tasks.Task`1<System.Net.Http.HttpResponseMessage> ExecuteAsync(System.Web.Http.Controllers.HttpControllerContext,System.Threading.CancellationToken)";
        /// <summary>
        /// Takes the method name and argument array and returns an Object[].
        /// </summary>
        public const string ObjectArrayInvokeStringObjectArray = "System.Object[] Invoke(System.String,System.Object[])";
    }
}
