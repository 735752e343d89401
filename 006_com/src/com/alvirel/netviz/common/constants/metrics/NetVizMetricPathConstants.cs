/*
 * Holds format strings for pipe-separated metric paths under the ADVANCED_NETWORK root, with {n}
 * slots to be filled through string.Format. The groups cover flows, hosts, agents, interfaces,
 * packet capture and network elements, and each group has either a full-path pattern or a prefix
 * pattern, or both.
 */
namespace com.alvirel.netviz.common.constants.metrics
{
    internal class NetVizMetricPathConstants
    {

		public const string FLOWGROUP_METRIC_PATTERN = "ADVANCED_NETWORK|Flows|NL-{0}|FG-{1}|{2}";
		public const string UNMAPPED_FLOWGROUP_METRIC_PATTERN = "ADVANCED_NETWORK|Flows|FG-{0}|{1}";
		public const string NETWORKLINK_METRIC_PATTERN = "ADVANCED_NETWORK|Flows|NL-{0}|{1}";
		public const string NODE_LEVEL_METRIC_PATTERN = "ADVANCED_NETWORK|Flows|{0}";

		/// <summary>
		/// The category patterns end with a pipe and leave out the final metric name, so each gives
		/// a prefix that every full path in its group starts with.
		/// </summary>
		public const string FLOWGROUP_METRIC_CATEGORY_PATTERN = "ADVANCED_NETWORK|Flows|NL-{0}|FG-{1}|";
		public const string UNMAPPED_FLOWGROUP_CATEGORY_PATTERN = "ADVANCED_NETWORK|Flows|FG-{0}|";
		public const string NETWORKLINK_METRIC_CATEGORY_PATTERN = "ADVANCED_NETWORK|Flows|NL-{0}|";
		public const string FLOWS_METRIC_PATTERN = "ADVANCED_NETWORK|Flows|{0}";
		public const string FLOWS_METRIC_PREFIX = "ADVANCED_NETWORK|Flows|";
		/// <summary>
		/// Example: the arguments a, b, 80, 6, X and Y yield
		/// ADVANCED_NETWORK|Flows|src-a;dst-b;dport-80;proto-6|X|Y.
		/// </summary>
		public const string NONAPP_FLOWGROUP_CATEGORY_PATTERN = "ADVANCED_NETWORK|Flows|src-{0};dst-{1};dport-{2};proto-{3}|{4}|{5}";


		public const string HOST_METRIC_CATEGORY_PATTERN = "ADVANCED_NETWORK|Host|{0}|{1}";
		public const string HOST_METRIC_PATTERN = "ADVANCED_NETWORK|Host|{0}";
		public const string HOST_METRIC_PREFIX = "ADVANCED_NETWORK|Host|";
		/// <summary>
		/// These patterns have no root; they only join two or three given parts with pipes.
		/// </summary>
		public const string METRIC_CATEGORY_PATTERN = "{0}|{1}|{2}";
		public const string METRIC_PATTERN = "{0}|{1}";
		public const string SOCKET_METRIC_PATTERN = "ADVANCED_NETWORK|Host|Socket|{0}";
		public const string TORLELIN_NETAGENT_METRIC_PATTERN = "ADVANCED_NETWORK|Host|torlelin-netagent|{0}";

		public const string AGENT_METRIC_PATTERN = "ADVANCED_NETWORK|Agent|{0}";
		public const string AGENT_METRIC_PREFIX = "ADVANCED_NETWORK|Agent|";

		public const string INTERFACE_METRIC_PATTERN = "ADVANCED_NETWORK|Host|Interface|{0}";

		public const string PCAP_METRIC_PATTERN = "ADVANCED_NETWORK|Host|PCAP|Interface|{0}";

		public const string NETWORK_ELEMENT_METRIC_PATTERN = "Custom Metrics|F5 Monitor|virtual|{0}|{1}";
		public const string NETWORK_ELEMENT_TCP_METRIC_PATTERN = "Custom Metrics|F5 Monitor|virtual|{0}|Members|tcp|{1}";
		public const string NETWORK_ELEMENT_HTTP_METRIC_PATTERN = "Custom Metrics|F5 Monitor|virtual|{0}|Members|http|{1}";
		/// <summary>
		/// string.Format copies the literal asterisks and brackets unchanged; only {0} and {1} are
		/// replaced.
		/// </summary>
		public const string NETWORK_ELEMENT_POOL_METRIC_PATTERN = "Custom Metrics|F5 Monitor|Pools|*[{0}]|Members|*|{1}";
	}

}
