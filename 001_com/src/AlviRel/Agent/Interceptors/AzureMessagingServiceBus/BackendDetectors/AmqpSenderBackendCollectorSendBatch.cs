/*
 * Reports a batch send. The batch in the first argument is wrapped by reflection to read its
 * message count for the snapshot and to reach the AMQP messages inside it, which receive the
 * correlation header.
 */
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    /// <summary>
    /// Collects a SendBatchAsync(batch, cancellationToken) call; the correlation header goes into
    /// each AMQP message of the batch.
    /// </summary>
    internal sealed class AmqpSenderBackendCollectorSendBatch : AmqpSenderBackendCollector, IBackendCorrelationSetter
    {
        /// <summary>
        /// Built once and shared, wrapping each batch object for reflective access.
        /// </summary>
        private static readonly ReflectorActivator<object, IServiceBusMessageBatch> BatchActivator =
            new ReflectorActivator<object, IServiceBusMessageBatch>(ReflectorType.Default);

        public AmqpSenderBackendCollectorSendBatch(AmqpSenderBackendDetector backendDetector) : base(backendDetector)
        {
        }

        protected override string SendType => "Send Batch";

        protected override void AddCallProperties(IMethodContext methodContext, IDictionary<SnapshotProperty, string> properties)
        {
            var batch = GetBatch(methodContext);
            // Without a batch argument no count property is added.
            if (batch != null)
            {
                properties[SnapshotProperty.AzureServiceBusMessagesCount] = batch.Count.ToString();
            }
        }

        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            // Any missing link in the chain yields null, which SetHeaderOnMessages logs and skips.
            SetHeaderOnMessages(GetBatch(methodContext)?.InnerBatch?.Wrapper?.BatchMessages, headerName, headerValue);
        }

        private static IServiceBusMessageBatch GetBatch(IMethodContext methodContext)
        {
            var batch = methodContext.GetParameterValue(0);
            // A null argument returns null without wrapping.
            return batch == null ? null : BatchActivator.New(batch).Wrapper;
        }
    }
}
