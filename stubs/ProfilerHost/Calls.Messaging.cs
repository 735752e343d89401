// Part of the profiler host example (stand-in for the native profiler): message-queue and cache calls.
// The clients are not run here; each call is made on a plain object shaped like the client's members that
// the interceptors reflect on (RabbitMQ.Client's model, basic properties and consumer; StackExchange.Redis'
// ConnectionMultiplexer), backed by a small in-process broker and store that do the work.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using Confluent.Kafka;

namespace ProfilerHost
{
    /// <summary>
    /// RabbitMQ.Client's IBasicProperties as the agent reads it: the Headers dictionary.
    /// </summary>
    public class HostBasicProperties
    {
        public IDictionary<string, object> Headers { get; set; }
    }

    /// <summary>
    /// RabbitMQ.Client's BasicGetResult: what BasicGet returns.
    /// </summary>
    public class HostBasicGetResult
    {
        public HostBasicProperties BasicProperties { get; set; }
        public byte[] Body { get; set; }
    }

    /// <summary>
    /// The connection path the agent walks for the broker's host name (m_session.Connection.Endpoint.HostName).
    /// </summary>
    public class HostRabbitSession
    {
        public HostRabbitConnection Connection { get; } = new HostRabbitConnection();
    }

    public class HostRabbitConnection
    {
        public HostRabbitEndpoint Endpoint { get; } = new HostRabbitEndpoint();
    }

    public class HostRabbitEndpoint
    {
        public string HostName { get; set; } = "localhost";
    }

    /// <summary>
    /// An IBasicConsumer: HandleBasicDeliver is the rewritten method ("RabbitMQ BasicConsumer Entry").
    /// </summary>
    public class HostBasicConsumer
    {
        private readonly Action<string, HostBasicProperties, byte[]> _handler;

        public HostBasicConsumer(Action<string, HostBasicProperties, byte[]> handler)
        {
            _handler = handler;
        }

        public void HandleBasicDeliver(string consumerTag, ulong deliveryTag, bool redelivered, string exchange, string routingKey,
            HostBasicProperties properties, byte[] body)
        {
            Program.Call(new[] { "RabbitMQ BasicConsumer Entry" }, this, GetType().FullName, "HandleBasicDeliver",
                new object[] { consumerTag, deliveryTag, redelivered, exchange, routingKey, properties, body },
                () =>
                {
                    _handler(routingKey, properties, body);
                    return null;
                });
        }
    }

    /// <summary>
    /// A RabbitMQ.Client ModelBase over an in-process broker: a queue per routing key (a direct exchange
    /// bound under the queue's name); consumers get their messages when the host dispatches, one at a
    /// time, as the client's dispatcher does. Headers travel as AMQP carries them: strings arrive as bytes.
    /// </summary>
    public class HostRabbitModel
    {
        private readonly HostRabbitSession m_session = new HostRabbitSession();
        private readonly Dictionary<string, Queue<HostBasicGetResult>> _queues = new Dictionary<string, Queue<HostBasicGetResult>>();
        private readonly Dictionary<string, HostBasicConsumer> _consumers = new Dictionary<string, HostBasicConsumer>();
        private readonly Queue<KeyValuePair<string, string>> _pending = new Queue<KeyValuePair<string, string>>();
        private ulong _deliveryTag;

        public void BasicConsume(string queue, HostBasicConsumer consumer)
        {
            _consumers[queue] = consumer;
        }

        public void BasicPublish(string exchange, string routingKey, HostBasicProperties properties, byte[] body)
        {
            Program.Call(new[] { "RabbitMQ Exit Send" }, this, "RabbitMQ.Client.Impl.ModelBase", "_Private_BasicPublish",
                new object[] { exchange, routingKey, false, properties, body },
                () =>
                {
                    _Private_BasicPublish(exchange, routingKey, false, properties, body);
                    return null;
                });
        }

        public void _Private_BasicPublish(string exchange, string routingKey, bool mandatory, HostBasicProperties properties, byte[] body)
        {
            var headers = new Dictionary<string, object>();
            if (properties?.Headers != null)
            {
                foreach (KeyValuePair<string, object> header in properties.Headers)
                {
                    headers[header.Key] = header.Value is string text ? Encoding.UTF8.GetBytes(text) : header.Value;
                }
            }
            if (!_queues.TryGetValue(routingKey, out Queue<HostBasicGetResult> queue))
            {
                _queues[routingKey] = queue = new Queue<HostBasicGetResult>();
            }
            queue.Enqueue(new HostBasicGetResult { BasicProperties = new HostBasicProperties { Headers = headers }, Body = body });
            _pending.Enqueue(new KeyValuePair<string, string>(exchange, routingKey));
        }

        public HostBasicGetResult BasicGet(string queue, bool autoAck)
        {
            return (HostBasicGetResult)Program.Call(new[] { "RabbitMQ BasicGet Entry" }, this, "RabbitMQ.Client.Impl.ModelBase", "BasicGet",
                new object[] { queue, autoAck },
                () => _queues.TryGetValue(queue, out Queue<HostBasicGetResult> messages) && messages.Count > 0 ? messages.Dequeue() : null);
        }

        /// <summary>
        /// Hands each published message of a consumed queue to its consumer until none is left.
        /// </summary>
        public int Dispatch()
        {
            int delivered = 0;
            while (_pending.Count > 0)
            {
                KeyValuePair<string, string> next = _pending.Dequeue();
                if (_consumers.TryGetValue(next.Value, out HostBasicConsumer consumer))
                {
                    HostBasicGetResult message = _queues[next.Value].Dequeue();
                    consumer.HandleBasicDeliver("host", ++_deliveryTag, false, next.Key, next.Value, message.BasicProperties, message.Body);
                    delivered++;
                }
            }
            return delivered;
        }
    }

    /// <summary>
    /// StackExchange.Redis' ConnectionMultiplexer: RawConfig.EndPoints for the agent, ExecuteSyncImpl as
    /// the rewritten method ("Redis StackExchange Exit"), over an in-process string store. The agent
    /// knows the client by its type and assembly name, so the instance is of a subclass named as the
    /// client's, made once in an assembly of the client's name.
    /// </summary>
    public class HostConnectionMultiplexer
    {
        private readonly Dictionary<string, string> _store = new Dictionary<string, string>();

        public HostRedisConfiguration RawConfig { get; } = new HostRedisConfiguration();

        public static HostConnectionMultiplexer Connect(EndPoint endPoint)
        {
            var multiplexer = HostLibraryTypes.New<HostConnectionMultiplexer>("StackExchange.Redis", "StackExchange.Redis.ConnectionMultiplexer");
            multiplexer.RawConfig.EndPoints.Add(endPoint);
            return multiplexer;
        }

        public string StringGet(string key)
        {
            return (string)ExecuteSync(new[] { "GET", key });
        }

        public bool StringSet(string key, string value)
        {
            return "OK".Equals(ExecuteSync(new[] { "SET", key, value }));
        }

        private object ExecuteSync(string[] message)
        {
            return Program.Call(new[] { "Redis StackExchange Exit" }, this, "StackExchange.Redis.ConnectionMultiplexer", "ExecuteSyncImpl",
                new object[] { message, null, RawConfig.EndPoints[0] }, () => ExecuteSyncImpl(message));
        }

        private object ExecuteSyncImpl(string[] message)
        {
            switch (message[0])
            {
                case "GET":
                    return _store.TryGetValue(message[1], out string value) ? value : null;
                case "SET":
                    _store[message[1]] = message[2];
                    return "OK";
                default:
                    throw new InvalidOperationException("ERR unknown command '" + message[0] + "'");
            }
        }
    }

    public class HostRedisConfiguration
    {
        public Collection<EndPoint> EndPoints { get; } = new Collection<EndPoint>();
    }

    /// <summary>
    /// Confluent.Kafka's Producer`2 over an in-process topic log: Produce is the rewritten method
    /// ("Kafka Producer Exit Produce"); its arguments are the client's own TopicPartition and Message.
    /// </summary>
    public class HostKafkaProducer<TKey, TValue>
    {
        public readonly List<Message<TKey, TValue>> Log = new List<Message<TKey, TValue>>();

        public void Produce(TopicPartition topicPartition, Message<TKey, TValue> message, Action<DeliveryReport<TKey, TValue>> deliveryHandler)
        {
            Program.Call(new[] { "Kafka Producer Exit Produce" }, this, "Confluent.Kafka.Producer`2", "Produce",
                new object[] { topicPartition, message, deliveryHandler },
                () =>
                {
                    Log.Add(message);
                    deliveryHandler?.Invoke(new DeliveryReport<TKey, TValue>
                    {
                        TopicPartitionOffset = new TopicPartitionOffset(topicPartition, Log.Count - 1),
                        Message = message,
                        Status = PersistenceStatus.Persisted
                    });
                    return null;
                });
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// An order arrives on queue "orders" (a "RabbitMQ BasicConsumer Entry" BT), whose handler publishes
        /// to "shipping" on exchange "shop" ("RabbitMQ Exit Send", the correlation header in the message
        /// headers); the "shipping" consumer (a correlated entry) publishes to "audit", which the host then
        /// polls ("RabbitMQ BasicGet Entry": the BT runs from the fetch to the next poll).
        /// </summary>
        internal static object RabbitMQPublishConsume()
        {
            var model = new HostRabbitModel();
            var log = new List<string>();
            model.BasicConsume("orders", new HostBasicConsumer((queue, properties, body) =>
            {
                log.Add(queue + ":" + Encoding.UTF8.GetString(body));
                model.BasicPublish("shop", "shipping", new HostBasicProperties(), body);
            }));
            model.BasicConsume("shipping", new HostBasicConsumer((queue, properties, body) =>
            {
                log.Add(queue + ":" + Encoding.UTF8.GetString(body));
                model.BasicPublish("shop", "audit", new HostBasicProperties(), body);
            }));
            model._Private_BasicPublish("", "orders", false, new HostBasicProperties(), Encoding.UTF8.GetBytes("order-1"));
            model.Dispatch();
            HostBasicGetResult audited = model.BasicGet("audit", true);
            log.Add("audit:" + Encoding.UTF8.GetString(audited.Body));
            model.BasicGet("audit", true);
            return string.Join(" ", log);
        }

        /// <summary>
        /// A message on queue "stock" (a "RabbitMQ BasicConsumer Entry" BT) whose handler sets and reads a
        /// Redis key ("Redis StackExchange Exit", backend Redis Cache on the multiplexer's endpoint).
        /// </summary>
        internal static object RedisGetSet()
        {
            HostConnectionMultiplexer redis = HostConnectionMultiplexer.Connect(new IPEndPoint(IPAddress.Loopback, 6379));
            var model = new HostRabbitModel();
            string read = null;
            model.BasicConsume("stock", new HostBasicConsumer((queue, properties, body) =>
            {
                redis.StringSet("stock:42", Encoding.UTF8.GetString(body));
                read = redis.StringGet("stock:42");
            }));
            model._Private_BasicPublish("", "stock", false, new HostBasicProperties(), Encoding.UTF8.GetBytes("7"));
            model.Dispatch();
            return "stock:42=" + read;
        }

        /// <summary>
        /// A message on queue "events" (a "RabbitMQ BasicConsumer Entry" BT) whose handler produces it to
        /// Kafka topic "events" ("Kafka Producer Exit Produce", the correlation header in the message's
        /// Kafka headers).
        /// </summary>
        internal static object KafkaProduce()
        {
            var producer = new HostKafkaProducer<string, string>();
            var model = new HostRabbitModel();
            Offset offset = Offset.Unset;
            model.BasicConsume("events", new HostBasicConsumer((queue, properties, body) =>
                producer.Produce(new TopicPartition("events", new Partition(0)), new Message<string, string> { Key = "e1", Value = Encoding.UTF8.GetString(body) },
                    report => offset = report.Offset)));
            model._Private_BasicPublish("", "events", false, new HostBasicProperties(), Encoding.UTF8.GetBytes("clicked"));
            model.Dispatch();
            Message<string, string> produced = producer.Log[0];
            return "events@" + offset + ": " + produced.Value + " headers " + (produced.Headers?.Count ?? 0);
        }
    }
}
