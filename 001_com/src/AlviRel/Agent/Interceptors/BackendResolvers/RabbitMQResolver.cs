/*
 * Resolves backend identity for RabbitMQ publishes: the destination comes from the exchange and
 * routing key in the intercepted call's parameters, the host comes from a reflective walk of the
 * invoked object, and the destination type and vendor are fixed. Each resolver instance holds one
 * call's parameters and caches its own host after the first lookup. The header getter delegate,
 * the one-time warning flag and the naming depth are static and shared by all instances.
 * GetHeaderDictionary is a separate static helper that makes sure a properties object has a
 * writable header dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class RabbitMQResolver : JMSBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RabbitMQResolver");

        private const string Vendor = "RabbitMQ";
        private const string Unknown = "Unknown";

        /// <summary>
        /// Number of leading dot-separated routing key segments appended to the destination; zero
        /// or a negative value leaves the destination as the exchange alone, and being static it
        /// applies to every instance.
        /// </summary>
        public static int RMQNaming = 0;
        // Static property for the header dictionary getter method (for IBasicProperties.Headers).
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary, object> _dictionaryGetterDelegate;
        /// <summary>
        /// Static, so a failed host lookup is logged only once for the type, even though each new
        /// instance still attempts its own lookup.
        /// </summary>
        private static bool _hostNameError;

        // Host is constant for each instance of the resolver object.
        private string _hostName;

        // Params must be known to initializer.
        private object[] _paramValues;

        /// <summary>
        /// GetDestination reads index 0 as the exchange and index 1 as the routing key, so the
        /// array needs at least two elements.
        /// </summary>
        public RabbitMQResolver(object[] paramValues)
        {
            _paramValues = paramValues;
        }

        public override string GetDestination(object invokedObject)
        {
            var exchange = _paramValues[0] as string;
            var routingKey = _paramValues[1] as string;
            if (string.IsNullOrEmpty(exchange))
            {
                // An empty exchange falls back to the routing key, and to Unknown when that is
                // empty too.
                exchange = string.IsNullOrEmpty(routingKey) ? Unknown : routingKey;
            }
            //if this option is set, parts of the routing key are included in the destination
            if (RMQNaming != 0 && !string.IsNullOrEmpty(routingKey))
            {
                var destinationBuilder = new StringBuilder(exchange);
                string[] routingKeyParts = routingKey.Split('.');
                // Example: exchange "orders", routing key "eu.new.urgent" and RMQNaming 2 give
                // "orders.eu.new"; the loop also stops early when the key has fewer parts than
                // RMQNaming.
                for (int i = 0; i < RMQNaming && i < routingKeyParts.Length; i++)
                {
                    destinationBuilder.Append(".");
                    destinationBuilder.Append(routingKeyParts[i]);
                } //end for(...)
                exchange = destinationBuilder.ToString();
            } //end if(RMQNaming)
            return exchange;
        } //end getDestination

        public override string GetHost(object invokedObject)
        {
            // Null means no lookup yet; after the first attempt the field always holds a string,
            // so a failure is not retried by this instance.
            if (_hostName == null)
            {
                try
                {
                    // Walks m_session, Connection, Endpoint and HostName in turn; a null or
                    // non-string result becomes Unknown.
                    _hostName = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, 
                        // Getter string parameters.
                        new string[] { "m_session", "Connection", "Endpoint", "HostName" }, 
                        null,
                        false) as string ?? Unknown;
                }
                catch (System.Exception x)
                {
                    if (!_hostNameError)
                    {
                        _hostNameError = true;
                        Log.Warn("Failed to get host name: " + x);
                    }
                    _hostName = Unknown;
                }
            } //end if(first call to GetHost here)

            return _hostName;
        }//end getHost

        public override string GetDestinationType(object invokedObject)
        {
            return "Queue";
        }

        public override string GetVendor(object invokedObject)
        {
            return Vendor;
        }

        public static IDictionary GetHeaderDictionary(object basicProperties)
        {
            // The static delegate is passed by ref so the reflective getter for Headers is built
            // on first use and reused by later calls.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _dictionaryGetterDelegate, 
                basicProperties,
                // Getter string parameters.
                "Headers", false);

            IDictionary headerDictionary = _dictionaryGetterDelegate.Call(basicProperties);
            // A missing dictionary is replaced by a new empty one written back onto the properties
            // object, so entries the caller adds end up on that object rather than on a detached
            // dictionary.
            if (headerDictionary == null)
            {                
                headerDictionary = new Dictionary<string, object>();
                ReflectionUtility.invokeSimplePropertyOrFieldSetter(basicProperties, "Headers", headerDictionary, false);
            } //end if (headerDictionary == null)

            return headerDictionary;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.RABBITMQ;
        }
    }
}
