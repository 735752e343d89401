/*
 * Reads and writes an Azure Service Bus message's UserProperties dictionary through a compiled
 * getter held in one static field. SetProperty depends on TryGetProperties and does nothing when
 * the dictionary cannot be read.
 */
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors
{
    internal class MessageReflector
    {
        /// <summary>
        /// Shared by all calls; passed by ref so the helper can set it from the first message
        /// object it sees.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<string, object>, object> _userPropertiesGetter;
        private static readonly string[] PathUserProperties = new[] {"UserProperties"};
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MessageReflector");

        public static void SetProperty(object invokedObject, string key, string value)
        {
            if (TryGetProperties(invokedObject, out var properties))
            {
                // Writing by indexer adds the key or replaces an existing value.
                properties[key] = value;
            }
        }

        public static bool TryGetProperties(object invokedObject, out IDictionary<string, object> properties)
        {
            // The binding flags cover instance and static members, public and non-public alike.
            DynamicMethodUtils.InitOnceGetterDelegate(
                ref _userPropertiesGetter,
                invokedObject,
                PathUserProperties,
                false,
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // A null dictionary makes the method return false with a debug log, and properties is
            // then null.
            properties = _userPropertiesGetter.Call(invokedObject);
            if (properties != null)
            {
                return true;
            }

            Log.Debug("Could not determine Azure Service Bus Message Properties from UserProperties property");
            return false;
        }
    }
}
