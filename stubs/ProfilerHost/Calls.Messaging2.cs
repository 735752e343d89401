// Part of the profiler host example (stand-in for the native profiler): the other message-queue calls.
// The clients are not run here; each call is made on a plain object shaped like the client's members that
// the interceptors reflect on (Azure.Messaging.ServiceBus' AmqpSender, ReceiverManager and messages),
// backed by a small in-process broker that does the work.
using System;
using System.Collections.Generic;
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

    internal static partial class Calls
    {
        /// <summary>
        /// An order arrives on Service Bus queue "sborders" (a "Azure Messaging Service Bus ReceiverManager
        /// Entry" BT), whose handler sends it to queue "sbinvoices" ("Azure Messaging Service Bus Exit
        /// Send", the correlation header in the message's application properties); the "sbinvoices"
        /// processor then takes it (a correlated entry).
        /// </summary>
        internal static object ServiceBusSendProcess()
        {
            var serviceBus = new HostServiceBusNamespace();
            var invoices = new HostAmqpSender(serviceBus, "sbinvoices");
            var log = new List<string>();
            var orderProcessor = new HostReceiverManager(serviceBus, "sborders", message =>
            {
                log.Add("sborders:" + message.Body);
                return invoices.SendAsync(new[] { new HostServiceBusMessage(message.Body) }, CancellationToken.None);
            });
            var invoiceProcessor = new HostReceiverManager(serviceBus, "sbinvoices", message =>
            {
                log.Add("sbinvoices:" + message.Body + (message.ApplicationProperties.ContainsKey("ralbevelheader") ? " correlated" : ""));
                return Task.CompletedTask;
            });
            serviceBus.Queue("sborders").Enqueue(new HostServiceBusMessage("order-2"));
            orderProcessor.Receive();
            invoiceProcessor.Receive();
            return string.Join(" ", log);
        }
    }
}
