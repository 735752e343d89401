/*
 * Translates a counter type into the metric identifier the agent reports. For each
 * business-transaction, info-point or custom info-point counter type, it picks an aggregator type
 * plus a time rollup, cluster rollup and hole-handling mode. Each generateMetricIdentifier
 * overload first calls the matching getMetricAggregatorType overload, then switches on the same
 * type to choose the other three settings, so a counter type must be listed in both switches of
 * its family. Every method is static and no state is kept. A null or unlisted type ends in an
 * ArgumentException, not a default identifier.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics{

	public class MetricCounterUtil
	{

		/// <summary>
		/// Builds the identifier for a business-transaction counter. The aggregator lookup runs
		/// before the switch, so a null or unlisted type is rejected there with the aggregator
		/// message. This method's own throw fires only for a type that the aggregator switch knows
		/// but this switch lacks.
		/// </summary>
		public static AgentRawMetricIdentifier generateMetricIdentifier(string metricName, BTPerformanceCounterType? counterType)
		{
			MetricAggregatorType? aggregatorType = getMetricAggregatorType(counterType);
			// Always true once the aggregator lookup has returned, because that lookup throws on
			// null.
			if (counterType != null)
			{
                switch (counterType)
				{
                    // Averages, including the percentile and advanced-average types, get an
                    // AVERAGE time rollup, stay per node (INDIVIDUAL) and use REGULAR_COUNTER hole
                    // handling. Their aggregator still varies: PERCENTILE_RESPONSE_TIME gets
                    // PERCENTILE and EUM_EUART gets ADVANCED_AVERAGE.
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
					case BTPerformanceCounterType.HOTSPOT_CALLCOUNT:
					case BTPerformanceCounterType.PHP_MAX_REQUEST_MEMORY_SIZE:
					case BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME:
					case BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME:
					case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME:
					case BTPerformanceCounterType.HEAP_ALLOCATIONS:
					case BTPerformanceCounterType.TIME_SPENT_OWNING_RESOURCE:
					case BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_RESOURCE:
					case BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_THREAD_POOL:
					case BTPerformanceCounterType.TIME_SPENT_RUNNING_ON_THREAD_POOL:
					case BTPerformanceCounterType.TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE:
					case BTPerformanceCounterType.TIME_SPENT_EVALUATING_ANALYTICS_METHODS:
					case BTPerformanceCounterType.TIME_SPENT_COLLECTING_ANALYTICS_AUTO_DATA:
						return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

					// Per-minute rates, traced for CALLS_PER_MIN: aggregator SUM (from
					// getMetricAggregatorType), time rollup AVERAGE, cluster rollup COLLECTIVE and
					// hole handling RATE_COUNTER.
					case BTPerformanceCounterType.CALLS_PER_MIN:
					case BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN:
					case BTPerformanceCounterType.ERRORS_PER_MIN:
					case BTPerformanceCounterType.END_TO_END_MESSAGES_RATE:
					case BTPerformanceCounterType.HTTP_ERRORS_PER_MIN:
					case BTPerformanceCounterType.EXCEPTIONS_PER_MIN:
					case BTPerformanceCounterType.ERROR_PAGE_REDIRECTS_PER_MIN:
					case BTPerformanceCounterType.NUM_END_TO_END_COUNT:
						return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.RATE_COUNTER);

					// Counts such as SLA violations, stalls, socket reads and writes and
					// slow-latency counts get a SUM time rollup and are combined across nodes;
					// every type in this group has aggregator SUM.
					case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA:
					case BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA:
					case BTPerformanceCounterType.NUMBER_OF_STALLS:
					case BTPerformanceCounterType.NUMBER_OF_SLOW_END_TO_END_MESSAGES:
					case BTPerformanceCounterType.EUM_SLOW:
					case BTPerformanceCounterType.EUM_VSLOW:
					case BTPerformanceCounterType.SOCKET_READ_COUNT:
					case BTPerformanceCounterType.SOCKET_READ_TIME:
					case BTPerformanceCounterType.SOCKET_READ_BYTES:
					case BTPerformanceCounterType.SOCKET_WRITE_COUNT:
					case BTPerformanceCounterType.SOCKET_WRITE_TIME:
					case BTPerformanceCounterType.SOCKET_WRITE_BYTES:
					case BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT:
					case BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT:
					case BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT:
						return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER);

					// Disk and network byte totals, CUSTOM_SUM and the hotspot snapshot counts
					// also get a SUM time rollup and aggregator SUM, but stay per node
					// (INDIVIDUAL) instead of being combined.
					case BTPerformanceCounterType.NETWORK_BYTES_READ:
					case BTPerformanceCounterType.DISK_BYTES_WRITTEN:
					case BTPerformanceCounterType.NETWORK_BYTES_WRITTEN:
					case BTPerformanceCounterType.DISK_BYTES_READ:
					case BTPerformanceCounterType.CUSTOM_SUM:
					case BTPerformanceCounterType.HOTSPOT_SNAP_COUNT:
					case BTPerformanceCounterType.HOTSPOT_SNAP_SENT_COUNT:
					case BTPerformanceCounterType.HOTSPOT_SNAP_DROP_COUNT:
						return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

					// Size and count snapshots take the CURRENT time rollup. Their aggregator is
					// AVERAGE, except GROWTH_FACTOR, which gets OBSERVATION.
					case BTPerformanceCounterType.SHALLOW_SIZE:
					case BTPerformanceCounterType.INSTANCE_COUNT:
					case BTPerformanceCounterType.DEEP_SIZE:
					case BTPerformanceCounterType.GROWTH_FACTOR:
					case BTPerformanceCounterType.COLLECTION_SIZE:
						return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.CURRENT, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

				}



			}
			// A new BTPerformanceCounterType that is added only to getMetricAggregatorType lands
			// here.
			throw new System.ArgumentException("Cannot generate Metric Identifier for unknown type [" + counterType + "]");
		}

		/// <summary>
		/// Chooses how raw values of a business-transaction counter are aggregated. Most averages
		/// map to AVERAGE, and three response or latency types map to ADVANCED_AVERAGE. Rates,
		/// counts and byte totals map to SUM, GROWTH_FACTOR to OBSERVATION and
		/// PERCENTILE_RESPONSE_TIME to PERCENTILE.
		/// </summary>
		public static MetricAggregatorType? getMetricAggregatorType(BTPerformanceCounterType? counterType)
		{
			if (counterType != null)
			{
				switch (counterType)
				{
                    case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME:
					case BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS:
					case BTPerformanceCounterType.AVERAGE_CPU_USED:
					case BTPerformanceCounterType.AVERAGE_WAIT_TIME:
					case BTPerformanceCounterType.AVERAGE_BLOCK_TIME:
					// These size and instance-count types aggregate as AVERAGE even though
					// generateMetricIdentifier gives them a CURRENT time rollup.
					case BTPerformanceCounterType.SHALLOW_SIZE:
					case BTPerformanceCounterType.INSTANCE_COUNT:
					case BTPerformanceCounterType.DEEP_SIZE:
					case BTPerformanceCounterType.COLLECTION_SIZE:
					case BTPerformanceCounterType.CUSTOM_AVERAGE:
					case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY:
					case BTPerformanceCounterType.NORMAL_ART:
					case BTPerformanceCounterType.EUM_RENDERTIME:
					case BTPerformanceCounterType.EUM_NETWORK_ART:
					case BTPerformanceCounterType.EUM_DOWNLOAD_TIME:
					case BTPerformanceCounterType.EUM_DOWNLOAD_SIZE:
					case BTPerformanceCounterType.CONTENT_LENGTH:
					case BTPerformanceCounterType.HOTSPOT_CALLCOUNT:
					case BTPerformanceCounterType.PHP_MAX_REQUEST_MEMORY_SIZE:
					case BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME:
					case BTPerformanceCounterType.HEAP_ALLOCATIONS:
					case BTPerformanceCounterType.TIME_SPENT_OWNING_RESOURCE:
					case BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_RESOURCE:
					case BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_THREAD_POOL:
					case BTPerformanceCounterType.TIME_SPENT_RUNNING_ON_THREAD_POOL:
					case BTPerformanceCounterType.TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE:
					case BTPerformanceCounterType.TIME_SPENT_EVALUATING_ANALYTICS_METHODS:
					case BTPerformanceCounterType.TIME_SPENT_COLLECTING_ANALYTICS_AUTO_DATA:
						return MetricAggregatorType.AVERAGE;

					case BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME:
					case BTPerformanceCounterType.EUM_EUART:
					case BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME:
						return MetricAggregatorType.ADVANCED_AVERAGE;

					// Per-minute rates share the SUM group with plain counts. What sets them apart
					// is the AVERAGE time rollup and RATE_COUNTER hole handling chosen in
					// generateMetricIdentifier.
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
						return MetricAggregatorType.SUM;

					case BTPerformanceCounterType.GROWTH_FACTOR:
						return MetricAggregatorType.OBSERVATION;

					case BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME:
						return MetricAggregatorType.PERCENTILE;
				}
			}
			// Null input and any type not listed above both end here. Because each
			// generateMetricIdentifier overload calls this first, this is the exception its
			// callers see for such types.
			throw new System.ArgumentException("Cannot get aggregator type for unknown type [" + counterType + "]");
		}

        /// <summary>
        /// Info-point counterpart, protected internal, so it can be reached from this assembly and
        /// from derived classes. AVERAGE_RESPONSE_TIME and AVERAGE_CPU_USED map to AVERAGE, while
        /// both the per-minute and the total call and error counts map to SUM.
        /// </summary>
        protected internal static MetricAggregatorType? getMetricAggregatorType(InfoPointPerformanceCounterType? counterType)
        {
            if (counterType != null)
            {
                switch (counterType)
                {
                    case InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                        return MetricAggregatorType.AVERAGE;
                    case InfoPointPerformanceCounterType.CALLS_PER_MIN:
                    case InfoPointPerformanceCounterType.NUMBER_OF_CALLS:
                    case InfoPointPerformanceCounterType.ERRORS_PER_MIN:
                    case InfoPointPerformanceCounterType.NUMBER_OF_ERRORS:
                        return MetricAggregatorType.SUM;
                    case InfoPointPerformanceCounterType.AVERAGE_CPU_USED:
                        return MetricAggregatorType.AVERAGE;
                }
            }
            throw new System.ArgumentException("Cannot get aggregator type for unknown type [" + counterType + "]");
        }

        /// <summary>
        /// Custom info points have only two kinds, each mapped to the aggregator of the same name.
        /// </summary>
        protected internal static MetricAggregatorType? getMetricAggregatorType(CustomInfoPointPerformanceCounterType? counterType)
        {
            if (counterType != null)
            {
                switch (counterType)
                {
                    case CustomInfoPointPerformanceCounterType.SUM:
                        return MetricAggregatorType.SUM;
                    case CustomInfoPointPerformanceCounterType.AVERAGE:
                        return MetricAggregatorType.AVERAGE;
                }
            }
            throw new System.ArgumentException("Cannot get aggregator type for unknown type [" + counterType + "]");
        }


        /// <summary>
        /// As in the business-transaction mapping, info-point averages (response time and CPU)
        /// stay per node, while calls and errors are combined across nodes.
        /// </summary>
        public static AgentRawMetricIdentifier generateMetricIdentifier(string metricName, InfoPointPerformanceCounterType? counterType)
        {
            // Throws first for a null or unlisted type, as in the business-transaction overload.
            MetricAggregatorType? aggregatorType = getMetricAggregatorType(counterType);
            if (counterType != null)
            {
                switch (counterType)
                {
                    case InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

                    // CALLS_PER_MIN yields aggregator SUM, time rollup AVERAGE, COLLECTIVE and
                    // RATE_COUNTER, the same settings as the business-transaction CALLS_PER_MIN.
                    case InfoPointPerformanceCounterType.CALLS_PER_MIN:
                    case InfoPointPerformanceCounterType.ERRORS_PER_MIN:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.RATE_COUNTER);

                    // The totals differ from the per-minute pair only in a SUM time rollup and
                    // REGULAR_COUNTER hole handling. Their aggregator (SUM) and cluster rollup
                    // stay the same.
                    case InfoPointPerformanceCounterType.NUMBER_OF_CALLS:
                    case InfoPointPerformanceCounterType.NUMBER_OF_ERRORS:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER);

                    case InfoPointPerformanceCounterType.AVERAGE_CPU_USED:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

                }
            }
            throw new System.ArgumentException("Cannot generate Metric Identifier for unknown type [" + counterType + "]");
        }

        /// <summary>
        /// SUM becomes aggregator SUM, time rollup SUM and COLLECTIVE. AVERAGE becomes aggregator
        /// AVERAGE, time rollup AVERAGE and INDIVIDUAL. Both use REGULAR_COUNTER hole handling.
        /// </summary>
        public static AgentRawMetricIdentifier generateMetricIdentifier(string metricName, CustomInfoPointPerformanceCounterType? counterType)
        {
            MetricAggregatorType? aggregatorType = getMetricAggregatorType(counterType);

            if (counterType != null)
            {
                switch (counterType)
                {
                    case CustomInfoPointPerformanceCounterType.SUM:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.SUM, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER);
                    case CustomInfoPointPerformanceCounterType.AVERAGE:
                        return new AgentRawMetricIdentifier(metricName, aggregatorType, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);

                }
            }
            throw new System.ArgumentException("Cannot generate Metric Identifier for unknown type [" + counterType + "]");
        }
    }

}
