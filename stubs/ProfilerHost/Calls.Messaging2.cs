// Part of the profiler host example (stand-in for the native profiler): the other message-queue calls.
// The clients are not run here; each call is made on a plain object shaped like the client's members that
// the interceptors reflect on (Azure.Messaging.ServiceBus' AmqpSender, ReceiverManager, ServiceBusReceiver and
// messages; NServiceBus' MainPipelineExecutor, dispatchers, transport operations and NServiceBus 5's MSMQ sender),
// backed by small in-process brokers that do the work; MSMQ's own MessageQueue and Message (Mono's
// System.Messaging) over an in-process queue.
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ProfilerHost
{
    /// <summary>
    /// A ServiceBusMessage (sent) or ServiceBusReceivedMessage: the body and the application properties.
    /// </summary>
    public class HostServiceBusMessage
    {
        public HostServiceBusMessage(string body, IDictionary<string, object> applicationProperties = null)
        {
            Body = body;
            ApplicationProperties = new Dictionary<string, object>(applicationProperties ?? new Dictionary<string, object>());
        }

        public string Body { get; }

        public Dictionary<string, object> ApplicationProperties { get; }
    }

    /// <summary>
    /// A ServiceBusMessageBatch: its count and the AMQP batch of its messages.
    /// </summary>
    public class HostServiceBusMessageBatch
    {
        public HostServiceBusMessageBatch(params HostServiceBusMessage[] messages)
        {
            InnerBatch = new HostAmqpMessageBatch { BatchMessages = messages };
        }

        public int Count => InnerBatch.BatchMessages.Count;

        public HostAmqpMessageBatch InnerBatch { get; }
    }

    public class HostAmqpMessageBatch
    {
        public IReadOnlyCollection<HostServiceBusMessage> BatchMessages { get; set; }
    }

    /// <summary>
    /// The connection scope the agent reads the namespace's endpoint from.
    /// </summary>
    public class HostServiceBusConnection
    {
        public Uri ServiceEndpoint { get; set; }
    }

    /// <summary>
    /// An in-process Service Bus namespace: a queue per entity path, a sender per queue and a
    /// processor per queue whose ReceiverManager hands each message to its handler.
    /// </summary>
    public class HostServiceBusNamespace
    {
        public readonly HostServiceBusConnection Connection = new HostServiceBusConnection { ServiceEndpoint = new Uri("sb://shop.servicebus.127.0.0.1/") };
        public readonly Dictionary<string, Queue<HostServiceBusMessage>> Queues = new Dictionary<string, Queue<HostServiceBusMessage>>();
        public readonly Dictionary<long, KeyValuePair<string, HostServiceBusMessage>> Scheduled = new Dictionary<long, KeyValuePair<string, HostServiceBusMessage>>();
        public long SequenceNumber;

        public Queue<HostServiceBusMessage> Queue(string entityPath)
        {
            if (!Queues.TryGetValue(entityPath, out Queue<HostServiceBusMessage> queue))
            {
                Queues[entityPath] = queue = new Queue<HostServiceBusMessage>();
            }
            return queue;
        }
    }

    /// <summary>
    /// Azure.Messaging.ServiceBus.Amqp.AmqpSender: SendAsync is the rewritten method ("Azure Messaging
    /// Service Bus Exit Send"); messages go into the namespace's queue of the sender's entity path.
    /// </summary>
    public class HostAmqpSender
    {
        private readonly HostServiceBusConnection _connectionScope;
        private readonly string _entityPath;
        private readonly HostServiceBusNamespace _namespace;

        public HostAmqpSender(HostServiceBusNamespace serviceBusNamespace, string entityPath)
        {
            _namespace = serviceBusNamespace;
            _connectionScope = serviceBusNamespace.Connection;
            _entityPath = entityPath;
        }

        public Task SendAsync(IReadOnlyCollection<HostServiceBusMessage> messages, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "Azure Messaging Service Bus Exit Send" }, this, "Azure.Messaging.ServiceBus.Amqp.AmqpSender", "SendAsync",
                new object[] { messages, cancellationToken },
                () =>
                {
                    foreach (HostServiceBusMessage message in messages)
                    {
                        _namespace.Queue(_entityPath).Enqueue(new HostServiceBusMessage(message.Body, message.ApplicationProperties));
                    }
                    return Task.CompletedTask;
                });
        }

        public Task SendBatchAsync(HostServiceBusMessageBatch messageBatch, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "Azure Messaging Service Bus Exit Send Batch" }, this, "Azure.Messaging.ServiceBus.Amqp.AmqpSender", "SendBatchAsync",
                new object[] { messageBatch, cancellationToken },
                () =>
                {
                    foreach (HostServiceBusMessage message in messageBatch.InnerBatch.BatchMessages)
                    {
                        _namespace.Queue(_entityPath).Enqueue(new HostServiceBusMessage(message.Body, message.ApplicationProperties));
                    }
                    return Task.CompletedTask;
                });
        }

        /// <summary>
        /// The messages wait in the namespace under their sequence numbers until they are cancelled.
        /// </summary>
        public Task<IReadOnlyList<long>> ScheduleMessagesAsync(IReadOnlyCollection<HostServiceBusMessage> messages, CancellationToken cancellationToken)
        {
            return (Task<IReadOnlyList<long>>)Program.Call(new[] { "Azure Messaging Service Bus Exit Schedule" }, this, "Azure.Messaging.ServiceBus.Amqp.AmqpSender", "ScheduleMessagesAsync",
                new object[] { messages, cancellationToken },
                () =>
                {
                    var sequenceNumbers = new List<long>();
                    foreach (HostServiceBusMessage message in messages)
                    {
                        sequenceNumbers.Add(++_namespace.SequenceNumber);
                        _namespace.Scheduled[_namespace.SequenceNumber] = new KeyValuePair<string, HostServiceBusMessage>(_entityPath, message);
                    }
                    return Task.FromResult<IReadOnlyList<long>>(sequenceNumbers);
                });
        }

        public Task CancelScheduledMessagesAsync(long[] sequenceNumbers, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "Azure Messaging Service Bus Exit Cancel Schedule" }, this, "Azure.Messaging.ServiceBus.Amqp.AmqpSender", "CancelScheduledMessagesAsync",
                new object[] { sequenceNumbers, cancellationToken },
                () =>
                {
                    foreach (long sequenceNumber in sequenceNumbers)
                    {
                        _namespace.Scheduled.Remove(sequenceNumber);
                    }
                    return Task.CompletedTask;
                });
        }
    }

    /// <summary>
    /// Azure.Messaging.ServiceBus.ServiceBusReceiver: the application receives a message and settles it
    /// with CompleteMessageAsync, the rewritten method ("Azure Messaging Service Bus Receiver Entry").
    /// </summary>
    public class HostServiceBusReceiver
    {
        private readonly HostServiceBusConnection _connection;
        private readonly HostServiceBusNamespace _namespace;

        public HostServiceBusReceiver(HostServiceBusNamespace serviceBusNamespace, string entityPath)
        {
            _namespace = serviceBusNamespace;
            _connection = serviceBusNamespace.Connection;
            EntityPath = entityPath;
        }

        public string EntityPath { get; }

        public HostServiceBusMessage ReceiveMessage()
        {
            Queue<HostServiceBusMessage> queue = _namespace.Queue(EntityPath);
            return queue.Count > 0 ? queue.Dequeue() : null;
        }

        public Task CompleteMessageAsync(HostServiceBusMessage message, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "Azure Messaging Service Bus Receiver Entry" }, this, "Azure.Messaging.ServiceBus.ServiceBusReceiver", "CompleteMessageAsync",
                new object[] { message, cancellationToken }, () => Task.CompletedTask);
        }
    }

    /// <summary>
    /// Azure.Messaging.ServiceBus.ReceiverManager of a processor: ProcessOneMessage is the rewritten
    /// method ("Azure Messaging Service Bus ReceiverManager Entry") that runs the handler per message.
    /// </summary>
    public class HostReceiverManager
    {
        private readonly HostServiceBusNamespace _namespace;
        private readonly Func<HostServiceBusMessage, Task> _handler;

        public HostReceiverManager(HostServiceBusNamespace serviceBusNamespace, string entityPath, Func<HostServiceBusMessage, Task> handler)
        {
            _namespace = serviceBusNamespace;
            EntityPath = entityPath;
            _handler = handler;
        }

        public Uri ServiceEndpoint => _namespace.Connection.ServiceEndpoint;

        public string EntityPath { get; }

        /// <summary>
        /// Receives and processes the queue's messages until none is left.
        /// </summary>
        public int Receive()
        {
            int processed = 0;
            Queue<HostServiceBusMessage> queue = _namespace.Queue(EntityPath);
            while (queue.Count > 0)
            {
                ProcessOneMessage(queue.Dequeue(), CancellationToken.None).Wait();
                processed++;
            }
            return processed;
        }

        public Task ProcessOneMessage(HostServiceBusMessage triggerMessage, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "Azure Messaging Service Bus ReceiverManager Entry" }, this, "Azure.Messaging.ServiceBus.ReceiverManager", "ProcessOneMessage",
                new object[] { triggerMessage, cancellationToken }, () => _handler(triggerMessage));
        }
    }

    /// <summary>
    /// NServiceBus.Core 7's types as the agent knows them, by name and version: each is made once as a
    /// subclass of the host's type of that shape, named as the client's, in an assembly of the client's name.
    /// </summary>
    public static class HostNServiceBusTypes
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        private static ModuleBuilder _module;

        public static T New<T>(string fullName) where T : new()
        {
            if (!Types.TryGetValue(fullName, out Type type))
            {
                if (_module == null)
                {
                    var name = new AssemblyName("NServiceBus.Core") { Version = new Version(7, 0, 0, 0) };
                    _module = AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run).DefineDynamicModule("NServiceBus.Core");
                }
                TypeBuilder builder = _module.DefineType(fullName, TypeAttributes.Public, typeof(T));
                builder.DefineDefaultConstructor(MethodAttributes.Public);
                Types[fullName] = type = builder.CreateType();
            }
            return (T)Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// NServiceBus.Transport.MessageContext: an incoming message's headers and body.
    /// </summary>
    public class HostNServiceBusMessageContext
    {
        public Dictionary<string, string> Headers { get; set; }

        public byte[] Body { get; set; }
    }

    /// <summary>
    /// NServiceBus.Transport.OutgoingMessage.
    /// </summary>
    public class HostNServiceBusOutgoingMessage
    {
        public Dictionary<string, string> Headers { get; set; }

        public byte[] Body { get; set; }
    }

    /// <summary>
    /// NServiceBus.Transport.UnicastTransportOperation: one message to one endpoint's queue.
    /// </summary>
    public class HostNServiceBusUnicastTransportOperation
    {
        public HostNServiceBusOutgoingMessage Message { get; set; }

        public string Destination { get; set; }
    }

    /// <summary>
    /// NServiceBus.Transport.TransportOperations: what one Dispatch sends.
    /// </summary>
    public class HostNServiceBusTransportOperations
    {
        public IEnumerable<object> MulticastTransportOperations { get; set; } = new List<object>();

        public IEnumerable<object> UnicastTransportOperations { get; set; }
    }

    /// <summary>
    /// An in-process transport: a queue per endpoint; Dispatch (IMessageDispatcher, the rewritten
    /// method "NServiceBus v6 Exit") puts each unicast message into its destination's queue, and an
    /// endpoint's MainPipelineExecutor.Invoke (the rewritten method "NServiceBus v6 Entry") runs the
    /// endpoint's handler per received message.
    /// </summary>
    public class HostNServiceBusTransport
    {
        private readonly Dictionary<string, Queue<HostNServiceBusMessageContext>> _queues = new Dictionary<string, Queue<HostNServiceBusMessageContext>>();
        private readonly string basePath;

        /// <summary>
        /// With a base path, the transport is NServiceBus' LearningTransportDispatcher: its Dispatch is
        /// left as is (the agent's dispatch exit is off by default) and each message goes through
        /// WriteMessage, the rewritten method "NServiceBus v6 LearningTransport Exit".
        /// </summary>
        public HostNServiceBusTransport(string basePath = null)
        {
            this.basePath = basePath;
        }

        public Queue<HostNServiceBusMessageContext> Queue(string endpoint)
        {
            if (!_queues.TryGetValue(endpoint, out Queue<HostNServiceBusMessageContext> queue))
            {
                _queues[endpoint] = queue = new Queue<HostNServiceBusMessageContext>();
            }
            return queue;
        }

        /// <summary>
        /// Sends one message from an endpoint to another, as the endpoint's Send does.
        /// </summary>
        public Task Send(string fromEndpoint, string destination, string body)
        {
            var operations = HostNServiceBusTypes.New<HostNServiceBusTransportOperations>("NServiceBus.Transport.TransportOperations");
            operations.UnicastTransportOperations = new List<object> { Operation(fromEndpoint, destination, body) };
            return Dispatch(operations, null, CancellationToken.None);
        }

        /// <summary>
        /// A message from an endpoint of another process arrives in an endpoint's queue.
        /// </summary>
        public void Arrive(string fromEndpoint, string destination, string body)
        {
            Enqueue(Operation(fromEndpoint, destination, body));
        }

        private static HostNServiceBusUnicastTransportOperation Operation(string fromEndpoint, string destination, string body)
        {
            var operation = HostNServiceBusTypes.New<HostNServiceBusUnicastTransportOperation>("NServiceBus.Transport.UnicastTransportOperation");
            operation.Destination = destination;
            operation.Message = HostNServiceBusTypes.New<HostNServiceBusOutgoingMessage>("NServiceBus.Transport.OutgoingMessage");
            operation.Message.Body = Encoding.UTF8.GetBytes(body);
            operation.Message.Headers = new Dictionary<string, string>
            {
                ["NServiceBus.MessageIntent"] = "Send",
                ["NServiceBus.OriginatingEndpoint"] = fromEndpoint
            };
            return operation;
        }

        public Task Dispatch(HostNServiceBusTransportOperations outgoingMessages, object transaction, CancellationToken cancellationToken)
        {
            if (basePath != null)
            {
                foreach (HostNServiceBusUnicastTransportOperation operation in outgoingMessages.UnicastTransportOperations)
                {
                    WriteMessage(operation.Destination, operation, transaction).Wait();
                }
                return Task.CompletedTask;
            }
            return (Task)Program.Call(new[] { "NServiceBus v6 Exit" }, this, "NServiceBus.Transport.IMessageDispatcher", "Dispatch",
                new object[] { outgoingMessages, transaction, cancellationToken },
                () =>
                {
                    foreach (HostNServiceBusUnicastTransportOperation operation in outgoingMessages.UnicastTransportOperations)
                    {
                        Enqueue(operation);
                    }
                    return Task.CompletedTask;
                });
        }

        public Task WriteMessage(string destination, HostNServiceBusUnicastTransportOperation transportOperation, object transaction)
        {
            return (Task)Program.Call(new[] { "NServiceBus v6 LearningTransport Exit" }, this, "NServiceBus.LearningTransportDispatcher", "WriteMessage",
                new object[] { destination, transportOperation, transaction },
                () =>
                {
                    Enqueue(transportOperation);
                    return Task.CompletedTask;
                });
        }

        private void Enqueue(HostNServiceBusUnicastTransportOperation operation)
        {
            var received = HostNServiceBusTypes.New<HostNServiceBusMessageContext>("NServiceBus.Transport.MessageContext");
            received.Headers = new Dictionary<string, string>(operation.Message.Headers);
            received.Body = operation.Message.Body;
            Queue(operation.Destination).Enqueue(received);
        }
    }

    /// <summary>
    /// NServiceBus.MainPipelineExecutor of one endpoint.
    /// </summary>
    public class HostMainPipelineExecutor
    {
        private readonly HostNServiceBusTransport _transport;
        private readonly string _endpoint;
        private readonly Func<HostNServiceBusMessageContext, Task> _handler;

        public HostMainPipelineExecutor(HostNServiceBusTransport transport, string endpoint, Func<HostNServiceBusMessageContext, Task> handler)
        {
            _transport = transport;
            _endpoint = endpoint;
            _handler = handler;
        }

        /// <summary>
        /// Receives and handles the endpoint's messages until none is left.
        /// </summary>
        public void Receive()
        {
            Queue<HostNServiceBusMessageContext> queue = _transport.Queue(_endpoint);
            while (queue.Count > 0)
            {
                Invoke(queue.Dequeue(), CancellationToken.None).Wait();
            }
        }

        public Task Invoke(HostNServiceBusMessageContext messageContext, CancellationToken cancellationToken)
        {
            return (Task)Program.Call(new[] { "NServiceBus v6 Entry" }, this, "NServiceBus.MainPipelineExecutor", "Invoke",
                new object[] { messageContext, cancellationToken }, () => _handler(messageContext));
        }
    }

    /// <summary>
    /// MSMQ sends: MessageQueue.SendInternal (the rewritten method "Messaging exit send") with
    /// Message.AdjustToSend inside it ("Messaging exit send addheader"); Mono's MessageQueue has no
    /// MSMQ behind it, so the messages go into an in-process queue per queue path.
    /// </summary>
    public static class HostMsmq
    {
        public static readonly Dictionary<string, Queue<Message>> Queues = new Dictionary<string, Queue<Message>>();

        public static void Send(MessageQueue queue, Message message)
        {
            Program.Call(new[] { "Messaging exit send" }, queue, "System.Messaging.MessageQueue", "SendInternal",
                new object[] { message, null, MessageQueueTransactionType.None },
                () =>
                {
                    Program.Call(new[] { "Messaging exit send addheader" }, message, "System.Messaging.Message", "AdjustToSend", new object[0], () => null);
                    if (!Queues.TryGetValue(queue.Path, out Queue<Message> messages))
                    {
                        Queues[queue.Path] = messages = new Queue<Message>();
                    }
                    messages.Enqueue(message);
                    return null;
                });
        }
    }

    /// <summary>
    /// NServiceBus 5's TransportMessage and Address, as ISendMessages.Send takes them.
    /// </summary>
    public class HostTransportMessage
    {
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public byte[] Body { get; set; }
    }

    public class HostNServiceBusAddress
    {
        public string Queue { get; set; }

        public string Machine { get; set; }
    }

    /// <summary>
    /// NServiceBus 5's MSMQ transport sender (ISendMessages): Send, the rewritten method "NServiceBus Exit",
    /// sends the message through MSMQ (the agent's MSMQ exit inside it is skipped: the NServiceBus exit
    /// carries the correlation).
    /// </summary>
    public class HostMsmqMessageSender
    {
        public void Send(HostTransportMessage message, HostNServiceBusAddress address)
        {
            Program.Call(new[] { "NServiceBus Exit" }, this, "NServiceBus.Transports.Msmq.MsmqMessageSender", "Send",
                new object[] { message, address },
                () =>
                {
                    var queue = new MessageQueue(@"FormatName:DIRECT=OS:" + address.Machine + @"\private$\" + address.Queue);
                    HostMsmq.Send(queue, new Message(message.Body) { Label = string.Join(";", message.Headers.Keys) });
                    return null;
                });
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// An order arrives on Service Bus queue "sborders" (a "Azure Messaging Service Bus ReceiverManager
        /// Entry" BT), whose handler sends it to queue "sbinvoices" ("Azure Messaging Service Bus Exit
        /// Send", the correlation header in the message's application properties; before it, a batch to
        /// "sbaudit", "Exit Send Batch", and a reminder scheduled on "sbreminders" and cancelled, "Exit
        /// Schedule" and "Exit Cancel Schedule"); a receiver of
        /// "sbinvoices" then takes it and completes it ("Azure Messaging Service Bus Receiver Entry", a
        /// correlated entry).
        /// </summary>
        internal static object ServiceBusSendProcess()
        {
            var serviceBus = new HostServiceBusNamespace();
            var invoices = new HostAmqpSender(serviceBus, "sbinvoices");
            var log = new List<string>();
            var audit = new HostAmqpSender(serviceBus, "sbaudit");
            var reminders = new HostAmqpSender(serviceBus, "sbreminders");
            var orderProcessor = new HostReceiverManager(serviceBus, "sborders", message =>
            {
                log.Add("sborders:" + message.Body);
                audit.SendBatchAsync(new HostServiceBusMessageBatch(new HostServiceBusMessage("received " + message.Body), new HostServiceBusMessage("accepted " + message.Body)),
                    CancellationToken.None).Wait();
                IReadOnlyList<long> reminder = reminders.ScheduleMessagesAsync(new[] { new HostServiceBusMessage("pay " + message.Body) }, CancellationToken.None).Result;
                reminders.CancelScheduledMessagesAsync(new[] { reminder[0] }, CancellationToken.None).Wait();
                return invoices.SendAsync(new[] { new HostServiceBusMessage(message.Body) }, CancellationToken.None);
            });
            var invoiceReceiver = new HostServiceBusReceiver(serviceBus, "sbinvoices");
            serviceBus.Queue("sborders").Enqueue(new HostServiceBusMessage("order-2"));
            orderProcessor.Receive();
            HostServiceBusMessage invoice = invoiceReceiver.ReceiveMessage();
            log.Add("sbinvoices:" + invoice.Body + (invoice.ApplicationProperties.ContainsKey("ralbevelheader") ? " correlated" : ""));
            invoiceReceiver.CompleteMessageAsync(invoice, CancellationToken.None).Wait();
            log.Add("sbaudit:" + serviceBus.Queue("sbaudit").Count + " sbreminders:" + serviceBus.Scheduled.Count);
            return string.Join(" ", log);
        }

        /// <summary>
        /// Endpoint "Sales" sends an order to endpoint "Billing" from inside its handler of a message from
        /// "Shop" (a "NServiceBus v6 Entry" BT with the "NServiceBus v6 Exit" dispatch to "Billing", the
        /// correlation header in the message headers); "Billing" then handles it (a correlated entry).
        /// </summary>
        internal static object NServiceBusSendHandle()
        {
            return SendHandle(new HostNServiceBusTransport());
        }

        /// <summary>
        /// The same over the learning transport (".learningtransport"): the send to "Billing" is a
        /// "NServiceBus v6 LearningTransport Exit".
        /// </summary>
        internal static object NServiceBusLearningTransport()
        {
            return SendHandle(new HostNServiceBusTransport(".learningtransport"));
        }

        private static object SendHandle(HostNServiceBusTransport transport)
        {
            var log = new List<string>();
            var sales = new HostMainPipelineExecutor(transport, "Sales", context =>
            {
                log.Add("Sales:" + Encoding.UTF8.GetString(context.Body));
                return transport.Send("Sales", "Billing", Encoding.UTF8.GetString(context.Body));
            });
            var billing = new HostMainPipelineExecutor(transport, "Billing", context =>
            {
                log.Add("Billing:" + Encoding.UTF8.GetString(context.Body) + (context.Headers.ContainsKey("ralbevelheader") ? " correlated" : ""));
                return Task.CompletedTask;
            });
            transport.Arrive("Shop", "Sales", "order-3");
            sales.Receive();
            billing.Receive();
            return string.Join(" ", log);
        }

        /// <summary>
        /// A message on RabbitMQ queue "payments" (a "RabbitMQ BasicConsumer Entry" BT) whose handler sends
        /// it to MSMQ queue private$\payments ("Messaging exit send"; backend by destination, as Mono's
        /// MessageQueue.FormatName, which the host is read from, is not implemented).
        /// </summary>
        internal static object MsmqSend()
        {
            var queue = new MessageQueue(@"FormatName:DIRECT=OS:127.0.0.1\private$\payments");
            var model = new HostRabbitModel();
            model.BasicConsume("payments", new HostBasicConsumer((name, properties, body) =>
                HostMsmq.Send(queue, new Message(Encoding.UTF8.GetString(body)))));
            model._Private_BasicPublish("", "payments", false, new HostBasicProperties(), Encoding.UTF8.GetBytes("pay-4"));
            model.Dispatch();
            Message sent = HostMsmq.Queues[queue.Path].Dequeue();
            return queue.QueueName + ": " + sent.Body;
        }

        /// <summary>
        /// A message on RabbitMQ queue "refunds" (a "RabbitMQ BasicConsumer Entry" BT) whose handler sends
        /// it with NServiceBus 5 over MSMQ to queue "refunds" on 127.0.0.1 ("NServiceBus Exit", the
        /// correlation header in the transport message's headers).
        /// </summary>
        internal static object NServiceBusV5Send()
        {
            var sender = new HostMsmqMessageSender();
            var model = new HostRabbitModel();
            model.BasicConsume("refunds", new HostBasicConsumer((name, properties, body) =>
            {
                var message = new HostTransportMessage { Body = body };
                message.Headers["NServiceBus.MessageIntent"] = "Send";
                sender.Send(message, new HostNServiceBusAddress { Queue = "refunds", Machine = "127.0.0.1" });
            }));
            model._Private_BasicPublish("", "refunds", false, new HostBasicProperties(), Encoding.UTF8.GetBytes("refund-5"));
            model.Dispatch();
            Message sent = HostMsmq.Queues[@"FormatName:DIRECT=OS:127.0.0.1\private$\refunds"].Dequeue();
            return "refunds: " + sent.Label;
        }
    }
}
