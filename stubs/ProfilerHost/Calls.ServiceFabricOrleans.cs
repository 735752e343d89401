// Part of the profiler host example (stand-in for the native profiler): Service Fabric remoting (v1 and
// v2, services and actors), Orleans grain calls, .NET Remoting's dispatch in mscorlib (StackBuilderSink)
// and Ampla's script builder. Service Fabric and Orleans are not run here: each call is made on plain
// objects shaped like the members the interceptors reflect on (proxies, partition clients, request
// messages and headers, dispatchers; grain references, the gateway connection, messages, the silo's
// runtime client and method invoker), backed by an in-process cluster and silo that handle each request
// on a pool thread, as another process would. Types the agent looks up by assembly-qualified name are
// made once as subclasses named as the library's, in dynamic assemblies of the library's names.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace ProfilerHost
{
    /// <summary>
    /// Library types as the agent finds them (Type.GetType with the library's assembly name): a subclass of
    /// the host's type of that shape, with public static methods of the given names calling the host's.
    /// </summary>
    public static class HostLibraryTypes
    {
        private static readonly ConcurrentDictionary<string, AssemblyBuilder> Assemblies = new ConcurrentDictionary<string, AssemblyBuilder>();
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        public static Type Named(string assemblyName, string fullName, Type baseType, params MethodInfo[] statics)
        {
            lock (Types)
            {
                if (Types.TryGetValue(fullName, out Type type))
                {
                    return type;
                }
                if (Assemblies.IsEmpty)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => Assemblies.TryGetValue(new AssemblyName(e.Name).Name, out AssemblyBuilder found) ? found : null;
                }
                AssemblyBuilder assembly = Assemblies.GetOrAdd(assemblyName, name => AssemblyBuilder.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Run));
                ModuleBuilder module = assembly.GetDynamicModule(assemblyName) ?? assembly.DefineDynamicModule(assemblyName);
                TypeBuilder builder = module.DefineType(fullName, TypeAttributes.Public, baseType);
                builder.DefineDefaultConstructor(MethodAttributes.Public);
                foreach (MethodInfo target in statics)
                {
                    Type[] parameters = target.GetParameters().Select(p => p.ParameterType).ToArray();
                    ILGenerator il = builder.DefineMethod(target.Name, MethodAttributes.Public | MethodAttributes.Static, target.ReturnType, parameters).GetILGenerator();
                    for (short i = 0; i < parameters.Length; i++)
                    {
                        il.Emit(OpCodes.Ldarg, i);
                    }
                    il.Emit(OpCodes.Call, target);
                    il.Emit(OpCodes.Ret);
                }
                Types[fullName] = type = builder.CreateType();
                return type;
            }
        }

        public static T New<T>(string assemblyName, string fullName)
        {
            return (T)Activator.CreateInstance(Named(assemblyName, fullName, typeof(T)));
        }
    }

    /// <summary>
    /// ServiceRemotingRequestMessageHeader (remoting v2) and ServiceRemotingMessageHeaders (v1): the ids
    /// of the called interface and method and the headers the caller adds.
    /// </summary>
    public class HostRemotingHeaders
    {
        private readonly Dictionary<string, byte[]> _headers = new Dictionary<string, byte[]>();

        public int InterfaceId { get; set; }

        public int MethodId { get; set; }

        public void AddHeader(string headerName, byte[] headerValue)
        {
            _headers.Add(headerName, headerValue);
        }

        public bool TryGetHeaderValue(string headerName, out byte[] headerValue)
        {
            return _headers.TryGetValue(headerName, out headerValue);
        }

        public static HostRemotingHeaders V1(int interfaceId, int methodId)
        {
            var headers = HostLibraryTypes.New<HostRemotingHeaders>("Microsoft.ServiceFabric.Services", "Microsoft.ServiceFabric.Services.Remoting.ServiceRemotingMessageHeaders");
            headers.InterfaceId = interfaceId;
            headers.MethodId = methodId;
            return headers;
        }

        public static HostRemotingHeaders V2(int interfaceId, int methodId)
        {
            var headers = HostLibraryTypes.New<HostRemotingHeaders>("Microsoft.ServiceFabric.Services.Remoting", "Microsoft.ServiceFabric.Services.Remoting.V2.ServiceRemotingRequestMessageHeader");
            headers.InterfaceId = interfaceId;
            headers.MethodId = methodId;
            return headers;
        }
    }

    /// <summary>
    /// A remoting v2 request message: its header (read by the agent from the field of that name) and body.
    /// </summary>
    public class HostRemotingRequestMessage
    {
        private readonly HostRemotingHeaders header;

        public HostRemotingRequestMessage(HostRemotingHeaders requestHeader, object[] body)
        {
            header = requestHeader;
            Body = body;
        }

        public HostRemotingHeaders GetHeader() => header;

        public object[] Body { get; }
    }

    public class HostMethodDescription
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// ServiceInterfaceDescription and ActorInterfaceDescription: the methods of a remoted interface with
    /// the ids the proxies send.
    /// </summary>
    public class HostInterfaceDescription
    {
        public HostMethodDescription[] Methods { get; set; }

        public static object Create(Type type)
        {
            return new HostInterfaceDescription { Methods = type.GetMethods().Select(m => new HostMethodDescription { Id = Id(m.Name), Name = m.Name }).ToArray() };
        }

        public static object CreateUsingCRCId(Type type) => Create(type);

        public static object CreateUsingCRCId(Type type, bool useCRCIdGeneration) => Create(type);

        public static int Id(string name)
        {
            return name.Aggregate(17, (hash, c) => hash * 31 + c);
        }

        public static void Register()
        {
            Type host = typeof(HostInterfaceDescription);
            HostLibraryTypes.Named("Microsoft.ServiceFabric.Services", "Microsoft.ServiceFabric.Services.Remoting.Description.ServiceInterfaceDescription", typeof(object),
                host.GetMethod("Create"), host.GetMethod("CreateUsingCRCId", new[] { typeof(Type), typeof(bool) }));
            HostLibraryTypes.Named("Microsoft.ServiceFabric.Actors", "Microsoft.ServiceFabric.Actors.Remoting.Description.ActorInterfaceDescription", typeof(object),
                host.GetMethod("Create"), host.GetMethod("CreateUsingCRCId", new[] { typeof(Type) }));
        }
    }

    public class HostServiceContext
    {
        public Uri ServiceName { get; set; }
    }

    /// <summary>
    /// A service (or actor service) of the cluster: its context names it; Invoke runs the called method,
    /// found by its id, on the implementation.
    /// </summary>
    public class HostFabricService
    {
        public HostServiceContext Context { get; set; }

        public object Implementation { get; set; }

        public Type Interface { get; set; }

        public string LastHeader { get; private set; }

        /// <summary>
        /// The request GUID of the BT the last call ran in, as the agent keeps it; "none" outside a BT.
        /// </summary>
        public string LastTransaction { get; private set; }

        public object Invoke(HostRemotingHeaders headers, object[] arguments)
        {
            LastHeader = headers.TryGetHeaderValue("ralbevelheader", out byte[] header) ? Encoding.UTF8.GetString(header) : null;
            LastTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction()?.getRequestGUID() ?? "none";
            MethodInfo method = Interface.GetMethods().Single(m => HostInterfaceDescription.Id(m.Name) == headers.MethodId);
            return method.Invoke(Implementation, arguments);
        }
    }

    /// <summary>
    /// V2.Runtime.ServiceRemotingMessageDispatcher: HandleRequestResponseAsync is the rewritten method
    /// ("Azure Service Fabric Entry"); the agent reads the service from serviceImplementation.
    /// </summary>
    public class HostRemotingMessageDispatcher
    {
        protected HostFabricService serviceImplementation;

        public HostFabricService Service
        {
            get => serviceImplementation;
            set => serviceImplementation = value;
        }

        public Task<object> HandleRequestResponseAsync(object requestContext, HostRemotingRequestMessage requestMessage)
        {
            return (Task<object>)Program.Call(new[] { "Azure Service Fabric Entry" }, this, "Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher",
                "HandleRequestResponseAsync", new[] { requestContext, requestMessage },
                () => Task.FromResult(serviceImplementation.Invoke(requestMessage.GetHeader(), requestMessage.Body)));
        }
    }

    /// <summary>
    /// The remoting v1 ServiceRemotingDispatcher: RequestResponseAsync is the rewritten method; the agent
    /// reads the service from the field service. The body is the one string argument, UTF-8.
    /// </summary>
    public class HostRemotingDispatcher
    {
        protected HostFabricService service;

        public HostFabricService Service
        {
            get => service;
            set => service = value;
        }

        public Task<byte[]> RequestResponseAsync(object requestContext, HostRemotingHeaders messageHeaders, byte[] requestBody)
        {
            return (Task<byte[]>)Program.Call(new[] { "Azure Service Fabric Entry" }, this, "Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher",
                "RequestResponseAsync", new[] { requestContext, messageHeaders, requestBody },
                () => Task.FromResult(Encoding.UTF8.GetBytes((string)service.Invoke(messageHeaders, new object[] { Encoding.UTF8.GetString(requestBody) }))));
        }
    }

    /// <summary>
    /// The cluster's naming: the dispatcher of each service name. A request is handled on a pool thread
    /// (the service's process) while the caller waits for the reply.
    /// </summary>
    public static class HostFabricCluster
    {
        public static readonly Dictionary<Uri, object> Dispatchers = new Dictionary<Uri, object>();

        public static T Send<T>(Uri serviceUri, Func<object, T> dispatch)
        {
            object dispatcher = Dispatchers[serviceUri];
            return Task.Run(() => dispatch(dispatcher)).Result;
        }
    }

    /// <summary>
    /// ServiceRemotingPartitionClient, v1 and v2: InvokeAsync is the rewritten method ("Azure Service
    /// Fabric Exit", "Azure Service Fabric Exit v2"); the request goes to the dispatcher of ServiceUri.
    /// </summary>
    public class HostRemotingPartitionClient
    {
        public HostRemotingPartitionClient(Uri serviceUri)
        {
            ServiceUri = serviceUri;
        }

        public Uri ServiceUri { get; }

        public Task<object> InvokeAsync(HostRemotingRequestMessage requestMessage, string methodName, CancellationToken cancellationToken)
        {
            return (Task<object>)Program.Call(new[] { "Azure Service Fabric Exit v2" }, this, "Microsoft.ServiceFabric.Services.Remoting.V2.Client.ServiceRemotingPartitionClient",
                "InvokeAsync", new object[] { requestMessage, methodName, cancellationToken },
                () => Task.FromResult(HostFabricCluster.Send(ServiceUri, d => ((HostRemotingMessageDispatcher)d).HandleRequestResponseAsync(null, requestMessage).Result)));
        }

        public Task<byte[]> InvokeAsync(HostRemotingHeaders messageHeaders, byte[] requestMessageBody, CancellationToken cancellationToken)
        {
            return (Task<byte[]>)Program.Call(new[] { "Azure Service Fabric Exit" }, this, "Microsoft.ServiceFabric.Services.Remoting.V1.Client.ServiceRemotingPartitionClient",
                "InvokeAsync", new object[] { messageHeaders, requestMessageBody, cancellationToken },
                () => Task.FromResult(HostFabricCluster.Send(ServiceUri, d => ((HostRemotingDispatcher)d).RequestResponseAsync(null, messageHeaders, requestMessageBody).Result)));
        }
    }

    /// <summary>
    /// A service proxy (remoting v2): a call of the interface's method goes through InvokeAsyncImplV2 (the
    /// rewritten method, "Azure Service Fabric Exit Method Name") to the partition client.
    /// </summary>
    public class HostServiceProxy
    {
        private readonly HostRemotingPartitionClient _client;

        public HostServiceProxy(Type serviceInterfaceType, Uri serviceUri)
        {
            ServiceInterfaceType = serviceInterfaceType;
            _client = new HostRemotingPartitionClient(serviceUri);
        }

        public Type ServiceInterfaceType { get; }

        public object Invoke(string methodName, params object[] arguments)
        {
            return InvokeAsyncImplV2(HostInterfaceDescription.Id(ServiceInterfaceType.FullName), HostInterfaceDescription.Id(methodName), methodName, arguments, CancellationToken.None).Result;
        }

        public Task<object> InvokeAsyncImplV2(int interfaceId, int methodId, string methodName, object[] requestMsgBodyValue, CancellationToken cancellationToken)
        {
            return (Task<object>)Program.Call(new[] { "Azure Service Fabric Exit Method Name" }, this, "Microsoft.ServiceFabric.Services.Remoting.Client.ServiceProxy", "InvokeAsyncImplV2",
                new object[] { interfaceId, methodId, methodName, requestMsgBodyValue, cancellationToken },
                () => _client.InvokeAsync(new HostRemotingRequestMessage(HostRemotingHeaders.V2(interfaceId, methodId), requestMsgBodyValue), methodName, cancellationToken));
        }
    }

    /// <summary>
    /// ActorProxyGenerator (remoting v2): CreateActorProxy is the rewritten method ("Azure Service Fabric
    /// Actor Proxy Builder"), ProxyInterfaceType the actor interface.
    /// </summary>
    public class HostActorProxyGenerator
    {
        public Type ProxyInterfaceType { get; set; }

        public HostActorProxy CreateActorProxy(HostRemotingPartitionClient remotingPartitionClient, object remotingMessageBodyFactory)
        {
            return (HostActorProxy)Program.Call(new[] { "Azure Service Fabric Actor Proxy Builder" }, this, "Microsoft.ServiceFabric.Actors.Remoting.V2.Builder.ActorProxyGenerator",
                "CreateActorProxy", new[] { remotingPartitionClient, remotingMessageBodyFactory }, () => HostActorProxy.Create(this, remotingPartitionClient));
        }
    }

    /// <summary>
    /// ActorProxy: the agent reads the actor interface through proxyGeneratorWith. Remoting v1 calls go
    /// through InvokeAsync ("Service Fabric Actor Exit Method Name"), v2 through InvokeAsyncImplV2
    /// ("Service Fabric Actor Exit Method Name v2").
    /// </summary>
    public class HostActorProxy
    {
        protected HostActorProxyGenerator proxyGeneratorWith;
        private HostRemotingPartitionClient _client;

        public static HostActorProxy Create(HostActorProxyGenerator generator, HostRemotingPartitionClient client)
        {
            var proxy = HostLibraryTypes.New<HostActorProxy>("Microsoft.ServiceFabric.Actors", "Microsoft.ServiceFabric.Actors.Client.ActorProxy");
            proxy.proxyGeneratorWith = generator;
            proxy._client = client;
            return proxy;
        }

        public string InvokeV1(string methodName, string argument)
        {
            byte[] reply = InvokeAsync(HostInterfaceDescription.Id(proxyGeneratorWith.ProxyInterfaceType.FullName), HostInterfaceDescription.Id(methodName),
                Encoding.UTF8.GetBytes(argument), CancellationToken.None).Result;
            return Encoding.UTF8.GetString(reply);
        }

        public object InvokeV2(string methodName, params object[] arguments)
        {
            return InvokeAsyncImplV2(HostInterfaceDescription.Id(proxyGeneratorWith.ProxyInterfaceType.FullName), HostInterfaceDescription.Id(methodName), methodName,
                arguments, CancellationToken.None).Result;
        }

        public Task<byte[]> InvokeAsync(int interfaceId, int methodId, byte[] requestMsgBodyBytes, CancellationToken cancellationToken)
        {
            return (Task<byte[]>)Program.Call(new[] { "Service Fabric Actor Exit Method Name" }, this, "Microsoft.ServiceFabric.Actors.Client.ActorProxy", "InvokeAsync",
                new object[] { interfaceId, methodId, requestMsgBodyBytes, cancellationToken },
                () => _client.InvokeAsync(HostRemotingHeaders.V1(interfaceId, methodId), requestMsgBodyBytes, cancellationToken));
        }

        public Task<object> InvokeAsyncImplV2(int interfaceId, int methodId, string methodName, object[] requestMsgBodyValue, CancellationToken cancellationToken)
        {
            return (Task<object>)Program.Call(new[] { "Service Fabric Actor Exit Method Name v2" }, this, "Microsoft.ServiceFabric.Actors.Client.ActorProxy", "InvokeAsyncImplV2",
                new object[] { interfaceId, methodId, methodName, requestMsgBodyValue, cancellationToken },
                () => _client.InvokeAsync(new HostRemotingRequestMessage(HostRemotingHeaders.V2(interfaceId, methodId), requestMsgBodyValue), methodName, cancellationToken));
        }
    }

    public interface IHostInventoryService
    {
        string Reserve(string item);
    }

    public interface IHostCartActor
    {
        string AddItem(string item);
    }

    /// <summary>
    /// The front of the shop: an order reserves the item at the inventory service (v2 service remoting) and
    /// adds it to two carts, one actor called over remoting v1 and one over v2.
    /// </summary>
    public class HostOrderService
    {
        public HostServiceProxy Inventory;
        public HostActorProxy CartV1;
        public HostActorProxy CartV2;

        public string PlaceOrder(string item)
        {
            return "order(" + Inventory.Invoke("Reserve", item) + " " + CartV1.InvokeV1("AddItem", item) + " " + CartV2.InvokeV2("AddItem", item) + ")";
        }
    }

    public class HostInventoryService : IHostInventoryService
    {
        public string Reserve(string item) => "reserved " + item;
    }

    public class HostCartActor : IHostCartActor
    {
        public string AddItem(string item) => "cart " + item;
    }

    /// <summary>
    /// An in-process Orleans silo (one gateway): the address it listens on, and for each message delivered
    /// through the gateway the grain call on a pool thread, whose result completes the caller's request.
    /// </summary>
    public class HostSilo
    {
        public readonly HostSiloAddress Address = new HostSiloAddress { Endpoint = new IPEndPoint(IPAddress.Loopback, 30000) };
        public readonly Dictionary<string, object> Grains = new Dictionary<string, object>();
        public readonly HostInsideRuntimeClient RuntimeClient = new HostInsideRuntimeClient();
        public readonly List<string> Headers = new List<string>();

        public void Deliver(HostOrleansMessage message)
        {
            Task.Run(() =>
            {
                var invokable = new HostGrainMethodInvoker(Grains[message.TargetGrain.IdentityString], (HostInvokeMethodRequest)message.BodyObject);
                lock (Headers)
                {
                    Headers.Add(message.RequestContextData != null && message.RequestContextData.TryGetValue("alvirel:ralbevelheader", out object header) ? (string)header : "none");
                }
                try
                {
                    RuntimeClient.Invoke(invokable.Grain, invokable, message).Wait();
                    message.Response.SetResult(invokable.Result);
                }
                catch (Exception e)
                {
                    message.Response.SetException(e is AggregateException ? e.InnerException : e);
                }
            });
        }
    }

    public class HostSiloAddress
    {
        public IPEndPoint Endpoint { get; set; }
    }

    public class HostActivationAddress
    {
        public HostSiloAddress Silo { get; set; }
    }

    public class HostGrainId
    {
        public string IdentityString { get; set; }
    }

    /// <summary>
    /// Orleans.CodeGeneration.InvokeMethodRequest: the grain interface and method ids and the arguments.
    /// </summary>
    public class HostInvokeMethodRequest
    {
        public int InterfaceId { get; set; }

        public int MethodId { get; set; }

        public object[] Arguments { get; set; }
    }

    /// <summary>
    /// Orleans.Runtime.Message: target grain and address, the request context (where the agent puts its
    /// header) and the body (the agent reads the field bodyObject); Response stands for the callback.
    /// </summary>
    public class HostOrleansMessage
    {
        private readonly HostInvokeMethodRequest bodyObject;

        public HostOrleansMessage(HostInvokeMethodRequest body)
        {
            bodyObject = body;
        }

        public object BodyObject => bodyObject;

        public Dictionary<string, object> RequestContextData { get; set; }

        public HostActivationAddress TargetAddress { get; set; }

        public HostGrainId TargetGrain { get; set; }

        public TaskCompletionSource<object> Response { get; } = new TaskCompletionSource<object>();
    }

    /// <summary>
    /// Orleans.Messaging.GatewayConnection (an AsynchQueueAgent of messages): QueueRequest is the rewritten
    /// method ("Orleans Client Grain Invoke"); the agent matches the connection by its type's name.
    /// </summary>
    public class HostGatewayConnection
    {
        public HostSilo Target { get; set; }

        public HostSiloAddress Silo => Target.Address;

        public static HostGatewayConnection To(HostSilo silo)
        {
            var connection = HostLibraryTypes.New<HostGatewayConnection>("Orleans.Core", "Orleans.Messaging.GatewayConnection");
            connection.Target = silo;
            return connection;
        }

        public void QueueRequest(HostOrleansMessage request)
        {
            Program.Call(new[] { "Orleans Client Grain Invoke" }, this, "Orleans.Runtime.AsynchQueueAgent`1", "QueueRequest", new object[] { request },
                () =>
                {
                    Target.Deliver(request);
                    return null;
                });
        }
    }

    /// <summary>
    /// Orleans.Runtime.GrainReference: InvokeMethod_Impl is the rewritten method ("Orleans Client Async
    /// Call"); it sends the request through the gateway and answers the task of the reply.
    /// </summary>
    public class HostGrainReference
    {
        public HostGatewayConnection Gateway { get; set; }

        public HostGrainId GrainId { get; set; }

        public Type Interface { get; set; }

        public object Invoke(string methodName, params object[] arguments)
        {
            var request = new HostInvokeMethodRequest { InterfaceId = HostInterfaceDescription.Id(Interface.FullName), MethodId = HostInterfaceDescription.Id(methodName), Arguments = arguments };
            return InvokeMethod_Impl(request, Interface.Name + "." + methodName, 0).Result;
        }

        public Task<object> InvokeMethod_Impl(HostInvokeMethodRequest request, string debugContext, int options)
        {
            return (Task<object>)Program.Call(new[] { "Orleans Client Async Call" }, this, "Orleans.Runtime.GrainReference", "InvokeMethod_Impl",
                new object[] { request, debugContext, options },
                () =>
                {
                    var message = new HostOrleansMessage(request) { TargetGrain = GrainId, TargetAddress = new HostActivationAddress { Silo = Gateway.Silo } };
                    Gateway.QueueRequest(message);
                    try
                    {
                        message.Response.Task.Wait();
                    }
                    catch (AggregateException)
                    {
                    }
                    return message.Response.Task;
                });
        }
    }

    /// <summary>
    /// Orleans.Runtime.InsideRuntimeClient: Invoke(target, invokable, message) is the rewritten method
    /// ("Orleans Silo Grain Entry").
    /// </summary>
    public class HostInsideRuntimeClient
    {
        public Task Invoke(object target, HostGrainMethodInvoker invokable, HostOrleansMessage message)
        {
            return (Task)Program.Call(new[] { "Orleans Silo Grain Entry" }, this, "Orleans.Runtime.InsideRuntimeClient", "Invoke", new[] { target, invokable, message },
                () => invokable.Invoke());
        }
    }

    /// <summary>
    /// Orleans.Runtime.GrainMethodInvoker: Invoke() is the rewritten method ("Orleans Silo Method Invoke");
    /// it runs the grain's method.
    /// </summary>
    public class HostGrainMethodInvoker
    {
        private readonly HostInvokeMethodRequest _request;

        public HostGrainMethodInvoker(object grain, HostInvokeMethodRequest request)
        {
            Grain = grain;
            _request = request;
        }

        public object Grain { get; }

        public object Result { get; private set; }

        public Task Invoke()
        {
            return (Task)Program.Call(new[] { "Orleans Silo Method Invoke" }, this, "Orleans.Runtime.GrainMethodInvoker", "Invoke", new object[0],
                () =>
                {
                    MethodInfo method = Grain.GetType().GetMethods().Single(m => HostInterfaceDescription.Id(m.Name) == _request.MethodId);
                    try
                    {
                        Result = method.Invoke(Grain, _request.Arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                    return Task.CompletedTask;
                });
        }
    }

    public interface IHostStockGrain
    {
        int Take(string item, int count);
    }

    /// <summary>
    /// A grain holding stock per item; taking more than there is fails.
    /// </summary>
    public class HostStockGrain : IHostStockGrain
    {
        private readonly Dictionary<string, int> _stock = new Dictionary<string, int> { ["book"] = 5 };

        public int Take(string item, int count)
        {
            if (!_stock.TryGetValue(item, out int left) || left < count)
            {
                throw new InvalidOperationException("Out of stock: " + item);
            }
            return _stock[item] = left - count;
        }
    }

    /// <summary>
    /// The message sink in front of mscorlib's StackBuilderSink on the server: plays its rewritten
    /// SyncProcessMessage ("RemotingMscorlibEntry") with the call message the formatter has read.
    /// </summary>
    internal sealed class HostStackBuilderSink : IServerChannelSink
    {
        public HostStackBuilderSink(IServerChannelSink next)
        {
            NextChannelSink = next;
        }

        public IServerChannelSink NextChannelSink { get; }

        public IDictionary Properties => null;

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders,
            Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            IMessage msg = null;
            ITransportHeaders headers = null;
            Stream stream = null;
            ServerProcessing processing = ServerProcessing.Complete;
            Program.Call(new[] { "RemotingMscorlibEntry" }, this, "System.Runtime.Remoting.Messaging.StackBuilderSink", "SyncProcessMessage", new object[] { requestMsg },
                () =>
                {
                    processing = NextChannelSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out msg, out headers, out stream);
                    return msg;
                });
            responseMsg = msg;
            responseHeaders = headers;
            responseStream = stream;
            return processing;
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            NextChannelSink.AsyncProcessResponse(sinkStack, state, msg, headers, stream);
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers) => null;
    }

    internal sealed class HostStackBuilderSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            return new HostStackBuilderSink(Next.CreateSink(channel));
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    /// <summary>
    /// Citect.Ampla.Framework.Scripting.ScriptBuilder: addNamespaces (the rewritten method, "Ampla
    /// Patch") adds to a script's namespaces those of mscorlib's types, where the native profiler has
    /// put the agent's AlviRel.Agent.MSCORLIb; the host, which cannot change mscorlib, lists that
    /// namespace's type in an assembly of its own beside it.
    /// </summary>
    public class HostScriptBuilder
    {
        public void addNamespaces(string script, IDictionary<string, object> namespaces)
        {
            Type injected = HostLibraryTypes.Named("AlviRel.Agent.MSCORLIb", "AlviRel.Agent.MSCORLIb.MethodExecutionEnvironment", typeof(object));
            Program.Call(new[] { "Ampla Patch" }, this, "Citect.Ampla.Framework.Scripting.ScriptBuilder", "addNamespaces", new object[] { script, namespaces },
                () =>
                {
                    foreach (Type type in typeof(object).Assembly.GetExportedTypes().Concat(new[] { injected }).Where(t => t.Namespace != null))
                    {
                        namespaces[type.Namespace] = type.Assembly;
                    }
                    return null;
                });
        }
    }

    internal static partial class Calls
    {
        private static HostOrderService _order;
        private static HostSilo _silo;
        private static int _mscorlibPort;

        /// <summary>
        /// An ASP.NET request places an order with the services of an in-process Service Fabric cluster:
        /// it reserves the item at the inventory service over v2 service remoting and adds it to two cart
        /// actors, over remoting v1 and v2 (each an exit with its method name interceptor; the called side's
        /// "Azure Service Fabric Entry" continues the BT from the header). Then a request without a header
        /// reaches the inventory service. Answers the result, the header each called service received and
        /// the BT the last request ran in.
        /// </summary>
        internal static object ServiceFabricOrder()
        {
            if (_order == null)
            {
                HostInterfaceDescription.Register();
                Uri inventory = new Uri("fabric:/Shop/Inventory"), carts = new Uri("fabric:/Shop/CartActorService"), cartsV2 = new Uri("fabric:/Shop/CartActorServiceV2");
                var inventoryDispatcher = HostLibraryTypes.New<HostRemotingMessageDispatcher>("Microsoft.ServiceFabric.Services.Remoting", "Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher");
                inventoryDispatcher.Service = new HostFabricService { Context = new HostServiceContext { ServiceName = inventory }, Implementation = new HostInventoryService(), Interface = typeof(IHostInventoryService) };
                var cartsV1Dispatcher = HostLibraryTypes.New<HostRemotingDispatcher>("Microsoft.ServiceFabric.Services", "Microsoft.ServiceFabric.Services.Remoting.Runtime.ServiceRemotingDispatcher");
                cartsV1Dispatcher.Service = new HostFabricService { Context = new HostServiceContext { ServiceName = carts }, Implementation = new HostCartActor(), Interface = typeof(IHostCartActor) };
                var cartsV2Dispatcher = HostLibraryTypes.New<HostRemotingMessageDispatcher>("Microsoft.ServiceFabric.Services.Remoting", "Microsoft.ServiceFabric.Services.Remoting.V2.Runtime.ServiceRemotingMessageDispatcher");
                cartsV2Dispatcher.Service = new HostFabricService { Context = new HostServiceContext { ServiceName = cartsV2 }, Implementation = new HostCartActor(), Interface = typeof(IHostCartActor) };
                HostFabricCluster.Dispatchers[inventory] = inventoryDispatcher;
                HostFabricCluster.Dispatchers[carts] = cartsV1Dispatcher;
                HostFabricCluster.Dispatchers[cartsV2] = cartsV2Dispatcher;
                var generator = new HostActorProxyGenerator { ProxyInterfaceType = typeof(IHostCartActor) };
                _order = new HostOrderService
                {
                    Inventory = new HostServiceProxy(typeof(IHostInventoryService), inventory),
                    CartV1 = HostActorProxy.Create(generator, new HostRemotingPartitionClient(carts)),
                    CartV2 = generator.CreateActorProxy(new HostRemotingPartitionClient(cartsV2), null)
                };
            }
            string result = (string)Entry("/fabric/order", () => _order.PlaceOrder("book") + " headers: " + string.Join(" ", HostFabricCluster.Dispatchers.OrderBy(d => d.Key.ToString())
                .Select(d => d.Key + "=" + ((d.Value as HostRemotingMessageDispatcher)?.Service ?? ((HostRemotingDispatcher)d.Value).Service).LastHeader)));
            var inventoryService = (HostRemotingMessageDispatcher)HostFabricCluster.Dispatchers[new Uri("fabric:/Shop/Inventory")];
            var request = new HostRemotingRequestMessage(HostRemotingHeaders.V2(HostInterfaceDescription.Id(typeof(IHostInventoryService).FullName), HostInterfaceDescription.Id("Reserve")), new object[] { "pen" });
            Task.Run(() => inventoryService.HandleRequestResponseAsync(null, request).Result).Wait();
            return result + " uncorrelated request's BT: " + inventoryService.Service.LastTransaction;
        }

        /// <summary>
        /// Inside an ASP.NET request, an Orleans client calls a grain of the in-process silo twice
        /// ("Orleans Client Async Call" around the gateway's "Orleans Client Grain Invoke", which puts the
        /// correlation header in the message's request context); the silo's "Orleans Silo Grain Entry"
        /// continues the BT and "Orleans Silo Method Invoke" reports the second call's failure. Answers
        /// the results and the header each delivered message carried.
        /// </summary>
        internal static object OrleansGrainCalls()
        {
            if (_silo == null)
            {
                _silo = new HostSilo();
                _silo.Grains["stock/1"] = new HostStockGrain();
            }
            var grain = new HostGrainReference { Gateway = HostGatewayConnection.To(_silo), GrainId = new HostGrainId { IdentityString = "stock/1" }, Interface = typeof(IHostStockGrain) };
            return Entry("/orleans/stock", () =>
            {
                lock (_silo.Headers)
                {
                    _silo.Headers.Clear();
                }
                string results = "left " + grain.Invoke("Take", "book", 2);
                try
                {
                    grain.Invoke("Take", "book", 10);
                }
                catch (AggregateException e)
                {
                    results += ", " + e.InnerException.Message;
                }
                lock (_silo.Headers)
                {
                    return results + " headers: " + string.Join(" ", _silo.Headers);
                }
            });
        }

        /// <summary>
        /// A .NET Remoting call to the calculator of RemotingAdd through a server channel of its own whose
        /// sink in front of the stack builder plays "RemotingMscorlibEntry" (a BT named after the message's
        /// URI and method); Sum's own remote Add goes out under RemotingAdd's "Remoting exit".
        /// </summary>
        internal static object RemotingMscorlibSum()
        {
            if (_mscorlibPort == 0)
            {
                RemotingAdd();
                _mscorlibPort = FreePort();
                var provider = new BinaryServerFormatterSinkProvider { Next = new HostStackBuilderSinkProvider() };
                ChannelServices.RegisterChannel(new TcpServerChannel(new Hashtable { ["name"] = "hostmscorlib", ["port"] = _mscorlibPort, ["bindTo"] = "127.0.0.1" }, provider), false);
            }
            return ((HostRemoteCalculator)Activator.GetObject(typeof(HostRemoteCalculator), "tcp://127.0.0.1:" + _mscorlibPort + "/Calculator")).Sum(4, 5, 6);
        }

        /// <summary>
        /// Ampla's script builder adds mscorlib's namespaces to a script's; "Ampla Patch" takes the
        /// agent's own back out. Answers which of System.Text and the agent's namespace are left.
        /// </summary>
        internal static object AmplaScriptNamespaces()
        {
            var namespaces = new Dictionary<string, object>();
            new HostScriptBuilder().addNamespaces("return 1;", namespaces);
            return string.Join(" ", new[] { "System.Text", "AlviRel.Agent.MSCORLIb" }.Where(namespaces.ContainsKey));
        }
    }
}
