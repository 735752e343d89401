/*
 * Resolves an Azure queue backend from the invoked queue object through reflection: the host is
 * read along Uri then Host, the destination from a Name member, and the destination type from the
 * Uri's AbsolutePath. A null object gives null for all three. The vendor is always "AzureQueue".
 */
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    internal class AzureQueueResolver : JMSBackendResolver
    {
        private static string[] getter_Session = { "Uri", "Host" };
        private static string[] getter_Dest = { "Uri", "AbsolutePath" };

        private const string VENDOR_NAME = "AzureQueue";
        private const string AzureURI = "Uri";
        private const string AzureHost = "Host";
        private const string AzureQueueName = "Name";
        private const string AzureQueueType = "AbsolutePath";

        public override string GetHost(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, getter_Session) as string;
        }

        public override string GetDestination(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            return ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, AzureQueueName) as string;
        }

        public override string GetDestinationType(object invokedObject)
        {
            if (invokedObject == null)
                return null;

            // The type is the URI path, so a queue at path "/orders" reports "/orders".
            return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(invokedObject, getter_Dest) as string;
        }

        public override string GetVendor(object invokedObject)
        {
            return VENDOR_NAME;
        }
    }
}
