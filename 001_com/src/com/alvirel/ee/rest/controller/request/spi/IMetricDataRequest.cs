using System;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// Request to push raw metric data to the Controller.
    /// </summary>
    public interface IMetricDataRequest : IAgentRequest, IAppAgentRequest
    {

        /// <summary>
        /// Set the suggested timestamp for all metrics in this request. Note: metrics can have their timestamps overridden.
        /// </summary>
        /// <param name="timestamp"> the suggested timestamp for all metrics in this request </param>
        void setTimestamp(DateTime timestamp);

        /// <summary>
        /// Adds a metric to be included in this request.
        /// </summary>
        void addMetric(RawMetricData metricData);
    }

}
