/*
 * Seven aggregation kinds, used by getType and createAggregator; AVAILABILITY, with value 0, is
 * the default.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
    public enum MetricAggregatorType
    {
        AVAILABILITY,
        AVERAGE,
        ADVANCED_AVERAGE,
        SUM,
        OBSERVATION,
        OBSERVATION_FOREVERINCREASING,
        PERCENTILE
    }
}
