/*
 * Reports a schedule-messages call in two steps. At call time it counts the messages in the first
 * argument and writes the correlation header into each. Once the returned task completes, Collect
 * reads its result as the scheduled sequence numbers and joins them for the snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors
{
    /// <summary>
    /// Collects a ScheduleMessagesAsync(messages, cancellationToken) call; the correlation header
    /// goes into each message, and the sequence numbers the completed task returns are added to the
    /// snapshot.
    /// </summary>
    internal sealed class AmqpSenderBackendCollectorSchedule : AmqpSenderBackendCollector, IBackendCorrelationSetter, IAsyncSnapshotCollector
    {
        public AmqpSenderBackendCollectorSchedule(AmqpSenderBackendDetector backendDetector) : base(backendDetector)
        {
        }

        protected override string SendType => "Schedule";

        protected override void AddCallProperties(IMethodContext methodContext, IDictionary<SnapshotProperty, string> properties)
        {
            // A null or non-enumerable first argument counts as "0".
            properties[SnapshotProperty.AzureServiceBusMessagesCount] = Count(methodContext.GetParameterValue(0) as IEnumerable).ToString();
        }

        public void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue)
        {
            SetHeaderOnMessages(methodContext.GetParameterValue(0) as IEnumerable, headerName, headerValue);
        }

        public IAsyncSnapshotInfo Collect(IAsyncResult asyncResult)
        {
            var taskReflector = TaskReflector.getInstance();
            // A task with no result, or a result that is not enumerable, gives null and so no
            // sequence numbers property.
            var sequenceNumbers = taskReflector.IsTaskWithResult(asyncResult) ? taskReflector.GetResult(asyncResult) as IEnumerable : null;
            return new SequenceNumbersInfo(sequenceNumbers);
        }

        private sealed class SequenceNumbersInfo : IAsyncSnapshotInfo
        {
            private readonly string _sequenceNumbers;

            public SequenceNumbersInfo(IEnumerable sequenceNumbers)
            {
                if (sequenceNumbers == null)
                {
                    // Leaves _sequenceNumbers null, which AddProperties treats as nothing to add.
                    return;
                }

                var numbers = new List<string>();
                foreach (var number in sequenceNumbers)
                {
                    // Each number is turned into text whatever its type, e.g. [3, 4] becomes
                    // "3,4".
                    numbers.Add(Convert.ToString(number));
                }
                _sequenceNumbers = string.Join(",", numbers);
            }

            public void AddProperties(IDictionary<SnapshotProperty, string> properties)
            {
                // An empty result also produces no property, since joining nothing gives an empty
                // string.
                if (!string.IsNullOrEmpty(_sequenceNumbers))
                {
                    properties[SnapshotProperty.AzureServiceBusSequenceNumbers] = _sequenceNumbers;
                }
            }
        }
    }
}
