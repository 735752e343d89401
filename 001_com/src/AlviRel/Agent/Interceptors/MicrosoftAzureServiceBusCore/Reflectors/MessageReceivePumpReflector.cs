/*
 * Reads the Path of the messageReceiver member of a message receive pump by two nested reflective
 * getter calls, and logs at debug level when the result is not a non-null string.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors
{
    internal class MessageReceivePumpReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MessageReceivePumpReflector");
        private static readonly string[] PathReceiverPath = new[] {"messageReceiver", "Path"};

        public static string GetPath(object invokedObject)
        {
            // The inner call reads messageReceiver, the outer call reads its Path, and a
            // non-string Path becomes null through the as-cast.
            var pathReceiver =
                ReflectionUtility.invokeSimplePropertyOrFieldGetter(
                    ReflectionUtility.invokeSimplePropertyOrFieldGetter(invokedObject, PathReceiverPath[0], false),
                    PathReceiverPath[1], false) as string;
            if (pathReceiver == null)
            {
                Log.Debug(
                    "Could not determine Azure Service Bus MessageReceiverPump Path from messageReceiver Path property");
            }

            return pathReceiver;
        }
    }
}
