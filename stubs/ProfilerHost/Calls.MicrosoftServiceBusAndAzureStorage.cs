// Part of the profiler host example (stand-in for the native profiler): the older Microsoft.ServiceBus client,
// Azure Storage queues and blobs, and Azure Functions (WebJobs) runs. The clients are not run here; each call
// is made on a plain object shaped like the client's members the interceptors reflect on, backed by small
// in-process queues and blob stores that do the work. Types the agent knows by full name (BrokeredMessage,
// NamespaceManager, IFunctionInstance, IStorageQueueMessage) carry that name.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Azure.WebJobs.Host.Executors;
using Microsoft.Azure.WebJobs.Host.Storage.Queue;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;

namespace Microsoft.ServiceBus.Messaging
{
    /// <summary>
    /// A Service Bus message: body, properties and, once received, the receive context of its receiver.
    /// </summary>
    public class BrokeredMessage
    {
        public BrokeredMessage(string body)
        {
            Body = body;
        }

        public string Body { get; }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public string CorrelationId { get; set; }

        public ProfilerHost.HostReceiveContext ReceiveContext { get; set; }
    }
}

namespace Microsoft.ServiceBus
{
    /// <summary>
    /// The namespace's management client: GetQueue and CreateQueue are the rewritten methods
    /// ("MicrosoftServiceBusQueue Exit").
    /// </summary>
    public class NamespaceManager
    {
        private readonly ProfilerHost.HostMessagingFactory _factory;

        public NamespaceManager(ProfilerHost.HostMessagingFactory factory)
        {
            _factory = factory;
        }

        public Uri Address => _factory.Address;

        public ProfilerHost.HostQueueDescription GetQueue(string path)
        {
            return (ProfilerHost.HostQueueDescription)ProfilerHost.Program.Call(new[] { "MicrosoftServiceBusQueue Exit" }, this, "Microsoft.ServiceBus.NamespaceManager", "GetQueue",
                new object[] { path }, () => _factory.Queues.ContainsKey(path) ? new ProfilerHost.HostQueueDescription(path, _factory.Queue(path).Count) : null);
        }

        public ProfilerHost.HostQueueDescription CreateQueue(string path)
        {
            return (ProfilerHost.HostQueueDescription)ProfilerHost.Program.Call(new[] { "MicrosoftServiceBusQueue Exit" }, this, "Microsoft.ServiceBus.NamespaceManager", "CreateQueue",
                new object[] { path }, () => new ProfilerHost.HostQueueDescription(path, _factory.Queue(path).Count));
        }
    }
}

namespace Microsoft.Azure.WebJobs.Host.Executors
{
    /// <summary>
    /// One function run as the WebJobs host hands it to its executor.
    /// </summary>
    public interface IFunctionInstance
    {
        object BindingSource { get; }

        ProfilerHost.HostFunctionDescriptor FunctionDescriptor { get; }
    }
}

namespace Microsoft.Azure.WebJobs.Host.Storage.Queue
{
    /// <summary>
    /// The WebJobs wrapper of a storage queue message.
    /// </summary>
    public interface IStorageQueueMessage
    {
        ProfilerHost.HostCloudQueueMessage SdkObject { get; }
    }
}

namespace ProfilerHost
{
    /// <summary>
    /// A Microsoft.ServiceBus MessagingFactory: the namespace address and its queues.
    /// </summary>
    public class HostMessagingFactory
    {
        public readonly Dictionary<string, Queue<BrokeredMessage>> Queues = new Dictionary<string, Queue<BrokeredMessage>>();

        public Uri Address { get; } = new Uri("sb://legacy.servicebus.127.0.0.1/");

        public Queue<BrokeredMessage> Queue(string path)
        {
            if (!Queues.TryGetValue(path, out Queue<BrokeredMessage> queue))
            {
                Queues[path] = queue = new Queue<BrokeredMessage>();
            }
            return queue;
        }

        /// <summary>
        /// A copy of the message as the queue hands it on.
        /// </summary>
        public void Enqueue(string path, BrokeredMessage message)
        {
            var copy = new BrokeredMessage(message.Body) { CorrelationId = message.CorrelationId };
            foreach (KeyValuePair<string, object> property in message.Properties)
            {
                copy.Properties[property.Key] = property.Value;
            }
            Queue(path).Enqueue(copy);
        }
    }

    public class HostQueueDescription
    {
        public HostQueueDescription(string path, long messageCount)
        {
            Path = path;
            MessageCount = messageCount;
        }

        public string Path { get; }

        public long MessageCount { get; }
    }

    public class HostReceiveContext
    {
        public object MessageReceiver { get; set; }
    }

    /// <summary>
    /// MessageSender (IMessageSender): Send is the rewritten method ("MicrosoftServiceBus Exit").
    /// </summary>
    public class HostMessageSender
    {
        public HostMessageSender(HostMessagingFactory factory, string path)
        {
            MessagingFactory = factory;
            Path = path;
        }

        public HostMessagingFactory MessagingFactory { get; }

        public string Path { get; }

        public void Send(BrokeredMessage message)
        {
            Program.Call(new[] { "MicrosoftServiceBus Exit" }, this, "Microsoft.ServiceBus.Messaging.MessageSender", "Send", new object[] { message },
                () =>
                {
                    MessagingFactory.Enqueue(Path, message);
                    return null;
                });
        }
    }

    /// <summary>
    /// MessageReceiver (IMessageReceiver): Receive is the rewritten method ("MicrosoftServiceBus Entry");
    /// a message received starts a BT that the next Receive ends.
    /// </summary>
    public class HostMessageReceiver
    {
        public HostMessageReceiver(HostMessagingFactory factory, string path)
        {
            MessagingFactory = factory;
            Path = path;
        }

        public HostMessagingFactory MessagingFactory { get; }

        public string Path { get; }

        public BrokeredMessage Receive()
        {
            return (BrokeredMessage)Program.Call(new[] { "MicrosoftServiceBus Entry" }, this, "Microsoft.ServiceBus.Messaging.MessageReceiver", "Receive", new object[0],
                () => Take());
        }

        public BrokeredMessage Take()
        {
            Queue<BrokeredMessage> queue = MessagingFactory.Queue(Path);
            if (queue.Count == 0)
            {
                return null;
            }
            BrokeredMessage message = queue.Dequeue();
            message.ReceiveContext = new HostReceiveContext { MessageReceiver = this };
            return message;
        }
    }

    /// <summary>
    /// The async result of a QueueClient.BeginSend: the message goes into the queue on another thread.
    /// </summary>
    public class HostSendAsyncResult : IAsyncResult
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);

        public HostSendAsyncResult(object asyncState)
        {
            AsyncState = asyncState;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => _done;

        public bool CompletedSynchronously => false;

        public bool IsCompleted { get; private set; }

        public void Complete()
        {
            IsCompleted = true;
            _done.Set();
        }
    }

    /// <summary>
    /// QueueClient: BeginSend ("Microsoft ServiceBus Exit Async Begin") and EndSend ("Microsoft
    /// ServiceBus Exit Async End") are the rewritten methods.
    /// </summary>
    public class HostQueueClient
    {
        public HostQueueClient(HostMessagingFactory factory, string path)
        {
            MessagingFactory = factory;
            Path = path;
        }

        public HostMessagingFactory MessagingFactory { get; }

        public string Path { get; }

        public IAsyncResult BeginSend(BrokeredMessage message, AsyncCallback callback, object state)
        {
            return (IAsyncResult)Program.Call(new[] { "Microsoft ServiceBus Exit Async Begin" }, this, "Microsoft.ServiceBus.Messaging.QueueClient", "BeginSend",
                new object[] { message, callback, state },
                () =>
                {
                    var result = new HostSendAsyncResult(state);
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        Thread.Sleep(50);
                        MessagingFactory.Enqueue(Path, message);
                        result.Complete();
                        callback?.Invoke(result);
                    });
                    return result;
                });
        }

        public void EndSend(IAsyncResult result)
        {
            Program.Call(new[] { "Microsoft ServiceBus Exit Async End" }, this, "Microsoft.ServiceBus.Messaging.QueueClient", "EndSend", new object[] { result },
                () => result.AsyncWaitHandle.WaitOne());
        }
    }

    /// <summary>
    /// MessageReceivePump: OnMessage runs the handler per message through its nested
    /// SyncCallbackAsyncResult, whose static ExecuteSyncCallback(object) is the rewritten method
    /// ("MicrosoftServiceBus SyncCallback").
    /// </summary>
    public class HostMessageReceivePump
    {
        private readonly HostMessageReceiver _receiver;

        public HostMessageReceivePump(HostMessageReceiver receiver)
        {
            _receiver = receiver;
        }

        public int OnMessage(Action<BrokeredMessage> callback)
        {
            int handled = 0;
            BrokeredMessage message;
            while ((message = _receiver.Take()) != null)
            {
                SyncCallbackAsyncResult.ExecuteSyncCallback(new SyncCallbackAsyncResult(message, callback));
                handled++;
            }
            return handled;
        }

        public class SyncCallbackAsyncResult
        {
            private readonly BrokeredMessage message;
            private readonly Action<BrokeredMessage> callback;

            public SyncCallbackAsyncResult(BrokeredMessage message, Action<BrokeredMessage> callback)
            {
                this.message = message;
                this.callback = callback;
            }

            public static void ExecuteSyncCallback(object state)
            {
                Program.Call(new[] { "MicrosoftServiceBus SyncCallback" }, null, "Microsoft.ServiceBus.Messaging.MessageReceivePump+SyncCallbackAsyncResult", "ExecuteSyncCallback",
                    new[] { state },
                    () =>
                    {
                        var result = (SyncCallbackAsyncResult)state;
                        result.callback(result.message);
                        return null;
                    });
            }
        }
    }

    /// <summary>
    /// A storage queue message (Microsoft.WindowsAzure.Storage.Queue.CloudQueueMessage).
    /// </summary>
    public class HostCloudQueueMessage
    {
        private static int _lastId;

        public HostCloudQueueMessage(string content)
        {
            AsString = content;
            Id = "msg-" + Interlocked.Increment(ref _lastId);
        }

        public string AsString { get; }

        public string Id { get; }
    }

    /// <summary>
    /// Microsoft.WindowsAzure.Storage.Queue.CloudQueue over an in-process queue: GetMessage ("Azure
    /// Queue Receive Entry": a message starts a BT that the next GetMessage ends) and AddMessage
    /// ("Azure Queue Send Exit") are the rewritten methods.
    /// </summary>
    public class HostCloudQueue
    {
        private readonly Queue<HostCloudQueueMessage> _messages = new Queue<HostCloudQueueMessage>();

        public HostCloudQueue(string account, string name)
        {
            Name = name;
            Uri = new Uri("http://" + account + ".queue.127.0.0.1/" + name);
        }

        public string Name { get; }

        public Uri Uri { get; }

        public int Count => _messages.Count;

        public HostCloudQueueMessage GetMessage(TimeSpan? visibilityTimeout, object options, object operationContext)
        {
            return (HostCloudQueueMessage)Program.Call(new[] { "Azure Queue Receive Entry" }, this, "Microsoft.WindowsAzure.Storage.Queue.CloudQueue", "GetMessage",
                new object[] { visibilityTimeout, options, operationContext }, () => _messages.Count > 0 ? _messages.Dequeue() : null);
        }

        public void AddMessage(HostCloudQueueMessage message, TimeSpan? timeToLive, TimeSpan? initialVisibilityDelay, object options, object operationContext)
        {
            Program.Call(new[] { "Azure Queue Send Exit" }, this, "Microsoft.WindowsAzure.Storage.Queue.CloudQueue", "AddMessage",
                new object[] { message, timeToLive, initialVisibilityDelay, options, operationContext },
                () =>
                {
                    _messages.Enqueue(message);
                    return null;
                });
        }
    }

    /// <summary>
    /// A storage account's blobs, by path under the account.
    /// </summary>
    public class HostBlobStore
    {
        public readonly Dictionary<string, byte[]> Blobs = new Dictionary<string, byte[]>();

        public HostBlobStore(string account)
        {
            Endpoint = new Uri("http://" + account + ".blob.127.0.0.1/");
        }

        public Uri Endpoint { get; }
    }

    public class HostStorageUri
    {
        public Uri PrimaryUri { get; set; }
    }

    /// <summary>
    /// Microsoft.WindowsAzure.StorageClient.CloudBlockBlob: UploadText and DownloadText are rewritten
    /// methods ("Azure Blob Exit").
    /// </summary>
    public class HostCloudBlockBlob
    {
        private readonly HostBlobStore _store;

        public HostCloudBlockBlob(HostBlobStore store, string container, string name)
        {
            _store = store;
            Name = name;
            StorageUri = new HostStorageUri { PrimaryUri = new Uri(store.Endpoint, container + "/" + name) };
        }

        public string Name { get; }

        public HostStorageUri StorageUri { get; }

        public string UploadText(string content, Encoding encoding, object options)
        {
            return (string)Program.Call(new[] { "Azure Blob Exit" }, this, "Microsoft.WindowsAzure.StorageClient.CloudBlockBlob", "UploadText",
                new object[] { content, encoding, options },
                () =>
                {
                    _store.Blobs[StorageUri.PrimaryUri.LocalPath] = (encoding ?? Encoding.UTF8).GetBytes(content);
                    return null;
                });
        }

        public string DownloadText(object options)
        {
            return (string)Program.Call(new[] { "Azure Blob Exit" }, this, "Microsoft.WindowsAzure.StorageClient.CloudBlockBlob", "DownloadText",
                new object[] { options }, () => Encoding.UTF8.GetString(_store.Blobs[StorageUri.PrimaryUri.LocalPath]));
        }
    }

    /// <summary>
    /// Storage client v2's RESTCommand: the request's URI and the work it does.
    /// </summary>
    public class HostRestCommand
    {
        public HostStorageUri StorageUri { get; set; }

        public Func<object> Execute { get; set; }
    }

    /// <summary>
    /// Storage client v2's StorageCommandAsyncResult: OnComplete is the rewritten method ("Azure Blob Exit
    /// Async End").
    /// </summary>
    public class HostStorageCommandAsyncResult : IAsyncResult
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);

        public HostStorageCommandAsyncResult(object asyncState)
        {
            AsyncState = asyncState;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => _done;

        public bool CompletedSynchronously => false;

        public bool IsCompleted { get; private set; }

        public object Result { get; set; }

        public void OnComplete()
        {
            Program.Call(new[] { "Azure Blob Exit Async End" }, this, "Microsoft.WindowsAzure.Storage.Core.Util.StorageCommandAsyncResult", "OnComplete", new object[0],
                () =>
                {
                    IsCompleted = true;
                    _done.Set();
                    return null;
                });
        }
    }

    /// <summary>
    /// Storage client v2's Executor: static ExecuteSync ("Azure Blob Exit") and BeginExecuteAsync ("Azure
    /// Blob Exit Async Begin"), each given the command.
    /// </summary>
    public static class HostStorageExecutor
    {
        public static object ExecuteSync(HostRestCommand cmd, object policy, object operationContext)
        {
            return Program.Call(new[] { "Azure Blob Exit" }, null, "Microsoft.WindowsAzure.Storage.Core.Executor.Executor", "ExecuteSync",
                new[] { cmd, policy, operationContext }, cmd.Execute);
        }

        public static IAsyncResult BeginExecuteAsync(HostRestCommand cmd, object policy, object operationContext, AsyncCallback callback, object state)
        {
            return (IAsyncResult)Program.Call(new[] { "Azure Blob Exit Async Begin" }, null, "Microsoft.WindowsAzure.Storage.Core.Executor.Executor", "BeginExecuteAsync",
                new[] { cmd, policy, operationContext, callback, state },
                () =>
                {
                    var result = new HostStorageCommandAsyncResult(state);
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        Thread.Sleep(50);
                        result.Result = cmd.Execute();
                        result.OnComplete();
                        callback?.Invoke(result);
                    });
                    return result;
                });
        }
    }

    /// <summary>
    /// A function's descriptor: its log name and parameters (a queue trigger's first parameter names
    /// its queue).
    /// </summary>
    public class HostFunctionDescriptor
    {
        public string LogName { get; set; }

        public List<object> Parameters { get; set; } = new List<object>();
    }

    /// <summary>
    /// The trigger's binding source, typed by the trigger's message type, holding the message.
    /// </summary>
    public class HostTriggerBindingSource<TMessage>
    {
        private readonly TMessage _value;

        public HostTriggerBindingSource(TMessage value)
        {
            _value = value;
        }
    }

    public class HostStorageQueueMessage : IStorageQueueMessage
    {
        public HostCloudQueueMessage SdkObject { get; set; }
    }

    /// <summary>
    /// A queue trigger's parameter descriptor.
    /// </summary>
    public class HostQueueTriggerParameterDescriptor
    {
        public string QueueName { get; set; }
    }

    public class HostFunctionInstance : IFunctionInstance
    {
        public object BindingSource { get; set; }

        public HostFunctionDescriptor FunctionDescriptor { get; set; }

        public Func<Task> Invoke { get; set; }
    }

    /// <summary>
    /// WebJobs' FunctionExecutor: ExecuteWithWatchersAsync runs one function; the WebJobs SDK's overload
    /// is rewritten as "AzureFunctions Entry", the Functions host's as "AzureFunctions Generic Trigger".
    /// </summary>
    public class HostFunctionExecutor
    {
        private readonly string _interceptorName;

        public HostFunctionExecutor(string interceptorName)
        {
            _interceptorName = interceptorName;
        }

        public Task ExecuteWithWatchersAsync(IFunctionInstance instance, object parameters, object logger, CancellationTokenSource functionCancellationTokenSource)
        {
            return (Task)Program.Call(new[] { _interceptorName }, this, "Microsoft.Azure.WebJobs.Host.Executors.FunctionExecutor", "ExecuteWithWatchersAsync",
                new[] { instance, parameters, logger, functionCancellationTokenSource }, () => ((HostFunctionInstance)instance).Invoke());
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// A MessageReceiver of Microsoft.ServiceBus queue "legacyorders" receives an order ("MicrosoftServiceBus
        /// Entry" BT, ended by the next, empty, Receive); its processing looks up queue "legacyshipping" and
        /// creates it ("MicrosoftServiceBusQueue Exit"), sends the invoice to "legacyinvoices" ("MicrosoftServiceBus
        /// Exit", the correlation header in the message properties) and an audit message to "legacyaudit" through
        /// QueueClient's BeginSend/EndSend ("Microsoft ServiceBus Exit Async Begin/End"); a message pump on
        /// "legacyinvoices" then handles a refund sent there before and the invoice ("MicrosoftServiceBus
        /// SyncCallback": a BT, then a correlated entry).
        /// </summary>
        internal static object MicrosoftServiceBusReceiveSend()
        {
            var factory = new HostMessagingFactory();
            var log = new List<string>();
            var orders = new HostMessageReceiver(factory, "legacyorders");
            var invoices = new HostMessageSender(factory, "legacyinvoices");
            var audit = new HostQueueClient(factory, "legacyaudit");
            var manager = new NamespaceManager(factory);
            factory.Enqueue("legacyorders", new BrokeredMessage("order-6"));
            factory.Enqueue("legacyinvoices", new BrokeredMessage("refund-6"));
            BrokeredMessage order;
            while ((order = orders.Receive()) != null)
            {
                log.Add("legacyorders:" + order.Body);
                if (manager.GetQueue("legacyshipping") == null)
                {
                    manager.CreateQueue("legacyshipping");
                }
                invoices.Send(new BrokeredMessage(order.Body));
                audit.EndSend(audit.BeginSend(new BrokeredMessage("audit " + order.Body), null, null));
            }
            new HostMessageReceivePump(new HostMessageReceiver(factory, "legacyinvoices")).OnMessage(invoice =>
                log.Add("legacyinvoices:" + invoice.Body + (invoice.Properties.ContainsKey("ralbevelheader") ? " correlated" : "")));
            log.Add("legacyaudit:" + factory.Queue("legacyaudit").Count + (factory.Queue("legacyaudit").Peek().Properties.ContainsKey("ralbevelheader") ? " correlated" : ""));
            return string.Join(" ", log);
        }

        /// <summary>
        /// A message on storage queue "uploads" ("Azure Queue Receive Entry" BT, ended by the next, empty,
        /// GetMessage) whose processing uploads blob photos/cat.txt and reads it back ("Azure Blob Exit"),
        /// writes its thumbnail through the v2 executor, synchronously ("Azure Blob Exit", ExecuteSync) and
        /// asynchronously ("Azure Blob Exit Async Begin", completed by OnComplete, "Azure Blob Exit Async
        /// End"), then queues a message on "thumbnails" ("Azure Queue Send Exit").
        /// </summary>
        internal static object AzureQueueAndBlob()
        {
            var uploads = new HostCloudQueue("shop", "uploads");
            var thumbnails = new HostCloudQueue("shop", "thumbnails");
            var store = new HostBlobStore("shop");
            var log = new List<string>();
            uploads.AddMessage(new HostCloudQueueMessage("cat.txt"), null, null, null, null);
            HostCloudQueueMessage message;
            while ((message = uploads.GetMessage(null, null, null)) != null)
            {
                var blob = new HostCloudBlockBlob(store, "photos", message.AsString);
                blob.UploadText("meow", Encoding.UTF8, null);
                string text = blob.DownloadText(null);
                var uri = new HostStorageUri { PrimaryUri = new Uri(store.Endpoint, "thumbnails/" + message.AsString) };
                HostStorageExecutor.ExecuteSync(new HostRestCommand { StorageUri = uri, Execute = () => store.Blobs[uri.PrimaryUri.LocalPath] = Encoding.UTF8.GetBytes(text.ToUpperInvariant()) }, null, null);
                IAsyncResult copy = HostStorageExecutor.BeginExecuteAsync(new HostRestCommand { StorageUri = uri, Execute = () => store.Blobs[uri.PrimaryUri.LocalPath + ".bak"] = store.Blobs[uri.PrimaryUri.LocalPath] },
                    null, null, null, null);
                copy.AsyncWaitHandle.WaitOne();
                thumbnails.AddMessage(new HostCloudQueueMessage("thumbnails/" + message.AsString), null, null, null, null);
                log.Add("uploads:" + message.AsString + " photos:" + text);
            }
            log.Add("blobs:" + string.Join(",", store.Blobs.Keys) + " thumbnails:" + thumbnails.Count);
            return string.Join(" ", log);
        }

        /// <summary>
        /// Azure Functions: function "ShipOrder" triggered by a Service Bus message on "legacyshipping" (a
        /// WebJobs SDK run, "AzureFunctions Entry" BT) sends a Microsoft.ServiceBus message to "legacyinvoices"
        /// ("MicrosoftServiceBus Exit"); function "MakeThumbnail", triggered by a message on storage queue
        /// "thumbnails" (the same, its BT named after the queue), writes a blob ("Azure Blob Exit"), as does
        /// function "ResizeImage" (a Functions host run, "AzureFunctions Generic Trigger", the BT named after the
        /// function); function "BillInvoice", run by the Functions host for the message "ShipOrder" sent, continues
        /// "ShipOrder"'s BT once that is registered (the correlation header in the message's properties).
        /// </summary>
        internal static object AzureFunctionsRuns()
        {
            var factory = new HostMessagingFactory();
            var store = new HostBlobStore("shop");
            var log = new List<string>();
            factory.Enqueue("legacyshipping", new BrokeredMessage("order-7"));
            BrokeredMessage trigger = new HostMessageReceiver(factory, "legacyshipping").Take();
            var shipOrder = new HostFunctionInstance
            {
                BindingSource = new HostTriggerBindingSource<BrokeredMessage>(trigger),
                FunctionDescriptor = new HostFunctionDescriptor { LogName = "ShipOrder" },
                Invoke = () =>
                {
                    new HostMessageSender(factory, "legacyinvoices").Send(new BrokeredMessage(trigger.Body));
                    log.Add("ShipOrder:" + trigger.Body);
                    return Task.CompletedTask;
                }
            };
            new HostFunctionExecutor("AzureFunctions Entry").ExecuteWithWatchersAsync(shipOrder, null, null, new CancellationTokenSource()).Wait();
            var thumbnail = new HostCloudQueueMessage("thumbnails/order-7.png");
            var makeThumbnail = new HostFunctionInstance
            {
                BindingSource = new HostTriggerBindingSource<IStorageQueueMessage>(new HostStorageQueueMessage { SdkObject = thumbnail }),
                FunctionDescriptor = new HostFunctionDescriptor { LogName = "MakeThumbnail", Parameters = { new HostQueueTriggerParameterDescriptor { QueueName = "thumbnails" } } },
                Invoke = () =>
                {
                    new HostCloudBlockBlob(store, "thumbnails", "order-7.png").UploadText("png", Encoding.UTF8, null);
                    log.Add("MakeThumbnail:" + thumbnail.AsString);
                    return Task.CompletedTask;
                }
            };
            new HostFunctionExecutor("AzureFunctions Entry").ExecuteWithWatchersAsync(makeThumbnail, null, null, new CancellationTokenSource()).Wait();
            var resizeImage = new HostFunctionInstance
            {
                BindingSource = new HostTriggerBindingSource<string>("dog.txt"),
                FunctionDescriptor = new HostFunctionDescriptor { LogName = "ResizeImage" },
                Invoke = () =>
                {
                    new HostCloudBlockBlob(store, "thumbnails", "dog.txt").UploadText("woof", Encoding.UTF8, null);
                    log.Add("ResizeImage:dog.txt");
                    return Task.CompletedTask;
                }
            };
            new HostFunctionExecutor("AzureFunctions Generic Trigger").ExecuteWithWatchersAsync(resizeImage, null, null, new CancellationTokenSource()).Wait();
            BrokeredMessage invoice = new HostMessageReceiver(factory, "legacyinvoices").Take();
            var billInvoice = new HostFunctionInstance
            {
                BindingSource = new HostTriggerBindingSource<BrokeredMessage>(invoice),
                FunctionDescriptor = new HostFunctionDescriptor { LogName = "BillInvoice" },
                Invoke = () =>
                {
                    log.Add("BillInvoice:" + invoice.Body + (invoice.Properties.ContainsKey("ralbevelheader") ? " correlated" : ""));
                    return Task.CompletedTask;
                }
            };
            new HostFunctionExecutor("AzureFunctions Generic Trigger").ExecuteWithWatchersAsync(billInvoice, null, null, new CancellationTokenSource()).Wait();
            return string.Join(" ", log);
        }
    }
}
