/*
 * Reports a plain send of a message sequence: the snapshot gets the number of messages in the
 * first argument, and the correlation header is written into each of them before sending.
 */
using System.Collections;
using System.Collections.Generic;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    /// <summary>
    /// Collects a SendAsync(messages, cancellationToken) call; the correlation header goes into
    /// each message.
    /// </summary>
    internal sealed class AmqpSenderBackendCollectorSend : AmqpSenderBackendCollector, IBackendCorrelationSetter
    {
        public AmqpSenderBackendCollectorSend(AmqpSenderBackendDetector backendDetector) : base(backendDetector)
        {
        }

        protected override string SendType => "Send";

        protected override void AddCallProperties(IMethodContext methodContext, IDictionary<SnapshotProperty, string> properties)
        {
            // A null or non-enumerable first argument gives "0".
            properties[SnapshotProperty.AzureServiceBusMessagesCount] = Count(methodContext.GetParameterValue(0) as IEnumerable).ToString();
        }

        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            // Messages that are null or lack application properties are skipped without stopping
            // the rest.
            SetHeaderOnMessages(methodContext.GetParameterValue(0) as IEnumerable, headerName, headerValue);
        }
    }
}
