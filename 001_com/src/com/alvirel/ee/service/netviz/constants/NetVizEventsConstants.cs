/*
 * String constants for building NetViz event text. FLOW_TUPLE_FORMAT takes source, destination,
 * source port and destination port as placeholders 0 to 3.
 */
namespace com.alvirel.ee.service.netviz.constants
{
	public class NetVizEventsConstants
	{
		public const string NETVIZ_FLOW_KEY = "Flow";
		public const string NETVIZ_EVENT_KV_SEPARATOR = "-";
		public const string FLOW_TUPLE_FORMAT = "src {0} dest {1} srcPort {2} destPort {3}";
		public const string SPACE = " ";
		public const string AMPERSAND = "&";
		public const string QUESTIONMARK = "?";
		public const string EVENT_DESCRIPTION_KEY = "description";
	}
}
