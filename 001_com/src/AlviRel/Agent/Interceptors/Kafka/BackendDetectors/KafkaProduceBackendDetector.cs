/*
 * Describes a Kafka produce call to the transaction monitor and adds a correlation header to the
 * outgoing message. Detect wraps the call's first argument as a topic partition and builds a
 * backend from its topic. The snapshot and async-exit collectors each call Detect again and reuse
 * its display name. The correlation setter wraps the second argument as message metadata, creates
 * a headers collection when the message has none, and appends the encoded value.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Kafka.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Kafka.BackendDetectors
{
    internal sealed class KafkaProduceBackendDetector :
            IBackendDetector, ISnapshotCollector, IAsyncExitCollector, IBackendCorrelationSetter
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.KafkaProduceBackendDetector");

        private static readonly ReflectorActivator<object, ITopicPartition> TopicPartitionActivator =
            new ReflectorActivator<object, ITopicPartition>(ReflectorType.Default);

        private static readonly ReflectorActivator<object, IMessageMetadata> MessageMetadataActivator =
            new ReflectorActivator<object, IMessageMetadata>(ReflectorType.Default);

        private static readonly ReflectorActivator<System.Collections.IEnumerable, IHeaders> HeadersActivator =
            new ReflectorActivator<System.Collections.IEnumerable, IHeaders>(ReflectorType.Default);

        public string TypeName { get; } =
            EnumUtils.ToEnumString(TransactionExitPointType.CUSTOM);

        public string SubTypeName { get; } = "Kafka";

        /// <summary>
        /// Argument 0 of the intercepted method is read as the topic partition, and the backend is
        /// identified by its topic alone.
        /// </summary>
        IBackendInfo IBackendDetector.Detect(IMethodContext methodContext) =>
            new BackendInfo(
                TopicPartitionActivator.New(methodContext.GetParameterValue(0)).Wrapper);

        ISnapshotInfo ISnapshotCollector.Collect(IMethodContext methodContext) =>
            new SnapshotInfo(((IBackendDetector) this).Detect(methodContext));

        /// <summary>
        /// ReturnValue is kept only when it is an IAsyncResult; any other return value leaves
        /// CorrelationObject and AsyncResult null.
        /// </summary>
        IAsyncExitInfo IAsyncExitCollector.Collect(IMethodContext methodContext) =>
            new AsyncExitInfo(((IBackendDetector) this).Detect(methodContext),
                methodContext.ReturnValue as IAsyncResult);

        void IBackendCorrelationSetter.SetCorrelationHeader(IMethodContext methodContext, string headerName,
            string headerValue)
        {
            // Argument 1 is treated as the message; if the wrapper is null there is nothing to
            // attach the header to, so the call returns after a debug log.
            var messageMetadata = MessageMetadataActivator.New(methodContext.GetParameterValue(1)).Wrapper;
            if (messageMetadata == null)
            {
                Log.Debug("Cannot setup correlation header if message is null");
                return;
            }

            var headers = messageMetadata.Headers.Wrapper;
            if (headers == null)
            {
                // A message without headers gets a newly built headers object, which is stored
                // back on the message before the add, so the header ends up on the message itself.
                var reflector = HeadersActivator.New();
                messageMetadata.HeadersRaw = reflector.Object;
                headers = reflector.Wrapper;
            }

            // Add does not check for an existing header with this name; the readers in
            // HeadersExtensions take the last match.
            headers.Add(headerName, KafkaSettings.CorrelationHeaderEncoding.GetBytes(headerValue));
        }

        private sealed class BackendInfo : IBackendInfo
        {
            private const string Vendor = "Apache";
            private readonly string _topic;

            public BackendInfo(ITopicPartition topicPartition)
            {
                // A null topic falls back to the shared placeholder, so a partition with no topic
                // gives "unknown-topic" as both DisplayName and the TopicName property.
                var topic = topicPartition.Topic;
                if (topic == null)
                {
                    Log.Debug("Topic is Unknown for Kafka Backend");
                    _topic = DisplayName = KafkaSettings.UnknownTopic;
                }
                else
                {
                    _topic = DisplayName = topic;
                }
            }

            public string DisplayName { get; }

            /// <summary>
            /// Writes by indexer, so existing Vendor or TopicName entries are replaced instead of
            /// raising a duplicate-key error.
            /// </summary>
            public void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties)
            {
                properties[BackendIdentifyingProperty.Vendor] = Vendor;
                properties[BackendIdentifyingProperty.TopicName] = _topic;
            }
        }

        private class SnapshotInfo : ISnapshotInfo
        {
            public SnapshotInfo(IBackendInfo backendInfo)
            {
                DetailsString = backendInfo.DisplayName;
            }

            public string DetailsString { get; }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
            }
        }

        private class AsyncExitInfo : SnapshotInfo, IAsyncExitInfo
        {
            /// <summary>
            /// ContinuationDetails repeats the topic, and the same task reference is used as both
            /// CorrelationObject and AsyncResult.
            /// </summary>
            public AsyncExitInfo(IBackendInfo backendInfo, IAsyncResult task) : base(backendInfo)
            {
                ContinuationDetails = DetailsString;
                CorrelationObject = AsyncResult = task;
            }

            public string ContinuationDetails { get; }
            public object CorrelationObject { get; }
            public object AsyncResult { get; }
        }
    }
}
