/*
 * Holds the names and keys used to build ADVANCED_NETWORK metric paths: the monitor name and its
 * display name, the section names, the flow-group and link keys, and the TCP label with its IP
 * protocol number.
 */
namespace com.alvirel.netviz.common.constants.metrics
{
    internal class NetVizMetricsConstants
    {
		public const string NETVIZ_MONITOR_NAME = "ADVANCED_NETWORK";
		public const string NETVIZ_MONITOR_DISPLAY_NAME = "Advanced Network";
		public const string FLOWS = "Flows";
		public const string HOST = "Host";
		public const string AGENT = "Agent";
		public const string FLOWGROUP_KEY = "FG";
		public const string NETLINK_KEY = "NL";
		public const string TCP_PROTOCOL = "TCP";
		public const string TCP_PROTOCOL_VALUE = "6";
		/// <summary>
		/// Uses the same layout as the flow-group segment of the flows path pattern, without the
		/// root or the trailing parts.
		/// </summary>
		public const string FLOWGROUP_DISPLAY_FORMAT = "src-{0};dst-{1};dport-{2};proto-{3}";
	}

}
