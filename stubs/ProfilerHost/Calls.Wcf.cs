// Part of the profiler host example (stand-in for the native profiler): WCF and .NET Remoting calls over
// loopback, Mono's own System.ServiceModel and System.Runtime.Remoting doing the work. Where the profiler
// would rewrite a framework method (SyncMethodInvoker.Invoke, IRequestChannel.Request, the formatter
// sinks' ProcessMessage and SyncProcessMessage), the host puts a thin wrapper in the same place that plays
// the rewritten method with Program.Call.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using System.Xml.Linq;

namespace ProfilerHost
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IHostWcfService
    {
        [OperationContract]
        string Front(string value);

        [OperationContract]
        string Back(string value);
    }

    /// <summary>
    /// Front calls Back through a request channel (a WCF exit inside the Front entry).
    /// </summary>
    public class HostWcfService : IHostWcfService
    {
        internal static Uri Address;

        public string Front(string value)
        {
            var binding = new BasicHttpBinding();
            IChannelFactory<IRequestChannel> factory = binding.BuildChannelFactory<IRequestChannel>();
            factory.Open();
            IRequestChannel channel = factory.CreateChannel(new EndpointAddress(Address));
            channel.Open();
            try
            {
                string body = "<Back xmlns=\"http://tempuri.org/\"><value>" + value + "</value></Back>";
                Message request = Message.CreateMessage(binding.MessageVersion, "http://tempuri.org/IHostWcfService/Back",
                    XmlReader.Create(new StringReader(body)));
                var reply = (Message)Program.Call(new[] { "WCF Exit" }, channel, channel.GetType().FullName,
                    "Request", new object[] { request }, () => channel.Request(request));
                return "front(" + ((XElement)XNode.ReadFrom(reply.GetReaderAtBodyContents())).Value + ")";
            }
            finally
            {
                channel.Close();
                factory.Close();
            }
        }

        public string Back(string value)
        {
            return "back(" + value + ")";
        }
    }

    /// <summary>
    /// Plays the rewritten SyncMethodInvoker.Invoke ("WCF Entry"), and AsyncMethodInvoker.InvokeBegin
    /// ("WCF Async Entry Begin") and InvokeEnd ("WCF Async Entry End"), around the dispatcher's own invoker.
    /// </summary>
    internal sealed class HostSyncMethodInvoker : IOperationInvoker
    {
        private readonly IOperationInvoker _invoker;

        public HostSyncMethodInvoker(IOperationInvoker invoker, string methodName)
        {
            _invoker = invoker;
            MethodName = methodName;
        }

        public string MethodName { get; }

        public bool IsSynchronous => _invoker.IsSynchronous;

        public object[] AllocateInputs() => _invoker.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            object[] results = null;
            object result = Program.Call(new[] { "WCF Entry" }, this, "System.ServiceModel.Dispatcher.SyncMethodInvoker", "Invoke",
                new[] { instance, inputs, null }, () => _invoker.Invoke(instance, inputs, out results));
            outputs = results;
            return result;
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            return (IAsyncResult)Program.Call(new[] { "WCF Async Entry Begin" }, this, "System.ServiceModel.Dispatcher.AsyncMethodInvoker", "InvokeBegin",
                new[] { instance, inputs, callback, state }, () => _invoker.InvokeBegin(instance, inputs, callback, state));
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            object[] results = null;
            object value = Program.Call(new[] { "WCF Async Entry End" }, this, "System.ServiceModel.Dispatcher.AsyncMethodInvoker", "InvokeEnd",
                new object[] { instance, null, result }, () => _invoker.InvokeEnd(instance, out results, result));
            outputs = results;
            return value;
        }
    }

    internal sealed class HostInvokerBehavior : IEndpointBehavior
    {
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                operation.Invoker = new HostSyncMethodInvoker(operation.Invoker, operation.Name);
            }
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// The remoted object: Sum adds through a second remote call (a Remoting exit inside the Sum entry).
    /// </summary>
    public class HostRemoteCalculator : MarshalByRefObject
    {
        internal static string Url;

        public int Sum(int a, int b, int c)
        {
            return ((HostRemoteCalculator)Activator.GetObject(typeof(HostRemoteCalculator), Url)).Add(a + b, c);
        }

        public int Add(int a, int b)
        {
            return a + b;
        }
    }

    /// <summary>
    /// First sink of the client chain: plays the rewritten BinaryClientFormatterSink.SyncProcessMessage
    /// ("Remoting exit") around the formatter sink it wraps.
    /// </summary>
    internal sealed class HostClientSink : IClientChannelSink, IMessageSink
    {
        private readonly IMessageSink _formatter;

        public HostClientSink(IMessageSink formatter)
        {
            _formatter = formatter;
        }

        public IMessageSink NextSink => _formatter;

        public IClientChannelSink NextChannelSink => (IClientChannelSink)_formatter;

        public IDictionary Properties => null;

        public IMessage SyncProcessMessage(IMessage msg)
        {
            return (IMessage)Program.Call(new[] { "Remoting exit" }, _formatter, "System.Runtime.Remoting.Channels.BinaryClientFormatterSink",
                "SyncProcessMessage", new object[] { msg }, () => _formatter.SyncProcessMessage(msg));
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink) => _formatter.AsyncProcessMessage(msg, replySink);

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            NextChannelSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            NextChannelSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            NextChannelSink.AsyncProcessResponse(sinkStack, state, headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) => NextChannelSink.GetRequestStream(msg, headers);
    }

    internal sealed class HostClientSinkProvider : IClientChannelSinkProvider
    {
        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            return new HostClientSink((IMessageSink)Next.CreateSink(channel, url, remoteChannelData));
        }
    }

    /// <summary>
    /// The sink after the server formatter: plays the rewritten BinaryServerFormatterSink.ProcessMessage
    /// ("Remoting entry") with the message the formatter has read, around the rest of the chain.
    /// </summary>
    internal sealed class HostServerSink : IServerChannelSink
    {
        public HostServerSink(IServerChannelSink next)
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
            object result = Program.Call(new[] { "Remoting entry" }, this, "System.Runtime.Remoting.Channels.BinaryServerFormatterSink", "ProcessMessage",
                new object[] { sinkStack, requestMsg, requestHeaders, requestStream, null, null, null },
                () => NextChannelSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out msg, out headers, out stream));
            responseMsg = msg;
            responseHeaders = headers;
            responseStream = stream;
            return (ServerProcessing)result;
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            NextChannelSink.AsyncProcessResponse(sinkStack, state, msg, headers, stream);
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers) => null;
    }

    internal sealed class HostServerSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            return new HostServerSink(Next.CreateSink(channel));
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    internal static partial class Calls
    {
        private static Uri _wcfFront;

        /// <summary>
        /// A WCF service on 127.0.0.1 (BasicHttpBinding): the host's client calls Front (a "WCF Entry"
        /// BT), whose body calls Back over a request channel ("WCF Exit", carrying the correlation
        /// header; Back is the second, correlated entry). The services stay open for later calls, so
        /// the exit's backend stays the same.
        /// </summary>
        internal static object WcfFrontBack()
        {
            if (_wcfFront == null)
            {
                // Mono's dispatcher serves one request of a listener at a time: Back gets a host of its own.
                HostWcfService.Address = OpenWcfHost(new Uri("http://127.0.0.1:" + FreePort() + "/HostWcf"), typeof(HostWcfService), typeof(IHostWcfService));
                _wcfFront = OpenWcfHost(new Uri("http://127.0.0.1:" + FreePort() + "/HostWcf"), typeof(HostWcfService), typeof(IHostWcfService));
            }
            var factory = new ChannelFactory<IHostWcfService>(new BasicHttpBinding(), new EndpointAddress(_wcfFront));
            string result = factory.CreateChannel().Front("wcf");
            factory.Close();
            return result;
        }

        private static Uri OpenWcfHost(Uri address, Type service, Type contract)
        {
            var host = new ServiceHost(service, address);
            ServiceEndpoint endpoint = host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            endpoint.Behaviors.Add(new HostInvokerBehavior());
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            return address;
        }

        /// <summary>
        /// A .NET Remoting call over a loopback TCP channel: the server sink plays "Remoting entry" (a BT
        /// named after the invoked sink and method), the client sink "Remoting exit" for Sum's own remote
        /// Add. The channels stay registered for later calls.
        /// </summary>
        internal static object RemotingAdd()
        {
            if (HostRemoteCalculator.Url == null)
            {
                int port = FreePort();
                var serverProvider = new BinaryServerFormatterSinkProvider { Next = new HostServerSinkProvider() };
                ChannelServices.RegisterChannel(new TcpServerChannel(new Hashtable { ["name"] = "hostserver", ["port"] = port, ["bindTo"] = "127.0.0.1" }, serverProvider), false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(HostRemoteCalculator), "Calculator", WellKnownObjectMode.SingleCall);
                ChannelServices.RegisterChannel(new TcpClientChannel(new Hashtable { ["name"] = "hostclient" },
                    new HostClientSinkProvider { Next = new BinaryClientFormatterSinkProvider() }), false);
                HostRemoteCalculator.Url = "tcp://127.0.0.1:" + port + "/Calculator";
            }
            return ((HostRemoteCalculator)Activator.GetObject(typeof(HostRemoteCalculator), HostRemoteCalculator.Url)).Sum(1, 2, 3);
        }
    }
}
