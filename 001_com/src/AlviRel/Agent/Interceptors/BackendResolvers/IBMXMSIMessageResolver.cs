/*
 * Resolves an XMS messaging backend from the call's return value, kept at construction, instead of
 * from the invoked object. The destination comes from the JMSDestination then Name path, and the
 * host repeats it. The type comes from a JMSType member. A null return value makes both null.
 */
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class IBMXMSIMessageResolver : JMSBackendResolver
    {
        private static string[] getter = { "JMSDestination", "Name" };

        private const string JMSDestination = "JMSDestination";
        private const string JMSDestinationName = "Name";
        private const string JMSType = "JMSType";

        private readonly object _returnValue;

        public IBMXMSIMessageResolver(object returnValue)
        {
            _returnValue = returnValue;
        }

        public override string GetHost(object invokedObject)
        {
            return GetDestination(invokedObject);
        }

        public override string GetDestination(object invokedObject)
        {
            if (_returnValue == null)
                return null;

            // The as cast turns a non-string result into null.
            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(_returnValue, getter) as string;
        }

        public override string GetDestinationType(object invokedObject)
        {
            if (_returnValue == null)
                return null;

            return ReflectionUtility.invokeSimplePropertyOrFieldGetter(_returnValue, JMSType) as string;
        }

        public override string GetVendor(object invokedObject)
        {
            return "Websphere MQ";
        }
    }
}
