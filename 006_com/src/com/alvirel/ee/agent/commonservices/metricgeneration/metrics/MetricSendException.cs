using System;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{
    /// <summary>
    /// Metric values could not be sent to the controller, or its reply could not be read.
    /// </summary>
    public class MetricSendException : Exception
    {
        public MetricSendException(string message) : base(message)
        {
        }

        public MetricSendException(Exception cause) : base(cause.Message, cause)
        {
        }
    }
}
