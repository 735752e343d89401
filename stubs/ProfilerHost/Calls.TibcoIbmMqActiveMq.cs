// Part of the profiler host example (stand-in for the native profiler): TIBCO EMS and Rendezvous, IBM XMS and
// WebSphere MQ, Apache NMS ActiveMQ and RabbitMQ's SharedQueue calls. The clients are not run here; each call is
// made on a plain object shaped like the client's members that the interceptors reflect on, over an in-process
// broker (a queue per destination name).
using System;
using System.Collections.Generic;
using System.Text;

namespace ProfilerHost
{
    /// <summary>
    /// A message as the reflectors read it: object properties (SetObjectProperty, GetObjectProperty,
    /// PropertyExists) and a text body.
    /// </summary>
    public class HostMqMessage
    {
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public string Text { get; set; }

        public void SetObjectProperty(string name, object value)
        {
            Properties[name] = value;
        }

        public object GetObjectProperty(string name)
        {
            return Properties.TryGetValue(name, out object value) ? value : null;
        }

        public bool PropertyExists(string name)
        {
            return Properties.ContainsKey(name);
        }

        public override string ToString()
        {
            return Text + ((GetObjectProperty("ralbevelheader") as string)?.Contains("btid=") == true ? " correlated" : "");
        }
    }

    /// <summary>
    /// The in-process broker: a queue of messages per destination name.
    /// </summary>
    public static class HostMqBroker
    {
        private static readonly Dictionary<string, Queue<object>> Queues = new Dictionary<string, Queue<object>>();

        public static void Put(string destination, object message)
        {
            if (!Queues.TryGetValue(destination, out Queue<object> queue))
            {
                Queues[destination] = queue = new Queue<object>();
            }
            queue.Enqueue(message);
        }

        public static object Take(string destination)
        {
            return Queues.TryGetValue(destination, out Queue<object> queue) && queue.Count > 0 ? queue.Dequeue() : null;
        }
    }

    /// <summary>
    /// TIBCO.EMS: Destination, Message (MsgType, Destination) and the session path to the server URL
    /// (_session.Connection.ActiveURL) of MessageConsumer and MessageProducer.
    /// </summary>
    public class HostEmsDestination
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class HostEmsMessage : HostMqMessage
    {
        public HostEmsDestination Destination { get; set; }

        public string MsgType { get; set; } = "Text";
    }

    public class HostEmsSession
    {
        public HostEmsConnection Connection { get; } = new HostEmsConnection();
    }

    public class HostEmsConnection
    {
        public string ActiveURL { get; set; } = "tcp://127.0.0.1:7222";
    }

    /// <summary>
    /// TIBCO.EMS.MessageConsumer: OnMessageCallback runs the listener ("TIBCO.EMS Callback"), Receive takes the
    /// next message ("TIBCO.EMS exit receive").
    /// </summary>
    public class HostEmsMessageConsumer
    {
        private readonly HostEmsSession _session = new HostEmsSession();
        private readonly string _queue;
        private readonly Action<HostEmsMessage> _listener;

        public HostEmsMessageConsumer(string queue, Action<HostEmsMessage> listener = null)
        {
            _queue = queue;
            _listener = listener;
        }

        public void OnMessageCallback(HostEmsMessage message)
        {
            Program.Call(new[] { "TIBCO.EMS Callback" }, this, "TIBCO.EMS.MessageConsumer", "OnMessageCallback", new object[] { message },
                () =>
                {
                    _listener(message);
                    return null;
                });
        }

        public HostEmsMessage Receive()
        {
            return (HostEmsMessage)Program.Call(new[] { "TIBCO.EMS exit receive" }, this, "TIBCO.EMS.MessageConsumer", "Receive", new object[0],
                () => HostMqBroker.Take(_queue));
        }

        public void Dispatch()
        {
            for (object message = HostMqBroker.Take(_queue); message != null; message = HostMqBroker.Take(_queue))
            {
                OnMessageCallback((HostEmsMessage)message);
            }
        }
    }

    public class HostEmsMessageProducer
    {
        private readonly HostEmsSession _session = new HostEmsSession();

        public void Send(HostEmsDestination destination, HostEmsMessage message, int deliveryMode, int priority, long timeToLive)
        {
            Program.Call(new[] { "TIBCO.EMS exit send" }, this, "TIBCO.EMS.MessageProducer", "Send",
                new object[] { destination, message, deliveryMode, priority, timeToLive },
                () =>
                {
                    message.Destination = destination;
                    HostMqBroker.Put(destination.Name, message);
                    return null;
                });
        }
    }

    /// <summary>
    /// TIBCO.Rendezvous: a Message with its send subject and string fields (AddField, GetField), the
    /// Transport (Network, Service) that sends it ("TIBCO.Rendezvous exit send") and the Listener on a
    /// subject whose FireMessageReceived runs the handler ("TIBCO.Rendezvous Callback") with event arguments
    /// naming the listener as their source.
    /// </summary>
    public class HostRvMessage
    {
        private readonly Dictionary<string, HostRvMessageField> _fields = new Dictionary<string, HostRvMessageField>();

        public string SendSubject { get; set; }

        public string GetSendSubject()
        {
            return SendSubject;
        }

        public void AddField(string name, string value)
        {
            _fields[name] = new HostRvMessageField { Value = value };
        }

        public HostRvMessageField GetField(string name)
        {
            return _fields.TryGetValue(name, out HostRvMessageField field) ? field : null;
        }

        public override string ToString()
        {
            return GetField("text")?.Value + (GetField("ralbevelheader")?.Value.Contains("btid=") == true ? " correlated" : "");
        }
    }

    public class HostRvMessageField
    {
        public string Value { get; set; }
    }

    public class HostRvMessageReceivedEventArgs
    {
        public object source;

        public HostRvMessage Message { get; set; }
    }

    /// <summary>
    /// The Rendezvous Transport and Listener, under their own simple names (the agent tells a listener by its
    /// class name).
    /// </summary>
    public static class HostRendezvous
    {
        public class Transport
        {
            public string Network { get; set; } = "127.0.0.1";

            public string Service { get; set; } = "7500";

            public void Send(HostRvMessage message)
            {
                Program.Call(new[] { "TIBCO.Rendezvous exit send" }, this, "TIBCO.Rendezvous.Transport", "Send", new object[] { message },
                    () =>
                    {
                        HostMqBroker.Put(message.SendSubject, message);
                        return null;
                    });
            }
        }

        public class Listener
        {
            private readonly string _subject;
            private readonly Action<HostRvMessage> _handler;

            public Listener(Transport transport, string subject, Action<HostRvMessage> handler)
            {
                Transport = transport;
                _subject = subject;
                _handler = handler;
            }

            public Transport Transport { get; }

            public void FireMessageReceived(HostRvMessageReceivedEventArgs args)
            {
                Program.Call(new[] { "TIBCO.Rendezvous Callback" }, this, "TIBCO.Rendezvous.Listener", "FireMessageReceived", new object[] { args },
                    () =>
                    {
                        _handler(args.Message);
                        return null;
                    });
            }

            public void Dispatch()
            {
                for (object message = HostMqBroker.Take(_subject); message != null; message = HostMqBroker.Take(_subject))
                {
                    FireMessageReceived(new HostRvMessageReceivedEventArgs { source = this, Message = (HostRvMessage)message });
                }
            }
        }
    }

    /// <summary>
    /// IBM.XMS: a destination (Name, TypeId), a message (JMSDestination, JMSType), a producer and a consumer
    /// on a destination ("IBM XMS Exit" on Send, "IBM XMS Receive Exit" on Receive) and the provider's
    /// message listener whose OnMessage runs the application's listener ("IBM XMS Entry").
    /// </summary>
    public class HostXmsDestination
    {
        public string Name { get; set; }

        public string TypeId { get; set; } = "Queue";
    }

    public class HostXmsMessage : HostMqMessage
    {
        public HostXmsDestination JMSDestination { get; set; }

        public string JMSDestinationAsString => JMSDestination?.Name;

        public string JMSType { get; set; } = "Text";
    }

    public class HostXmsMessageProducer
    {
        public HostXmsMessageProducer(HostXmsDestination destination)
        {
            Destination = destination;
        }

        public HostXmsDestination Destination { get; }

        public void Send(HostXmsMessage message)
        {
            Program.Call(new[] { "IBM XMS Exit" }, this, GetType().FullName, "Send", new object[] { message },
                () =>
                {
                    message.JMSDestination = Destination;
                    HostMqBroker.Put(Destination.Name, message);
                    return null;
                });
        }
    }

    public class HostXmsMessageConsumer
    {
        public HostXmsMessageConsumer(HostXmsDestination destination)
        {
            Destination = destination;
        }

        public HostXmsDestination Destination { get; }

        public HostXmsMessage Receive()
        {
            return (HostXmsMessage)Program.Call(new[] { "IBM XMS Receive Exit" }, this, GetType().FullName, "Receive", new object[0],
                () => HostMqBroker.Take(Destination.Name));
        }
    }

    public class HostXmsProviderMessageListener
    {
        private readonly string _queue;
        private readonly Action<HostXmsMessage> _listener;

        public HostXmsProviderMessageListener(string queue, Action<HostXmsMessage> listener)
        {
            _queue = queue;
            _listener = listener;
        }

        public void OnMessage(HostXmsMessage message)
        {
            Program.Call(new[] { "IBM XMS Entry" }, this, "IBM.XMS.Client.Impl.XmsProviderMessageListener", "OnMessage", new object[] { message },
                () =>
                {
                    _listener(message);
                    return null;
                });
        }

        public void Dispatch()
        {
            for (object message = HostMqBroker.Take(_queue); message != null; message = HostMqBroker.Take(_queue))
            {
                OnMessage((HostXmsMessage)message);
            }
        }
    }

    /// <summary>
    /// IBM.WMQ.MQQueue (its name in the objectName field): Put is the rewritten method ("IBMWMQ Exit").
    /// </summary>
    public class HostMQQueue
    {
        private readonly string objectName;

        public HostMQQueue(string name)
        {
            objectName = name;
        }

        public void Put(HostMqMessage message, object putMessageOptions)
        {
            Program.Call(new[] { "IBMWMQ Exit" }, this, "IBM.WMQ.MQQueue", "Put", new object[] { message, putMessageOptions },
                () =>
                {
                    HostMqBroker.Put(objectName, message);
                    return null;
                });
        }
    }

    /// <summary>
    /// Apache.NMS.ActiveMQ: a destination (its URI string, DestinationType), a message (NMSDestination), the
    /// producer (session.Connection.BrokerUri) whose Send is rewritten ("ActiveMQ exit send") and the
    /// consumer whose SetupAcknowledge, called before the listener, is rewritten ("ActiveMQ Callback").
    /// </summary>
    public enum HostNmsDestinationType
    {
        Queue,
        Topic
    }

    public class HostNmsDestination
    {
        public string PhysicalName { get; set; }

        public HostNmsDestinationType DestinationType { get; set; }

        public override string ToString()
        {
            return "queue://" + PhysicalName;
        }
    }

    public class HostNmsMessage : HostMqMessage
    {
        public string NMSDestination { get; set; }

        public string NMSType { get; set; }
    }

    public class HostNmsSession
    {
        public HostNmsConnection Connection { get; } = new HostNmsConnection();
    }

    public class HostNmsConnection
    {
        public Uri BrokerUri { get; set; } = new Uri("tcp://127.0.0.1:61616");
    }

    public class HostNmsMessageProducer
    {
        private readonly HostNmsSession session = new HostNmsSession();

        public void Send(HostNmsDestination destination, HostNmsMessage message, bool persistent, byte priority, TimeSpan timeToLive, bool specifiedTimeToLive)
        {
            Program.Call(new[] { "ActiveMQ exit send" }, this, "Apache.NMS.ActiveMQ.MessageProducer", "Send",
                new object[] { destination, message, persistent, priority, timeToLive, specifiedTimeToLive },
                () =>
                {
                    message.NMSDestination = destination.ToString();
                    HostMqBroker.Put(destination.PhysicalName, message);
                    return null;
                });
        }
    }

    public class HostNmsMessageConsumer
    {
        private readonly string _queue;
        private readonly Action<HostNmsMessage> _listener;

        public HostNmsMessageConsumer(string queue, Action<HostNmsMessage> listener)
        {
            _queue = queue;
            _listener = listener;
        }

        public HostNmsMessage SetupAcknowledge(HostNmsMessage message)
        {
            return (HostNmsMessage)Program.Call(new[] { "ActiveMQ Callback" }, this, "Apache.NMS.ActiveMQ.MessageConsumer", "SetupAcknowledge",
                new object[] { message }, () => message);
        }

        public void Dispatch()
        {
            for (object message = HostMqBroker.Take(_queue); message != null; message = HostMqBroker.Take(_queue))
            {
                _listener(SetupAcknowledge((HostNmsMessage)message));
            }
        }
    }

    /// <summary>
    /// RabbitMQ.Client's BasicDeliverEventArgs as the agent reads it. The agent knows it by its full name, so
    /// deliveries are of a subclass of that name, made once in an assembly of the client's name.
    /// </summary>
    public class HostBasicDeliverEventArgs
    {
        public string Exchange { get; set; }

        public string RoutingKey { get; set; }

        public HostBasicProperties BasicProperties { get; set; }

        public byte[] Body { get; set; }

        public static HostBasicDeliverEventArgs Create(string exchange, string routingKey, string body)
        {
            var delivery = HostLibraryTypes.New<HostBasicDeliverEventArgs>("RabbitMQ.Client", "RabbitMQ.Client.Events.BasicDeliverEventArgs");
            delivery.Exchange = exchange;
            delivery.RoutingKey = routingKey;
            delivery.BasicProperties = new HostBasicProperties { Headers = new Dictionary<string, object>() };
            delivery.Body = Encoding.UTF8.GetBytes(body);
            return delivery;
        }
    }

    /// <summary>
    /// RabbitMQ.Util.SharedQueue`1, where the client's QueueingBasicConsumer puts its deliveries: the
    /// application's DequeueNoWait is the rewritten method ("RabbitMQ SharedQueue Entry"); the BT runs from a
    /// delivery taken to the next take.
    /// </summary>
    public class HostSharedQueue<T> where T : class
    {
        private readonly Queue<T> _queue = new Queue<T>();

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);
        }

        /// <summary>
        /// The timed take: the delivery comes back through the out parameter, which the rewritten method
        /// hands the interceptor in its parameter values.
        /// </summary>
        public bool Dequeue(int millisecondsTimeout, out T result)
        {
            var parameters = new object[] { millisecondsTimeout, null };
            bool taken = (bool)Program.Call(new[] { "RabbitMQ SharedQueue Entry" }, this, "RabbitMQ.Util.SharedQueue`1", "Dequeue", parameters,
                () =>
                {
                    parameters[1] = _queue.Count > 0 ? _queue.Dequeue() : null;
                    return parameters[1] != null;
                });
            result = (T)parameters[1];
            return taken;
        }

        public T DequeueNoWait(T defaultValue)
        {
            return (T)Program.Call(new[] { "RabbitMQ SharedQueue Entry" }, this, "RabbitMQ.Util.SharedQueue`1", "DequeueNoWait", new object[] { defaultValue },
                () => _queue.Count > 0 ? _queue.Dequeue() : defaultValue);
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// An order arrives on EMS queue "ems.orders" ("TIBCO.EMS Callback" BT); the listener sends it to
        /// "ems.billing" ("TIBCO.EMS exit send", the correlation header a message property) and takes a
        /// message from "ems.stock" ("TIBCO.EMS exit receive"); the "ems.billing" listener then gets it (a
        /// correlated entry).
        /// </summary>
        internal static object TibcoEms()
        {
            var log = new List<string>();
            var producer = new HostEmsMessageProducer();
            var stock = new HostEmsMessageConsumer("ems.stock");
            var orders = new HostEmsMessageConsumer("ems.orders", message =>
            {
                log.Add("ems.orders:" + message);
                producer.Send(new HostEmsDestination { Name = "ems.billing" }, new HostEmsMessage { Text = message.Text }, 2, 4, 0);
                log.Add("ems.stock:" + stock.Receive());
            });
            var billing = new HostEmsMessageConsumer("ems.billing", message => log.Add("ems.billing:" + message));
            HostMqBroker.Put("ems.stock", new HostEmsMessage { Text = "stock-1", Destination = new HostEmsDestination { Name = "ems.stock" } });
            HostMqBroker.Put("ems.orders", new HostEmsMessage { Text = "order-1", Destination = new HostEmsDestination { Name = "ems.orders" } });
            orders.Dispatch();
            billing.Dispatch();
            return string.Join(" ", log);
        }

        /// <summary>
        /// A message on Rendezvous subject "rv.prices" ("TIBCO.Rendezvous Callback" BT) whose handler sends it
        /// on subject "rv.quotes" ("TIBCO.Rendezvous exit send", the correlation header a message field).
        /// </summary>
        internal static object TibcoRendezvous()
        {
            var log = new List<string>();
            var transport = new HostRendezvous.Transport();
            var prices = new HostRendezvous.Listener(transport, "rv.prices", message =>
            {
                log.Add("rv.prices:" + message);
                var quote = new HostRvMessage { SendSubject = "rv.quotes" };
                quote.AddField("text", message.GetField("text").Value);
                transport.Send(quote);
            });
            var price = new HostRvMessage { SendSubject = "rv.prices" };
            price.AddField("text", "price-1");
            HostMqBroker.Put("rv.prices", price);
            prices.Dispatch();
            log.Add("rv.quotes:" + HostMqBroker.Take("rv.quotes"));
            return string.Join(" ", log);
        }

        /// <summary>
        /// A message on XMS queue "xms.orders" ("IBM XMS Entry" BT) whose listener sends it to "xms.billing"
        /// ("IBM XMS Exit", the correlation header a message property), receives one from "xms.stock" ("IBM XMS
        /// Receive Exit") and puts one on WebSphere MQ queue "WMQ.AUDIT" ("IBMWMQ Exit"); the "xms.billing"
        /// listener then gets the order.
        /// </summary>
        internal static object IbmMq()
        {
            var log = new List<string>();
            var billingDestination = new HostXmsDestination { Name = "xms.billing" };
            var producer = new HostXmsMessageProducer(billingDestination);
            var stock = new HostXmsMessageConsumer(new HostXmsDestination { Name = "xms.stock" });
            var audit = new HostMQQueue("WMQ.AUDIT");
            var orders = new HostXmsProviderMessageListener("xms.orders", message =>
            {
                log.Add("xms.orders:" + message);
                producer.Send(new HostXmsMessage { Text = message.Text });
                log.Add("xms.stock:" + stock.Receive());
                audit.Put(new HostMqMessage { Text = message.Text }, null);
            });
            var billing = new HostXmsProviderMessageListener("xms.billing", message => log.Add("xms.billing:" + message));
            HostMqBroker.Put("xms.stock", new HostXmsMessage { Text = "stock-2", JMSDestination = new HostXmsDestination { Name = "xms.stock" } });
            HostMqBroker.Put("xms.orders", new HostXmsMessage { Text = "order-2", JMSDestination = new HostXmsDestination { Name = "xms.orders" } });
            orders.Dispatch();
            billing.Dispatch();
            log.Add("WMQ.AUDIT:" + HostMqBroker.Take("WMQ.AUDIT"));
            return string.Join(" ", log);
        }

        /// <summary>
        /// RabbitMQ deliveries on queues "rmq.orders" and "rmq.returns" taken from the consumer's SharedQueue, the
        /// first with the timed Dequeue, the next with DequeueNoWait ("RabbitMQ SharedQueue Entry" BTs, each up
        /// to the next take), whose handling sends them to ActiveMQ queue "amq.billing"
        /// ("ActiveMQ exit send", the correlation header a message property); the "amq.billing" consumer then
        /// gets it ("ActiveMQ Callback", a correlated entry); a message put on "amq.refunds" from outside is an
        /// "ActiveMQ Callback" BT of its own.
        /// </summary>
        internal static object RabbitSharedQueueActiveMq()
        {
            var log = new List<string>();
            var producer = new HostNmsMessageProducer();
            var billing = new HostNmsMessageConsumer("amq.billing", message => log.Add("amq.billing:" + message));
            var deliveries = new HostSharedQueue<HostBasicDeliverEventArgs>();
            deliveries.Enqueue(HostBasicDeliverEventArgs.Create("", "rmq.orders", "order-3"));
            deliveries.Enqueue(HostBasicDeliverEventArgs.Create("", "rmq.returns", "return-3"));
            deliveries.Dequeue(100, out HostBasicDeliverEventArgs delivery);
            for (; delivery != null; delivery = deliveries.DequeueNoWait(null))
            {
                string body = Encoding.UTF8.GetString(delivery.Body);
                log.Add(delivery.RoutingKey + ":" + body);
                producer.Send(new HostNmsDestination { PhysicalName = "amq.billing" }, new HostNmsMessage { Text = body }, true, 4, TimeSpan.Zero, false);
            }
            billing.Dispatch();
            var refunds = new HostNmsMessageConsumer("amq.refunds", message => log.Add("amq.refunds:" + message));
            HostMqBroker.Put("amq.refunds", new HostNmsMessage { Text = "refund-3", NMSDestination = "queue://amq.refunds" });
            refunds.Dispatch();
            return string.Join(" ", log);
        }
    }
}
