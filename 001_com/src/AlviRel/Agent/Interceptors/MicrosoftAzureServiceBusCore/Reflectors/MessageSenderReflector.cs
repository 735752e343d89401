/*
 * Reads a message sender's endpoint URI, through ServiceBusConnection then Endpoint, and its
 * entity Path by reflection. Each getter is kept in its own static field, set through
 * InitOnceGetterDelegate and shared by all calls. Each method returns null and writes a debug log
 * when its value cannot be read.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors
{
    internal class MessageSenderReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MessageSenderReflector");

        private static readonly string[] PathEndpointUri = new[] {"ServiceBusConnection", "Endpoint"};
        private static DynamicMethodUtils.SafeGetterDelegate<Uri, object> _endpointUriGetter;
        private static readonly string[] PathEntityPath = new[] {"Path"};
        private static DynamicMethodUtils.SafeGetterDelegate<string, object> _entityPathGetter;

        public static Uri GetUri(object invokedObject)
        {
            // The two-step member path is passed to the helper as the array ServiceBusConnection,
            // Endpoint.
            DynamicMethodUtils.InitOnceGetterDelegate(
                ref _endpointUriGetter,
                invokedObject,
                PathEndpointUri,
                false,
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var endpointUri = _endpointUriGetter.Call(invokedObject);
            if (endpointUri == null)
            {
                Log.Debug(
                    "Could not determine Azure Service Bus MessageSender Uri from the ServiceBusConnection Endpoint property");
            }

            return endpointUri;
        }

        public static string GetEntityPath(object invokedObject)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(
                ref _entityPathGetter,
                invokedObject,
                PathEntityPath,
                false,
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // Reads the Path member directly from the sender, and null is passed on to the caller.
            var entityPath = _entityPathGetter.Call(invokedObject);
            if (entityPath == null)
            {
                Log.Debug(
                    "Could not determine Azure Service Bus MessageSender Entity Path from the Path property");
            }

            return entityPath;
        }
    }
}
