/*
 * Maps each BTPerformanceCounterType to the display name used as a performance counter's name. The
 * static constructor fills one map before any member is used. It hands that map to the agent
 * delegate partway through. getID and buildBTPerformanceCounter read the finished map to label
 * counters, and BTPerformanceCounter.createPerformanceCounter calls getID with its own type.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	
	internal class BTPerformanceCounterTypeHelper
	{
		/// <summary>
		/// Filled only in the static constructor, and read afterwards through get.
		/// </summary>
		private static readonly ADMap<BTPerformanceCounterType, string> counters;

		/// <summary>
		/// C# runs this once, before the first access to the class, so lookups always see the
		/// filled map.
		/// </summary>
		static BTPerformanceCounterTypeHelper()
		{
			counters = new ADHashMap<BTPerformanceCounterType, string>();
			counters.put(BTPerformanceCounterType.CALLS_PER_MIN, "Calls per Minute");
			counters.put(BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, "Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME, "Percentile Response Time (ms)");
			counters.put(BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, "Average Response Time (ns)");
			// ADVANCED_AVERAGE_RESPONSE_TIME reuses AVERAGE_RESPONSE_TIME's name, so those two
			// types give counters with the same name. Only the type passed alongside the name
			// tells them apart.
			counters.put(BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME, "Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.ERRORS_PER_MIN, "Errors per Minute");
			counters.put(BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN, "Infrastructure Errors per Minute");
			counters.put(BTPerformanceCounterType.EXCEPTIONS_PER_MIN, "Exceptions per Minute");
			counters.put(BTPerformanceCounterType.HTTP_ERRORS_PER_MIN, "HTTP Error Codes per Minute");
			counters.put(BTPerformanceCounterType.ERROR_PAGE_REDIRECTS_PER_MIN, "Error Page Redirects per Minute");
			counters.put(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA, "Number of Slow Calls");
			counters.put(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA, "Number of Very Slow Calls");
			counters.put(BTPerformanceCounterType.NUMBER_OF_STALLS, "Stall Count");
			counters.put(BTPerformanceCounterType.AVERAGE_CPU_USED, "Average CPU Used (ms)");
			counters.put(BTPerformanceCounterType.AVERAGE_BLOCK_TIME, "Average Block Time (ms)");
			counters.put(BTPerformanceCounterType.AVERAGE_WAIT_TIME, "Average Wait Time (ms)");
			counters.put(BTPerformanceCounterType.NETWORK_BYTES_READ, "Network I/O Bytes Read");
			counters.put(BTPerformanceCounterType.DISK_BYTES_WRITTEN, "Disk I/O Bytes Written");
			counters.put(BTPerformanceCounterType.NETWORK_BYTES_WRITTEN, "Network I/O Bytes Written");
			counters.put(BTPerformanceCounterType.DISK_BYTES_READ, "Disk I/O Bytes Read");
			counters.put(BTPerformanceCounterType.SHALLOW_SIZE, "Shallow Size");
			counters.put(BTPerformanceCounterType.INSTANCE_COUNT, "Instance Count");
			counters.put(BTPerformanceCounterType.DEEP_SIZE, "Deep Size");
			counters.put(BTPerformanceCounterType.GROWTH_FACTOR, "Growth Factor");
			counters.put(BTPerformanceCounterType.COLLECTION_SIZE, "Collection Size");
			counters.put(BTPerformanceCounterType.CUSTOM_AVERAGE, "");
			counters.put(BTPerformanceCounterType.CUSTOM_SUM, "");
			counters.put(BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY, "Average End to End Latency (ms)");
			counters.put(BTPerformanceCounterType.NUMBER_OF_SLOW_END_TO_END_MESSAGES, "Number of Slow End to End Messages");
			counters.put(BTPerformanceCounterType.END_TO_END_MESSAGES_RATE, "End to End Messages per Minute");

			// These entries cover normal and end-user response-time measures, which are recorded
			// under the same business-transaction counters.
			counters.put(BTPerformanceCounterType.NORMAL_ART, "Normal Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.EUM_EUART, "End User Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.EUM_RENDERTIME, "End User Page Render Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.EUM_SLOW, "End User Slow Requests Per Minute");
			counters.put(BTPerformanceCounterType.EUM_NETWORK_ART, "End User Network Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.EUM_DOWNLOAD_TIME, "End User Download Average Response Time (ms)");
			counters.put(BTPerformanceCounterType.EUM_DOWNLOAD_SIZE, "End User Average Download Size (bytes)");
			counters.put(BTPerformanceCounterType.EUM_VSLOW, "End User Very Slow Requests Per Minute");
			counters.put(BTPerformanceCounterType.CONTENT_LENGTH, "Average Request Size (bytes)");

			// These entries cover hotspot, async, end-to-end latency and analytics timing
			// counters, all added before the map is handed to the delegate.
			counters.put(BTPerformanceCounterType.HOTSPOT_CALLCOUNT, "Average Hotspot Interceptor Calls Per Minute");
			counters.put(BTPerformanceCounterType.HOTSPOT_SNAP_COUNT, "Hotspots Collected Per Minute");
			counters.put(BTPerformanceCounterType.HOTSPOT_SNAP_SENT_COUNT, "Hotspots Sent Per Minute");
			counters.put(BTPerformanceCounterType.HOTSPOT_SNAP_DROP_COUNT, "Hotspots Dropped Per Minute");
			counters.put(BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME, "Average Async Processing Time (ms)");
			counters.put(BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME, "Average End-to-end Latency Time (ms)");
			counters.put(BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT, "Number of slow End-to-end Latency Times");
			counters.put(BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT, "Number of very slow End-to-end Latency Times");
			counters.put(BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT, "Number of stalled End-to-end Latency Times");
			counters.put(BTPerformanceCounterType.NUM_END_TO_END_COUNT, "Number of End-to-end Latency Times calculated per Minute");
			counters.put(BTPerformanceCounterType.TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE, "Analytics Stack Trace Capture Time (us)");
			counters.put(BTPerformanceCounterType.TIME_SPENT_EVALUATING_ANALYTICS_METHODS, "Analytics Method Evaluation Time (us)");
			counters.put(BTPerformanceCounterType.TIME_SPENT_COLLECTING_ANALYTICS_AUTO_DATA, "Analytics Data Collection Time (us)");
			// Passes the map object itself while it still lacks the socket and heap entries below.
			// Entries the delegate must have at the moment of this call have to be put above it.
			AgentDelegateFactory.getAgentDelegate().setBTPerfCounters(counters);

			// These socket and heap entries go into the same map after the handoff, and getID
			// still finds them for counter naming.
			counters.put(BTPerformanceCounterType.SOCKET_READ_COUNT, "Socket Reads");
			counters.put(BTPerformanceCounterType.SOCKET_READ_TIME, "Socket Read Time");
			counters.put(BTPerformanceCounterType.SOCKET_READ_BYTES, "Number of bytes read from Socket");
			counters.put(BTPerformanceCounterType.SOCKET_WRITE_COUNT, "Socket Writes");
			counters.put(BTPerformanceCounterType.SOCKET_WRITE_TIME, "Socket Write Time");
			counters.put(BTPerformanceCounterType.SOCKET_WRITE_BYTES, "Number of bytes written to Socket");
			counters.put(BTPerformanceCounterType.HEAP_ALLOCATIONS, "Average number of object allocations");

		}

		/// <summary>
		/// The argument must be non-null, because .Value throws on a null nullable.
		/// </summary>
		private static string get(BTPerformanceCounterType? type)
		{
			return counters.get(type.Value);

		}

		/// <summary>
		/// Returns the display name that becomes the counter name.
		/// BTPerformanceCounter.createPerformanceCounter calls it with the counter's own type.
		/// </summary>
		internal static string getID(BTPerformanceCounterType? type)
		{
			return get(type);
		}

		/// <summary>
		/// Builds the same counter as BTPerformanceCounter.createPerformanceCounter, given a
		/// category path and a type.
		/// </summary>
		public static PerformanceCounter buildBTPerformanceCounter(CategoryNav categoryNav, BTPerformanceCounterType? type)
		{
			return new PerformanceCounter(categoryNav, getID(type));
		}
	}

}
