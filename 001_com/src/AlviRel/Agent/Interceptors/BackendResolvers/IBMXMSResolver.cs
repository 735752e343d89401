/*
 * Resolves an XMS messaging backend from the invoked object. The destination is read along
 * Destination then Name, the type along Destination then TypeId, and the host repeats the
 * destination name. A null object gives null for both, and the vendor is fixed as "Websphere MQ".
 */
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class IBMXMSResolver : JMSBackendResolver
    {
        private const string JMSDestination = "Destination";
        private const string JMSDestinationName = "Name";
        private const string JMSType = "TypeId";

        public override string GetHost(object invokedObject)
        {
            return GetDestination(invokedObject);
        }

        public override string GetDestination(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            string[] propertyPath = { JMSDestination, JMSDestinationName };
            // A non-string result becomes null through the as cast.
            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, propertyPath) as string;
        }

        public override string GetDestinationType(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            string[] final_path = { JMSDestination, JMSType };
            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, final_path) as string;
        }

        public override string GetVendor(object invokedObject)
        {
            return "Websphere MQ";
        }
    }
}
