/*
 * Reads a RabbitMQ delivery event-args object through static cached getter delegates for Exchange,
 * RoutingKey and BasicProperties. The constructor derives the queue name before the base class is
 * built, using the exchange if it is non-empty and the routing key otherwise. The base class later
 * calls GetBasicProperties once per instance. That call fetches the args' BasicProperties member
 * and logs a warning when it is null.
 */
using System;
using com.alvirel.ee.agent.util.reflect;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    internal class RabbitMQBasicDeliverEventArgsReflector : ARabbitMQMessageReflector
    {

        /// <summary>
        /// These delegates are static, so whatever InitOnceGetterDelegate stores is shared by every
        /// instance.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getExchange;
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _getRoutingKey;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getBasicProperties;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.RabbitMQBasicDeliverEventArgsReflector");

        private static string GetExchange(object message)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getExchange, message, "Exchange", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return _getExchange.Call(message);
        }

        private static string GetRoutingKey(object message)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getRoutingKey, message, "RoutingKey", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return _getRoutingKey.Call(message);
        }

        /// <summary>
        /// For example, Exchange "orders" with RoutingKey "new" gives "orders". Exchange "" or null
        /// with RoutingKey "q1" gives "q1".
        /// </summary>
        private static string GetQueueName(object message)
        {
            var exchange = GetExchange(message);
            if (!String.IsNullOrEmpty(exchange))
            {
                return exchange;
            }

            return GetRoutingKey(message);
        }

        private static object GetBasicProperties(object message)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getBasicProperties, message, "BasicProperties", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return _getBasicProperties.Call(message);
        }

        /// <summary>
        /// GetQueueName is static because it runs while the base constructor arguments are
        /// evaluated, before the instance exists.
        /// </summary>
        public RabbitMQBasicDeliverEventArgsReflector(object message) : base(message, GetQueueName(message))
        {
        }
        /// <summary>
        /// The base BasicProperties getter caches the result, so this runs at most once per
        /// instance and the warning is logged at most once per instance.
        /// </summary>
        protected override object GetBasicProperties()
        {
            var basicProperties = GetBasicProperties(message);
            if (basicProperties == null)
            {
                Log.Warn("Unable to get basic properties. Agent will not be able to read any properties of the message.");
                return null;
            }
            return basicProperties;
        }
    }
}
