/*
 * Builds the pipe-separated metric path strings for network flow metrics and checks that a flow
 * group has usable addresses and a usable port. Link, flow-group and app paths share the
 * ADVANCED_NETWORK|Flows prefix, while host paths are built from the metric's own path, category
 * and name.
 */
using com.alvirel.ee.util.stringop;
using com.alvirel.netviz.api.dto.metadata;
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;

namespace com.alvirel.ee.service.netviz.util {
	public class Utilities {
		
		/// <summary>
		/// Matches a dotted IPv4 address whose four octets each lie between 0 and 255, anchored at
		/// both ends, so host names or trailing text are rejected.
		/// </summary>
		private static readonly StringRegexOperations.Pattern IP_PATTERN = StringRegexOperations.Pattern.compile("^([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])\\.([01]?\\d\\d?|2[0-4]\\d|25[0-5])$");
		private const string FORWARD_SLASH = "/";
		private const string ZERO_IP = "0.0.0.0";
	
		public virtual string[] parseIpAddress(string hostNameIpAddressIdentifier) {
			const int MAX_TOKENS = 2;
			
			// Splits on the forward slash, passing a token limit of two.
			return StringOperations.splitWrapper(hostNameIpAddressIdentifier, FORWARD_SLASH, MAX_TOKENS);
		}
	
		public virtual string getFlowGroupMetricPath(long? linkId, long? flowGroupId, string metric) {
			if(linkId != null) {
				// For example linkId 3, flowGroupId 7 and metric Bytes give
				// ADVANCED_NETWORK|Flows|NL-3|FG-7|Bytes; with a null linkId the NL segment is
				// left out.
				return string.Format("ADVANCED_NETWORK|Flows|NL-{0}|FG-{1}|{2}", linkId.ToString(), flowGroupId.ToString(), metric);
			}
			return string.Format("ADVANCED_NETWORK|Flows|FG-{0}|{1}", flowGroupId.ToString(), metric);
		}
	
		public virtual string getLinkMetricPath(long? linkId, string metric) {
			return string.Format("ADVANCED_NETWORK|Flows|NL-{0}|{1}", linkId.ToString(), metric);
		}
	
		public virtual string getAppMetricPath(string metric) {
			return string.Format("ADVANCED_NETWORK|Flows|{0}", metric);
		}
		
		public virtual string getHostMetricPath(NetVizAgentCommunication.NetvizMetric metric) {
			var category = metric.Category;
			// A null or empty category drops that segment, giving MetricPath|Name instead of
			// MetricPath|Category|Name.
			return category != null && 0 < category.Length ? string.Format("{0}|{1}|{2}", metric.MetricPath, category, metric.Name) : string.Format("{0}|{1}", metric.MetricPath, metric.Name);
		}
	
		public virtual string getNonAppFlowGroupMetricPath(FlowGroup flowGroup, string category, string name) {
			const string protocol = "6";
			const string counterProtocol = "TCP";
			
			// A flow whose protocol is "6" is labelled TCP, and any other protocol keeps its own
			// label.
			string flowString = flowGroup.getProtocol().Equals(protocol) ? counterProtocol : System.Convert.ToString(flowGroup.getProtocol());

			return string.Format("ADVANCED_NETWORK|Flows|src-{0};dst-{1};dport-{2};proto-{3}|{4}|{5}", flowGroup.getSrcIP(), flowGroup.getDestIP(), System.Convert.ToString(flowGroup.getDestPort()), flowString, category, name);
		}
	
		public virtual bool isValidFlowGroup(FlowGroup flowGroup) {
			return isValidIp(flowGroup.getSrcIP()) && isValidIp(flowGroup.getDestIP()) && isValidPort(flowGroup.getDestPort());
		}
	
		private bool isValidIp(string ipAddress) {
			return IP_PATTERN.matcher(ipAddress).matches() && !ipAddress.Equals(ZERO_IP);
		}
	
		private bool isValidPort(long port) {
			// Accepts ports 0 through 65535 inclusive.
			return 0L <= port && !(65535L < port);
		}
		
		public static readonly string lineSeparator = System.Environment.GetEnvironmentVariable("line.separator");

	}
	
}
