/*
 * Base of the Service Bus sender collectors, shared by plain, batch, scheduled and cancel-schedule
 * sends. Collect gathers the exit information at call time. It seeds a property map with the
 * subclass's send type, lets the subclass extend it from the call's arguments, takes the backend
 * display name from the detector, and uses the returned task as both async result and correlation
 * object. SetHeaderOnMessages writes the correlation header into each message through a reflection
 * wrapper, and Count measures an untyped sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    /// <summary>
    /// Shared part of the Service Bus sender collectors: the exit details are the backend's display
    /// name, the properties name the kind of send, and the returned task ties the call to its end.
    /// </summary>
    internal abstract class AmqpSenderBackendCollector : IAsyncExitCollector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AmqpSenderBackendCollector");

        /// <summary>
        /// Built once and shared; it wraps each outgoing message object so its application
        /// properties can be reached by reflection.
        /// </summary>
        private static readonly ReflectorActivator<object, IServiceBusSendingMessage> MessageActivator =
            new ReflectorActivator<object, IServiceBusSendingMessage>(ReflectorType.Default);

        private readonly AmqpSenderBackendDetector _backendDetector;

        protected AmqpSenderBackendCollector(AmqpSenderBackendDetector backendDetector)
        {
            _backendDetector = backendDetector;
        }

        /// <summary>
        /// The value of the "Send Type" snapshot property.
        /// </summary>
        protected abstract string SendType { get; }

        /// <summary>
        /// Adds the properties of this kind of send read from the call's arguments.
        /// </summary>
        protected abstract void AddCallProperties(IMethodContext methodContext, IDictionary<SnapshotProperty, string> properties);

        public IAsyncExitInfo Collect(IMethodContext methodContext)
        {
            var properties = new Dictionary<SnapshotProperty, string>
            {
                [SnapshotProperty.AzureServiceBusSendType] = SendType
            };
            AddCallProperties(methodContext, properties);
            // Detect runs for each call; a return value that is not an IAsyncResult leaves the
            // task null.
            return new AsyncExitInfo(_backendDetector.Detect(methodContext).DisplayName, properties, methodContext.ReturnValue as IAsyncResult);
        }

        /// <summary>
        /// Adds the header to the application properties of each outgoing message.
        /// </summary>
        protected static void SetHeaderOnMessages(IEnumerable messages, string headerName, string headerValue)
        {
            // A null sequence is logged and skipped rather than failing the send.
            if (messages == null)
            {
                Log.Debug("No messages to set the correlation header on");
                return;
            }

            foreach (var message in messages)
            {
                // Null messages and messages without a reachable application properties map are
                // skipped; the rest of the sequence is still processed.
                var applicationProperties = message == null ? null : MessageActivator.New(message).Wrapper?.ApplicationProperties;
                if (applicationProperties?.Wrapper == null)
                {
                    Log.Debug($"Message {message} has no application properties for header {headerName}");
                    continue;
                }
                applicationProperties.Wrapper.Add(headerName, headerValue);
            }
        }

        protected static int Count(IEnumerable items)
        {
            var count = 0;
            if (items != null)
            {
                // Counts by enumerating, e.g. a sequence of three messages gives 3 and null gives
                // 0; a lazy sequence is walked once here.
                foreach (var unused in items)
                {
                    count++;
                }
            }
            return count;
        }

        private sealed class AsyncExitInfo : IAsyncExitInfo
        {
            private readonly IDictionary<SnapshotProperty, string> _properties;

            public AsyncExitInfo(string details, IDictionary<SnapshotProperty, string> properties, IAsyncResult task)
            {
                // One string serves as both the snapshot details and the continuation details.
                DetailsString = ContinuationDetails = details;
                _properties = properties;
                // The task doubles as the correlation object.
                CorrelationObject = AsyncResult = task;
            }

            public string DetailsString { get; }

            public string ContinuationDetails { get; }

            public object CorrelationObject { get; }

            public object AsyncResult { get; }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                // These keys overwrite any value already held under the same key in the target
                // map.
                foreach (var pair in _properties)
                {
                    properties[pair.Key] = pair.Value;
                }
            }
        }
    }
}
