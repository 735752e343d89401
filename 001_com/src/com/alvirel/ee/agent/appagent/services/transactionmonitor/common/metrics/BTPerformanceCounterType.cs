/*
 * Lists the BT performance counter kinds, from call rates and response times to resource, socket,
 * end-to-end latency and analytics timing counters.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	/// <summary>
	/// Members take underlying values 0, 1, 2 and so on in declaration order, so inserting one
	/// mid-list shifts the number of every later member.
	/// </summary>
	public enum BTPerformanceCounterType {
		CALLS_PER_MIN,
		AVERAGE_RESPONSE_TIME,
		AVERAGE_RESPONSE_TIME_IN_NANOS,
		ADVANCED_AVERAGE_RESPONSE_TIME,
		INFRASTRUCTURE_ERRORS_PER_MIN,
		ERRORS_PER_MIN,
		TRANSACTIONS_VIOLATING_WARNING_SLA,
		TRANSACTIONS_VIOLATING_CRITICAL_SLA,
		NUMBER_OF_STALLS,
		AVERAGE_CPU_USED,
		AVERAGE_WAIT_TIME,
		AVERAGE_BLOCK_TIME,
		NETWORK_BYTES_READ,
		DISK_BYTES_WRITTEN,
		NETWORK_BYTES_WRITTEN,
		DISK_BYTES_READ,
		SHALLOW_SIZE,
		INSTANCE_COUNT,
		DEEP_SIZE,
		GROWTH_FACTOR,
		COLLECTION_SIZE,
		CUSTOM_AVERAGE,
		CUSTOM_SUM,
		AVERAGE_END_TO_END_LATENCY,
		NUMBER_OF_SLOW_END_TO_END_MESSAGES,
		END_TO_END_MESSAGES_RATE,

        /// <summary>
        /// EUM_ members are end-user counters, grouped after NORMAL_ART.
        /// </summary>
        NORMAL_ART,
		EUM_EUART,
		EUM_SLOW,
		EUM_VSLOW,
		EUM_RENDERTIME,
		EUM_NETWORK_ART,
		EUM_DOWNLOAD_TIME,
		EUM_DOWNLOAD_SIZE,

        CONTENT_LENGTH,
		HOTSPOT_CALLCOUNT,

        HOTSPOT_SNAP_COUNT,
		HOTSPOT_SNAP_SENT_COUNT,
		HOTSPOT_SNAP_DROP_COUNT,

        HTTP_ERRORS_PER_MIN,
		EXCEPTIONS_PER_MIN,
		ERROR_PAGE_REDIRECTS_PER_MIN,

        PHP_MAX_REQUEST_MEMORY_SIZE,

        PERCENTILE_RESPONSE_TIME,

        /// <summary>
        /// Socket counters come in read and write triples of count, time and bytes.
        /// </summary>
        SOCKET_READ_COUNT,
		SOCKET_READ_TIME,
		SOCKET_READ_BYTES,
		SOCKET_WRITE_COUNT,
		SOCKET_WRITE_TIME,
		SOCKET_WRITE_BYTES,

        AVERAGE_ASYNC_PROCESSING_TIME,

        /// <summary>
        /// This is a separate member from AVERAGE_END_TO_END_LATENCY above.
        /// </summary>
        AVERAGE_END_TO_END_LATENCY_TIME,
		SLOW_END_TO_END_LATENCY_COUNT,
		VERY_SLOW_END_TO_END_LATENCY_COUNT,
		STALL_END_TO_END_LATENCY_COUNT,
		NUM_END_TO_END_COUNT,
        /// <summary>
        /// The TIME_SPENT_ group covers resource, thread-pool and analytics time.
        /// </summary>
        HEAP_ALLOCATIONS,
        TIME_SPENT_OWNING_RESOURCE,
        TIME_SPENT_WAITING_FOR_RESOURCE,
        TIME_SPENT_WAITING_FOR_THREAD_POOL,
        TIME_SPENT_RUNNING_ON_THREAD_POOL,
        TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE,
        TIME_SPENT_EVALUATING_ANALYTICS_METHODS,
        TIME_SPENT_COLLECTING_ANALYTICS_AUTO_DATA,
        NO_OP
    }
}
