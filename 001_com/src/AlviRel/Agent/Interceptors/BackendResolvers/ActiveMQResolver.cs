/*
 * Resolves ActiveMQ (NMS) messaging backends for the JMS resolver base, reading details by
 * reflection. The destination is the first call argument, captured when the resolver is built. The
 * host comes from a chain of getters on the invoked object, and the vendor is fixed.
 */
using AlviRel.Agent.Interceptors.Common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    class ActiveMQResolver : JMSBackendResolver
    {
        #region Private

        /// <summary>
        /// Getter names in the order passed to the recursive getter in GetHost. The constants can
        /// be used before their declarations because const values are fixed at compile time.
        /// </summary>
        private static readonly string[] getter = { NMSSession, NMSConnection, NMSBrokerUri, NMSAbsoluteUri };
        private const string NMSConnection = "Connection";
        private const string NMSBrokerUri = "BrokerUri";
        private const string NMSAbsoluteUri = "AbsoluteUri";
        private const string NMSSession = "session";
        private const string NMSToString = "ToString";
        private const string NMSType = "DestinationType";
        private readonly object _destinationObject;
        #endregion

        #region Public
        public ActiveMQResolver(object[] paramValues)
        {
            // With null or empty arguments the destination stays null, and the destination methods
            // return empty strings.
            if (paramValues != null && paramValues.Length > 0)
            {
                _destinationObject = paramValues[0];
            }

        }

        public override string GetHost(object invokedObject)
        {
            if (invokedObject == null) return null;
            // A null or non-string result from the getter chain becomes null via the as cast.
            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, getter, null, false) as string;
        }

        /// <summary>
        /// Ignores invokedObject and always returns the argument captured in the constructor.
        /// </summary>
        private object GetDest(object invokedObject)
        {
            return _destinationObject;
        }

        public override string GetDestination(object invokedObject)
        {
            object dest = GetDest(invokedObject);
            if (dest == null)
            {
                return string.Empty;
            }
            // The destination's ToString result is reported as its name.
            return ReflectionUtility.invokeSimpleMethodGetter(dest, NMSToString) as string;
        }
       
        public override string GetDestinationType(object invokedObject)
        {
            object dest = GetDest(invokedObject);
            if (dest == null)
            {
                return "";
            }
            // Reads the destination's DestinationType member and reports it as text.
            return ReflectionUtility.invokeSimplePropertyOrFieldGetter(dest, NMSType, false).ToString();
        }
        public override string GetVendor(object invokedObject)
        {
            // Constant vendor name for every call.
            return "Active MQ";
        }

        #endregion
    }
}
