/*
 * Reports a cancel-scheduled-messages call by adding the count and the comma-joined sequence
 * numbers taken from its first argument.
 */
using System.Collections.Generic;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    /// <summary>
    /// Collects a CancelScheduledMessagesAsync(sequenceNumbers, cancellationToken) call; the
    /// cancelled sequence numbers are added to the snapshot.
    /// </summary>
    internal sealed class AmqpSenderBackendCollectorCancelSchedule : AmqpSenderBackendCollector
    {
        public AmqpSenderBackendCollectorCancelSchedule(AmqpSenderBackendDetector backendDetector) : base(backendDetector)
        {
        }

        protected override string SendType => "Cancel Schedule";

        protected override void AddCallProperties(IMethodContext methodContext, IDictionary<SnapshotProperty, string> properties)
        {
            // Only a long[] first argument is read; anything else, null included, leaves just the
            // send type. Example: {5, 9} gives count "2" and numbers "5,9".
            if (methodContext.GetParameterValue(0) is long[] sequenceNumbers)
            {
                properties[SnapshotProperty.AzureServiceBusMessagesCount] = sequenceNumbers.Length.ToString();
                properties[SnapshotProperty.AzureServiceBusSequenceNumbers] = string.Join(",", sequenceNumbers);
            }
        }
    }
}
