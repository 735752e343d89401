// Part of the profiler host example (stand-in for the native profiler): work handed to another thread
// or continuation inside an ASP.NET request, as the rewritten framework methods run it (tasks, thread-pool
// work items, started threads, awaits), with exit calls made on the other thread; asynchronous WCF calls
// (client, async-pattern service, routing) over Mono's System.ServiceModel on loopback; an end-to-end
// latency demarcated on a handed-off thread. Framework objects the agent reads but this runtime lacks
// (ServiceChannel+SendAsyncResult, the routing OperationAsyncResult) are small objects with their members.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace ProfilerHost
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IHostWcfAsyncService
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginQuote(string value, AsyncCallback callback, object state);

        string EndQuote(IAsyncResult result);
    }

    /// <summary>
    /// Quote completes on a pool thread, answering the correlation header it received.
    /// </summary>
    public class HostWcfAsyncService : IHostWcfAsyncService
    {
        public IAsyncResult BeginQuote(string value, AsyncCallback callback, object state)
        {
            var http = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
            string header = http.Headers["ralbevelheader"];
            var quote = new TaskCompletionSource<string>(state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(50);
                quote.SetResult("quote(" + value + ") ralbevelheader=" + header);
                callback?.Invoke(quote.Task);
            });
            return quote.Task;
        }

        public string EndQuote(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }
    }

    /// <summary>
    /// Plays the rewritten AsyncMethodInvoker.InvokeBegin ("WCF Async Entry Begin") and InvokeEnd
    /// ("WCF Async Entry End") around the dispatcher's own invoker.
    /// </summary>
    internal sealed class HostAsyncMethodInvoker : IOperationInvoker
    {
        private const string Invoker = "System.ServiceModel.Dispatcher.AsyncMethodInvoker";
        private readonly IOperationInvoker _invoker;

        public HostAsyncMethodInvoker(IOperationInvoker invoker, string methodName)
        {
            _invoker = invoker;
            MethodName = methodName;
        }

        public string MethodName { get; }

        public bool IsSynchronous => _invoker.IsSynchronous;

        public object[] AllocateInputs() => _invoker.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs) => _invoker.Invoke(instance, inputs, out outputs);

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            return (IAsyncResult)Program.Call(new[] { "WCF Async Entry Begin" }, this, Invoker, "InvokeBegin", new[] { instance, inputs, callback, state },
                () => _invoker.InvokeBegin(instance, inputs, callback, state));
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            object[] results = null;
            object value = Program.Call(new[] { "WCF Async Entry End" }, this, Invoker, "InvokeEnd", new object[] { instance, null, result },
                () => _invoker.InvokeEnd(instance, out results, result));
            outputs = results;
            return value;
        }
    }

    internal sealed class HostAsyncInvokerBehavior : IEndpointBehavior
    {
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                operation.Invoker = new HostAsyncMethodInvoker(operation.Invoker, operation.Name);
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

    internal static partial class Calls
    {
        /// <summary>
        /// Inside one ASP.NET request, an HTTP exit call on another thread after each hand-off: a task
        /// ("Task Schedule" on QueueTask, "Task Execute" on ExecuteWithThreadLocal, "Task End" on
        /// FinishContinuations), a thread-pool work item ("Forking Thread Pool Instance Tracker" on
        /// ThreadPoolWorkQueue.Enqueue, the CLR4 callback tracker on Dequeue, "Forking Thread Pool
        /// Execution Tracker" on ExecuteWorkItem), a started thread ("Forking Thread Start Instance
        /// Tracker" on Thread.Start, "Forking Thread Start Execution Tracker" on
        /// ThreadHelper.ThreadStart_Context) and an await ("Awaiter Announcement" on the awaiter's
        /// UnsafeOnCompleted, "MoveNextRunner Execute" on MoveNextRunner.Run). The activities the
        /// hand-offs register are awaited first, so the request's second run is tracked. Before them,
        /// a task-returning method is called.
        /// </summary>
        internal static object ThreadHandOffs()
        {
            string component = TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName();
            AwaitAsyncRegistrations("Asynchronous Operation", "Thread Pool Correlation@" + component, "Thread.Start Correlation@" + component);
            return Listened("/async/handoffs", url =>
            {
                StartQuoteTask().Wait();
                RunTask(url + "ontask");
                RunWorkItem(() => HttpGet(url + "onpool"));
                RunThread(url + "onthread");
                Awaiting(url + "onawait").Wait(TimeSpan.FromSeconds(20));
                SendAsyncToTaskEnd(url + "httpclient");
            });
        }

        /// <summary>
        /// HttpClientHandler.SendAsync ("HttpClient SendAsync Begin Exit"), whose exit call goes on
        /// with the returned task; the task's FinishContinuations ("Task End") ends it.
        /// </summary>
        private static void SendAsyncToTaskEnd(string url)
        {
            var message = new HttpRequestMessage(HttpMethod.Get, url);
            using (var invoker = new HttpMessageInvoker(new HttpClientHandler()))
            {
                var task = (Task<HttpResponseMessage>)Program.Call(new[] { "HttpClient SendAsync Begin Exit" }, invoker, "System.Net.Http.HttpClientHandler", "SendAsync",
                    new object[] { message, CancellationToken.None }, () => invoker.SendAsync(message, CancellationToken.None));
                ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(20));
                Program.Call(new[] { "Task End" }, task, "System.Threading.Tasks.Task", "FinishContinuations", new object[0], () => null);
            }
        }

        /// <summary>
        /// Calls a task-returning method ("MethodWithTaskReturn"), whose end takes a call stack
        /// sample of this method's thread into the request's snapshot.
        /// </summary>
        private static Task StartQuoteTask()
        {
            return (Task)Program.Call(new[] { "MethodWithTaskReturn" }, null, "ProfilerHost.Calls", "QuoteAsync", new object[0], () => Task.FromResult("quote"));
        }

        /// <summary>
        /// A request for /async/ete hands a work item to the thread pool, where
        /// ProfilerHost.OrderWorkflow.Complete runs under "ETE Demarcator": with the controller
        /// stand-in naming that method as the end of the BT's end-to-end latency
        /// (ControllerStub.exe --slow-threshold /async/ete=10000 --ete-demarcation
        /// /async/ete=ProfilerHost.OrderWorkflow.Complete), the latency ends there.
        /// </summary>
        internal static object EndToEndLatency()
        {
            string component = TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName();
            AwaitAsyncRegistrations("Thread Pool Correlation@" + component);
            return Request("/async/ete", () =>
            {
                RunWorkItem(() => Program.Call(new[] { "ETE Demarcator" }, null, "ProfilerHost.OrderWorkflow", "Complete", new object[0], () =>
                {
                    Thread.Sleep(20);
                    return "completed";
                }));
                return "handed off";
            });
        }

        private static void AwaitAsyncRegistrations(params string[] names)
        {
            var repository = TransactionMonitoringService.getTransactionMonitor().getAsyncCorrelationADDRepository();
            for (int i = 0; i < 150 && names.Any(n => repository.getRegisteredIdOrQueueForRegistration(n) == null); i++)
            {
                Thread.Sleep(200);
            }
        }

        private static void RunTask(string url)
        {
            var task = new Task(() => HttpGet(url));
            var done = new ManualResetEvent(false);
            Program.Call(new[] { "Task Schedule" }, TaskScheduler.Default, "System.Threading.Tasks.TaskScheduler", "QueueTask", new object[] { task }, () =>
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Program.Call(new[] { "Task Execute" }, task, "System.Threading.Tasks.Task", "ExecuteWithThreadLocal", new object[] { null }, () =>
                    {
                        task.RunSynchronously();
                        return Program.Call(new[] { "Task End" }, task, "System.Threading.Tasks.Task", "FinishContinuations", new object[0], () => null);
                    });
                    done.Set();
                });
                return null;
            });
            done.WaitOne(TimeSpan.FromSeconds(20));
        }

        private static void RunWorkItem(Action work)
        {
            var workItem = new WorkItem();
            var done = new ManualResetEvent(false);
            Program.Call(new[] { "Forking Thread Pool Instance Tracker" }, null, "System.Threading.ThreadPoolWorkQueue", "Enqueue", new object[] { workItem, false }, () =>
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    var dequeued = new object[] { null, null, false };
                    Program.Call(new[] { "Forking Thread Pool CLR4 Callback Object Tracker" }, null, "System.Threading.ThreadPoolWorkQueue", "Dequeue", dequeued, () => dequeued[1] = workItem);
                    Program.Call(new[] { "Forking Thread Pool Execution Tracker" }, workItem, typeof(WorkItem).FullName, "System.Threading.IThreadPoolWorkItem.ExecuteWorkItem", new object[0], () =>
                    {
                        work();
                        return null;
                    });
                    done.Set();
                });
                return null;
            });
            done.WaitOne(TimeSpan.FromSeconds(20));
        }

        private static void RunThread(string url)
        {
            var thread = new Thread(() => Program.Call(new[] { "Forking Thread Start Execution Tracker" }, null, "System.Threading.ThreadHelper", "ThreadStart_Context",
                new object[] { null }, () =>
                {
                    HttpGet(url);
                    return null;
                }));
            Program.Call(new[] { "Forking Thread Start Instance Tracker" }, thread, "System.Threading.Thread", "Start", new object[0], () =>
            {
                thread.Start();
                return null;
            });
            thread.Join(TimeSpan.FromSeconds(20));
        }

        private static async Task Awaiting(string url)
        {
            await new PoolAwaiter();
            HttpGet(url);
        }

        /// <summary>
        /// A queued work item (the profiler sees an IThreadPoolWorkItem).
        /// </summary>
        private sealed class WorkItem
        {
        }

        /// <summary>
        /// An awaiter that resumes the async method on a pool thread, as TaskAwaiter does: the
        /// continuation the builder hands it is MoveNextRunner.Run.
        /// </summary>
        private sealed class PoolAwaiter : ICriticalNotifyCompletion
        {
            public PoolAwaiter GetAwaiter() => this;

            public bool IsCompleted => false;

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation)
            {
                Program.Call(new[] { "Awaiter Announcement" }, this, "System.Runtime.CompilerServices.TaskAwaiter", "UnsafeOnCompleted", new object[] { this, continuation }, () =>
                {
                    ThreadPool.QueueUserWorkItem(_ => Program.Call(new[] { "MoveNextRunner Execute" }, continuation.Target,
                        "System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner", "Run", new object[0], () =>
                        {
                            continuation();
                            return null;
                        }));
                    return null;
                });
            }
        }

        private static Uri _wcfAsync;

        /// <summary>
        /// Inside an ASP.NET request, an asynchronous WCF request to an async-pattern service on
        /// 127.0.0.1, as the client's rewritten framework methods run it: ServiceChannelProxy.InvokeBeginService
        /// ("WCF Async InvokeBegin") around SendAsyncResult.Begin ("WCF Async Begin Exit") around
        /// StartSend ("WCF Async Exit Correlator", which puts the correlation header on the request),
        /// then CallComplete ("WCF AsyncResult Complete") when the reply arrives and ServiceChannel.EndCall
        /// ("WCF Async End Exit"). The service's dispatcher plays "WCF Async Entry Begin" and "WCF
        /// Async Entry End"; it answers the header it received. Then the same request is routed.
        /// </summary>
        internal static object WcfAsync()
        {
            if (_wcfAsync == null)
            {
                _wcfAsync = new Uri("http://127.0.0.1:" + FreePort() + "/HostWcfAsync");
                var host = new ServiceHost(typeof(HostWcfAsyncService), _wcfAsync);
                host.AddServiceEndpoint(typeof(IHostWcfAsyncService), new BasicHttpBinding(), "").Behaviors.Add(new HostAsyncInvokerBehavior());
                host.Open();
            }
            AwaitAsyncRegistrations("Asynchronous Operation");
            return Entry("/async/wcf", () => SendAsync("wcf") + "; " + Routed());
        }

        /// <summary>
        /// As the routing service forwards a message: RoutingClientBase's OperationAsyncResult is
        /// constructed in the request ("WCF Routing OperationAsyncResult Constructor") and its
        /// CallOperation ("WCF Routing OperationAsyncResult CallOperation") sends on a pool thread.
        /// </summary>
        private static string Routed()
        {
            const string type = "System.ServiceModel.Routing.RoutingClientBase`1+OperationAsyncResult";
            var operation = new OperationAsyncResult();
            Program.Call(new[] { "WCF Routing OperationAsyncResult Constructor" }, operation, type, ".ctor", new object[0], () => null);
            string answer = null;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                answer = (string)Program.Call(new[] { "WCF Routing OperationAsyncResult CallOperation" }, operation, type, "CallOperation", new object[0], () => SendAsync("routed"));
                operation.Done.Set();
            });
            operation.Done.WaitOne(TimeSpan.FromSeconds(20));
            return answer;
        }

        private sealed class OperationAsyncResult : IAsyncResult
        {
            internal readonly ManualResetEvent Done = new ManualResetEvent(false);

            public bool IsCompleted => Done.WaitOne(0);

            public WaitHandle AsyncWaitHandle => Done;

            public object AsyncState => null;

            public bool CompletedSynchronously => false;
        }

        private static string SendAsync(string value)
        {
            var binding = new BasicHttpBinding();
            IChannelFactory<IRequestChannel> factory = binding.BuildChannelFactory<IRequestChannel>();
            factory.Open();
            IRequestChannel channel = factory.CreateChannel(new EndpointAddress(_wcfAsync));
            channel.Open();
            try
            {
                const string action = "http://tempuri.org/IHostWcfAsyncService/Quote";
                Message request = Message.CreateMessage(binding.MessageVersion, action,
                    XmlReader.Create(new StringReader("<Quote xmlns=\"http://tempuri.org/\"><value>" + value + "</value></Quote>")));
                var sent = new SendAsyncResult(channel, request, action);
                var call = new MethodCall(new[] { new Header("__MethodName", "BeginQuote"), new Header("__TypeName", typeof(IHostWcfAsyncService).AssemblyQualifiedName),
                    new Header("__Args", new object[] { value, (AsyncCallback)(r => { }), null }) });
                Program.Call(new[] { "WCF Async InvokeBegin" }, null, "System.ServiceModel.Channels.ServiceChannelProxy", "InvokeBeginService", new object[] { call, null }, () =>
                    Program.Call(new[] { "WCF Async Begin Exit" }, sent, SendAsyncResult.Type, "Begin", new object[0], () =>
                        Program.Call(new[] { "WCF Async Exit Correlator" }, sent, SendAsyncResult.Type, "StartSend", new object[] { false }, () =>
                            sent.Inner = channel.BeginRequest(request, inner => Program.Call(new[] { "WCF AsyncResult Complete" }, sent, SendAsyncResult.Type, "CallComplete",
                                new object[] { false, null }, () => sent.Done.Set()), null))));
                var reply = (Message)Program.Call(new[] { "WCF Async End Exit" }, null, "System.ServiceModel.Channels.ServiceChannel", "EndCall", new object[] { action, new object[0], sent },
                    () =>
                    {
                        sent.Done.WaitOne(TimeSpan.FromSeconds(20));
                        return channel.EndRequest(sent.Inner);
                    });
                return ((XElement)XNode.ReadFrom(reply.GetReaderAtBodyContents())).Value;
            }
            finally
            {
                channel.Close();
                factory.Close();
            }
        }

        /// <summary>
        /// The members of ServiceChannel+SendAsyncResult the agent reads: the operation's Action and
        /// the call's channel and request message.
        /// </summary>
        private sealed class SendAsyncResult : IAsyncResult
        {
            internal const string Type = "System.ServiceModel.Channels.ServiceChannel+SendAsyncResult";
            internal readonly ManualResetEvent Done = new ManualResetEvent(false);
            internal IAsyncResult Inner;
            private readonly Operation operation;

            public SendAsyncResult(IRequestChannel channel, Message request, string action)
            {
                Rpc = new ProxyRpc { Channel = channel, Request = request };
                operation = new Operation { Action = action };
            }

            public ProxyRpc Rpc { get; }

            public bool IsCompleted => Done.WaitOne(0);

            public WaitHandle AsyncWaitHandle => Done;

            public object AsyncState => null;

            public bool CompletedSynchronously => false;
        }

        private sealed class ProxyRpc
        {
            public IRequestChannel Channel { get; set; }

            public Message Request { get; set; }
        }

        private sealed class Operation
        {
            public string Action { get; set; }
        }

        /// <summary>
        /// HttpWebRequest.GetResponse under its exit interceptor.
        /// </summary>
        private static void HttpGet(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            using (var response = (WebResponse)Program.Call(new[] { "HttpWebRequest GetResponse exit" }, request,
                "System.Net.HttpWebRequest", "GetResponse", new object[0], () => request.GetResponse()))
            {
                new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
        }
    }
}
