using System;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{
    /// <summary>
    /// The controller refused or did not answer a metric registration.
    /// </summary>
    public class MetricRegistrationException : Exception
    {
        public MetricRegistrationException(string message) : base(message)
        {
        }

        public MetricRegistrationException(string message, Exception cause) : base(message, cause)
        {
        }
    }
}
