/*
 * Metric upload request: one timestamp and RawMetricData added one item per call, sent through
 * IAgentRequest.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.util.csspecific.collections;

    public interface IMetricDataRequest : IAgentRequest
    {
        void setTimestamp(DateTime timestamp);

        void addMetric(RawMetricData metricData);
    }
}
