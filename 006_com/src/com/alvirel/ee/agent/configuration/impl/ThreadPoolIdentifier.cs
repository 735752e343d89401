/*
 * Declares the string labels that the scheduler manager passes as pool names when it asks the
 * factory for a pool; AgentSchedulerManagerInstance inherits this class so it can use them without
 * qualification.
 */
namespace com.alvirel.ee.agent.configuration.impl
{
	/// <summary>
	/// Class holds most distinctive labels, intended to be shown in thread dumps.
	/// </summary>
	internal class ThreadPoolIdentifier
	{
		/// <summary>
		/// Each label below repeats one of these prefixes as literal text instead of concatenating
		/// it, so changing a prefix here does not change those labels.
		/// </summary>
		public const string THREAD_PREFIX = "AD Thread-";
		public const string POOL_PREFIX = "AD Thread Pool-";
		/// <summary>
		/// Names the pool that init also hands out for bt registration and outlier evaluation, so
		/// BT_REGISTRY and OUTLIER_EVALUATOR do not name separate pools there.
		/// </summary>
		public const string GLOBAL_POOL = "AD Thread Pool-Global";
		public const string CSS_POOL = "AD Thread Pool-CSS";
		public const string COALESCABLE_SAMPLER = "AD Thread Pool-Coalescable_CS_Scheduler";
		public const string CGG_POOL = "AD Thread Pool-CGG";
		public const string SNAPSHOT_REPORTER = "AD Thread-Snapshot Reporter";
		public const string REQUEST_SEGMENT_DATA_REPORTER = "AD Thread-Request Segment Data Reporter";
		public const string BT_REGISTRY = "AD Thread-BT Registration";
		public const string METRIC_REPORTER = "AD Thread-Metric Reporter";
		public const string HOTSPOT_PROCESSOR = "AD Thread-Hotspot Processor";
		public const string METRIC_AGGREGATOR = "AD Thread-Metric Aggregator";
		public const string OUTLIER_EVALUATOR = "AD Thread-Outlier Session Evaluator";
		public const string AGENT_WATCH_DOG = "AD Thread-Config Poller";
		public const string TRANSIENT_EVENT_CHANNEL = "AD Thread-Transient Event Channel Poller";
		public const string TOP_BACKENDS_PROCESSOR = "AD Thread-Top Backends Processor";
		public const string PROXY_PREFIX = "AD Thread Pool-Proxy";
		// Defining names of Proxy's thread pools
		public const string PROXY_ASYNC_MSG_POOL = "AD Thread Pool-ProxyAsyncMsg";
		public const string PROXY_ASYNC_REQ_POOL = "AD Thread Pool-ProxyAsyncReq";
		public const string BCI_TRANSFORM_PROCESSOR = "AD Thread-BCI Transform Processor";
		public const string PROXY_CONTROL_REQ_POOL = "AD Thread Pool-ProxyControlReq";
		/// <summary>
		/// Ends with a hyphen, unlike the other labels, and is passed as the name for each cloud
		/// instance id pool.
		/// </summary>
		public const string CLOUD_INSTANCE_ID_GETTER = "AD Cloud Instance Id Getter-";
		public const string PROXY_SHUTDOWN_REQ_POOL = "AD Thread Pool-ProxyShutdownReq";
		public const string HOSTNAME_REQUEST_SCHEDULER = "AD Thread-Hostname Request Scheduler";
	}
}
