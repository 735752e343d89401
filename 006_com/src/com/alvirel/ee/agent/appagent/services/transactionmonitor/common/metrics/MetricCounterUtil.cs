/*
 * Maps counter kinds from two enumerations, BTPerformanceCounterType and
 * InfoPointPerformanceCounterType, to raw metric identifiers. Each identifier joins the given name
 * with an aggregator type and with time rollup, cluster rollup and hole-handling settings. Each
 * generateMetricIdentifier overload first asks its matching getMetricAggregatorType overload for
 * the aggregator, then switches on the kind again to pick the other three settings by group. The
 * two choices are made separately, so kinds that share rollup settings can still get different
 * aggregators. A null kind, or one that no case lists, ends in an ArgumentException. The methods
 * are static and share no state.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    using System;
    using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
    using com.alvirel.ee.controller.api.constants;
    using MetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;

    /// <summary>
    /// Holds only static methods. The BT and InfoPoint overloads differ only by the nullable enum
    /// type of their parameter.
    /// </summary>
    public class MetricCounterUtil
    {
        /// <summary>
        /// Builds the identifier from the aggregator lookup and a per-group switch. The name is
        /// passed through unchanged and is not checked here.
        /// </summary>
        public static MetricIdentifier generateMetricIdentifier(string metricName, BTPerformanceCounterType? counterType)
        {
            // Runs before anything else, so a null or unlisted kind throws with the lookup's
            // "Unsupported ARM counter type" message rather than this method's own.
            MetricAggregatorType? metricAggregatorType = getMetricAggregatorType(counterType);
            if(counterType == null)
            {
                throw new ArgumentException("Counter " + counterType + " metric identifier generation failed.");
            }
            // A kind that has an aggregator but no case in this switch reaches the throw at the
            // end, so every kind in the aggregator switch is listed here too.
            switch(counterType.Value)
            {
                // These kinds share AVERAGE time rollup and INDIVIDUAL cluster rollup, but their
                // aggregators differ. AVERAGE_RESPONSE_TIME gets OBSERVATION,
                // ADVANCED_AVERAGE_RESPONSE_TIME gets ADVANCED_AVERAGE, and CUSTOM_AVERAGE gets
                // AVERAGE.
                case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS:
                case BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME:
                case BTPerformanceCounterType.AVERAGE_CPU_USED:
                case BTPerformanceCounterType.AVERAGE_WAIT_TIME:
                case BTPerformanceCounterType.AVERAGE_BLOCK_TIME:
                case BTPerformanceCounterType.CUSTOM_AVERAGE:
                case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY:
                case BTPerformanceCounterType.NORMAL_ART:
                case BTPerformanceCounterType.EUM_EUART:
                case BTPerformanceCounterType.EUM_RENDERTIME:
                case BTPerformanceCounterType.EUM_NETWORK_ART:
                case BTPerformanceCounterType.EUM_DOWNLOAD_TIME:
                case BTPerformanceCounterType.EUM_DOWNLOAD_SIZE:
                case BTPerformanceCounterType.CONTENT_LENGTH:
                case BTPerformanceCounterType.PHP_MAX_REQUEST_MEMORY_SIZE:
                case BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME:
                case BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME:
                case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
                // These kinds have SUM time rollup kept per node. All of them get the SUM
                // aggregator except HOTSPOT_CALLCOUNT, which the lookup maps to OBSERVATION.
                case BTPerformanceCounterType.NETWORK_BYTES_READ:
                case BTPerformanceCounterType.DISK_BYTES_WRITTEN:
                case BTPerformanceCounterType.NETWORK_BYTES_WRITTEN:
                case BTPerformanceCounterType.DISK_BYTES_READ:
                case BTPerformanceCounterType.CUSTOM_SUM:
                case BTPerformanceCounterType.HOTSPOT_CALLCOUNT:
                case BTPerformanceCounterType.HOTSPOT_SNAP_COUNT:
                case BTPerformanceCounterType.HOTSPOT_SNAP_SENT_COUNT:
                case BTPerformanceCounterType.HOTSPOT_SNAP_DROP_COUNT:
                case BTPerformanceCounterType.SOCKET_READ_TIME:
                case BTPerformanceCounterType.SOCKET_READ_BYTES:
                case BTPerformanceCounterType.SOCKET_WRITE_TIME:
                case BTPerformanceCounterType.SOCKET_WRITE_BYTES:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
                // All of these kinds get the SUM aggregator. They differ from the previous group
                // only by COLLECTIVE cluster rollup.
                case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA:
                case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA:
                case BTPerformanceCounterType.NUMBER_OF_STALLS:
                case BTPerformanceCounterType.NUMBER_OF_SLOW_END_TO_END_MESSAGES:
                case BTPerformanceCounterType.EUM_SLOW:
                case BTPerformanceCounterType.EUM_VSLOW:
                case BTPerformanceCounterType.SOCKET_READ_COUNT:
                case BTPerformanceCounterType.SOCKET_WRITE_COUNT:
                case BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.NUM_END_TO_END_COUNT:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER);
                // RATE_COUNTER hole handling is used only in this group. For example,
                // CALLS_PER_MIN traces to aggregator SUM, time rollup AVERAGE, cluster rollup
                // COLLECTIVE and RATE_COUNTER.
                case BTPerformanceCounterType.CALLS_PER_MIN:
                case BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN:
                case BTPerformanceCounterType.ERRORS_PER_MIN:
                case BTPerformanceCounterType.END_TO_END_MESSAGES_RATE:
                case BTPerformanceCounterType.HTTP_ERRORS_PER_MIN:
                case BTPerformanceCounterType.EXCEPTIONS_PER_MIN:
                case BTPerformanceCounterType.ERROR_PAGE_REDIRECTS_PER_MIN:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.RATE_COUNTER);
                // CURRENT time rollup is used only for these kinds. GROWTH_FACTOR gets the AVERAGE
                // aggregator and the other four get OBSERVATION.
                case BTPerformanceCounterType.SHALLOW_SIZE:
                case BTPerformanceCounterType.INSTANCE_COUNT:
                case BTPerformanceCounterType.DEEP_SIZE:
                case BTPerformanceCounterType.GROWTH_FACTOR:
                case BTPerformanceCounterType.COLLECTION_SIZE:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.CURRENT, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
            }
            // The nullable enum prints as its member name, or as a number when the value matches
            // no named member.
            throw new ArgumentException("Counter " + counterType + " metric identifier generation failed.");
        }

        /// <summary>
        /// Public lookup used by the BT generateMetricIdentifier overload. Every return is a named
        /// member, so a result is never null even though the return type is nullable.
        /// </summary>
        public static MetricAggregatorType? getMetricAggregatorType(BTPerformanceCounterType? counterType)
        {
            // A null kind throws ArgumentException, not ArgumentNullException, so one catch of
            // ArgumentException covers both null and unlisted kinds.
            if(counterType == null)
            {
                throw new ArgumentException("Unsupported ARM counter type " + counterType + ".  Could not determine aggregator type.");
            }
            // Lists the same kinds as the identifier switch. A kind added to only one of the two
            // switches throws in generateMetricIdentifier.
            switch(counterType.Value)
            {
                case BTPerformanceCounterType.CALLS_PER_MIN:
                case BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN:
                case BTPerformanceCounterType.ERRORS_PER_MIN:
                case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA:
                case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA:
                case BTPerformanceCounterType.NUMBER_OF_STALLS:
                case BTPerformanceCounterType.NETWORK_BYTES_READ:
                case BTPerformanceCounterType.DISK_BYTES_WRITTEN:
                case BTPerformanceCounterType.NETWORK_BYTES_WRITTEN:
                case BTPerformanceCounterType.DISK_BYTES_READ:
                case BTPerformanceCounterType.CUSTOM_SUM:
                case BTPerformanceCounterType.NUMBER_OF_SLOW_END_TO_END_MESSAGES:
                case BTPerformanceCounterType.END_TO_END_MESSAGES_RATE:
                case BTPerformanceCounterType.EUM_SLOW:
                case BTPerformanceCounterType.EUM_VSLOW:
                case BTPerformanceCounterType.HOTSPOT_SNAP_COUNT:
                case BTPerformanceCounterType.HOTSPOT_SNAP_SENT_COUNT:
                case BTPerformanceCounterType.HOTSPOT_SNAP_DROP_COUNT:
                case BTPerformanceCounterType.HTTP_ERRORS_PER_MIN:
                case BTPerformanceCounterType.EXCEPTIONS_PER_MIN:
                case BTPerformanceCounterType.ERROR_PAGE_REDIRECTS_PER_MIN:
                case BTPerformanceCounterType.SOCKET_READ_COUNT:
                case BTPerformanceCounterType.SOCKET_READ_TIME:
                case BTPerformanceCounterType.SOCKET_READ_BYTES:
                case BTPerformanceCounterType.SOCKET_WRITE_COUNT:
                case BTPerformanceCounterType.SOCKET_WRITE_TIME:
                case BTPerformanceCounterType.SOCKET_WRITE_BYTES:
                case BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT:
                case BTPerformanceCounterType.NUM_END_TO_END_COUNT:
                    // SUM covers per-minute rates as well as socket time and byte totals. Those
                    // socket kinds differ only in cluster rollup in the identifier switch.
                    return MetricAggregatorType.SUM;
                case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS:
                case BTPerformanceCounterType.AVERAGE_CPU_USED:
                case BTPerformanceCounterType.AVERAGE_WAIT_TIME:
                case BTPerformanceCounterType.AVERAGE_BLOCK_TIME:
                case BTPerformanceCounterType.SHALLOW_SIZE:
                case BTPerformanceCounterType.INSTANCE_COUNT:
                case BTPerformanceCounterType.DEEP_SIZE:
                case BTPerformanceCounterType.COLLECTION_SIZE:
                case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY:
                case BTPerformanceCounterType.NORMAL_ART:
                case BTPerformanceCounterType.EUM_RENDERTIME:
                case BTPerformanceCounterType.EUM_NETWORK_ART:
                case BTPerformanceCounterType.EUM_DOWNLOAD_TIME:
                case BTPerformanceCounterType.EUM_DOWNLOAD_SIZE:
                case BTPerformanceCounterType.CONTENT_LENGTH:
                case BTPerformanceCounterType.HOTSPOT_CALLCOUNT:
                case BTPerformanceCounterType.PHP_MAX_REQUEST_MEMORY_SIZE:
                case BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME:
                case BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME:
                    // OBSERVATION also covers the size kinds that get CURRENT time rollup, and
                    // HOTSPOT_CALLCOUNT, which gets SUM time rollup.
                    return MetricAggregatorType.OBSERVATION;
                // Only these three kinds get ADVANCED_AVERAGE. All three fall in the AVERAGE,
                // INDIVIDUAL group of the identifier switch.
                case BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME:
                case BTPerformanceCounterType.EUM_EUART:
                case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME:
                    return MetricAggregatorType.ADVANCED_AVERAGE;
                // AVERAGE is used for two kinds that land in different identifier groups:
                // GROWTH_FACTOR uses CURRENT rollup and CUSTOM_AVERAGE uses AVERAGE rollup.
                case BTPerformanceCounterType.GROWTH_FACTOR:
                case BTPerformanceCounterType.CUSTOM_AVERAGE:
                    return MetricAggregatorType.AVERAGE;
            }
            // Reached by a non-null value that no case lists, such as an integer cast to the enum
            // outside its named members.
            throw new ArgumentException("Unsupported ARM counter type " + counterType + ".  Could not determine aggregator type.");
        }

        /// <summary>
        /// Same two-step build as the BT overload, over three groups of two kinds each.
        /// </summary>
        public static MetricIdentifier generateMetricIdentifier(string metricName, InfoPointPerformanceCounterType? counterType)
        {
            // A literal null argument would not compile here without a cast, because both lookup
            // overloads take a nullable enum. A null variable of this type throws inside the
            // lookup with its "Unsupported BTM counter type" message.
            MetricAggregatorType? metricAggregatorType = getMetricAggregatorType(counterType);
            if(counterType == null)
            {
                throw new ArgumentException("Counter " + counterType + " metric identifier generation failed.");
            }
            switch(counterType.Value)
            {
                // Same settings as the BT average group, with OBSERVATION as the aggregator for
                // both kinds.
                case InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                case InfoPointPerformanceCounterType.AVERAGE_CPU_USED:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
                // These kinds get the same settings as the BT per-minute group: SUM aggregator,
                // AVERAGE time rollup, COLLECTIVE cluster rollup and RATE_COUNTER.
                case InfoPointPerformanceCounterType.CALLS_PER_MIN:
                case InfoPointPerformanceCounterType.ERRORS_PER_MIN:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.RATE_COUNTER);
                // These count kinds share the SUM aggregator with the per-minute kinds but use SUM
                // time rollup and REGULAR_COUNTER, as the BT COLLECTIVE count group does.
                case InfoPointPerformanceCounterType.NUMBER_OF_CALLS:
                case InfoPointPerformanceCounterType.NUMBER_OF_ERRORS:
                    return new MetricIdentifier(metricName, metricAggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER);
            }
            // Reached only by a non-null kind that neither this switch nor the lookup lists.
            throw new ArgumentException("Counter " + counterType + " metric identifier generation failed.");
        }

        /// <summary>
        /// Protected internal, unlike the public BT overload, so it can be called only from this
        /// assembly or from derived classes.
        /// </summary>
        protected internal static MetricAggregatorType? getMetricAggregatorType(InfoPointPerformanceCounterType? counterType)
        {
            if(counterType == null)
            {
                throw new ArgumentException("Unsupported BTM counter type " + counterType + ".  Could not determine aggregator type.");
            }
            switch(counterType.Value)
            {
                // Counts and per-minute rates both use SUM. Only the identifier switch tells them
                // apart.
                case InfoPointPerformanceCounterType.CALLS_PER_MIN:
                case InfoPointPerformanceCounterType.NUMBER_OF_CALLS:
                case InfoPointPerformanceCounterType.ERRORS_PER_MIN:
                case InfoPointPerformanceCounterType.NUMBER_OF_ERRORS:
                    return MetricAggregatorType.SUM;
                // The two averaged kinds use OBSERVATION, matching the BT AVERAGE_RESPONSE_TIME
                // and AVERAGE_CPU_USED kinds.
                case InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                case InfoPointPerformanceCounterType.AVERAGE_CPU_USED:
                    return MetricAggregatorType.OBSERVATION;
            }
            // A value outside the listed kinds throws here, and generateMetricIdentifier never
            // gets past its first line for it.
            throw new ArgumentException("Unsupported BTM counter type " + counterType + ".  Could not determine aggregator type.");
        }
    }
}
