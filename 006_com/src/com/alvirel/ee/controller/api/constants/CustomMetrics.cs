/*
 * Holds three top-level metric group names: custom metrics, performance counters and cluster agent
 * availability.
 */
namespace com.alvirel.ee.controller.api.constants
{
	internal class CustomMetrics
	{
		public const string CUSTOM_METRICS = "Custom Metrics";
		public const string PERF_MON_METRICS = "Performance Counters";
		public const string CLUSTER_AGENT_AVAILABILITY = "Cluster Agent";
	}

}
