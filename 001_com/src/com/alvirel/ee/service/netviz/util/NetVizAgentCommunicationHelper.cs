/*
 * Converts plain agent values into protobuf messages of the NetVizAgentCommunication schema and
 * serializes any message to bytes. Source ports feed socketTupleToProto, whose tuples are grouped
 * by socketTupleListToProto and then wrapped with a node id and process id by the first
 * appChannelMessageToProto overload. Server ports take the same route through
 * serverPortsListToProto and the second overload. Signed inputs are cast to the unsigned protobuf
 * fields.
 */
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;
using Google.Protobuf;
using System.Collections.Generic;
using System;

namespace  com.alvirel.ee.service.netviz.util {
	public class NetVizAgentCommunicationHelper {
		
		public static byte[] toByteArray(IMessage message) {
			return message.ToByteArray();
		}
		
		public static NetVizAgentCommunication.SocketTuple socketTupleToProto(int srcIp, int destIp, IEnumerable<int?> srcPorts, int destPort) {
			var portsList = new List<uint>();
			foreach (int? portNumber in srcPorts) {
				// Each nullable port is unwrapped with .Value, so a null entry throws
				// InvalidOperationException, and Convert.ToUInt32 throws OverflowException for a
				// negative port instead of wrapping it.
				portsList.Add(Convert.ToUInt32(portNumber.Value));
			}
			// The IP and destination port casts are unchecked by default, so a negative int keeps
			// its bit pattern: -1 becomes 4294967295.
			return new NetVizAgentCommunication.SocketTuple {
				SrcIP = (uint) srcIp, DstIP = (uint) destIp, SrcPort = {portsList}, DstPort = (uint) destPort
			};
		}
		
		public static NetVizAgentCommunication.SocketTupleList socketTupleListToProto(IEnumerable<NetVizAgentCommunication.SocketTuple> flowGroupTuples) {
			return new NetVizAgentCommunication.SocketTupleList {
				SocketTuple = { flowGroupTuples }
			};
		}
		
		public static NetVizAgentCommunication.AppChannelMessage appChannelMessageToProto(long nodeId, int pId, NetVizAgentCommunication.SocketTupleList flowGroupTupleList) {
			return new NetVizAgentCommunication.AppChannelMessage {
				NodeId = (ulong) nodeId, Pid = (uint) pId, OutSocketTupleList = flowGroupTupleList
			};
		}

		public static NetVizAgentCommunication.AppChannelMessage appChannelMessageToProto(long nodeId, int pId, NetVizAgentCommunication.ServerPortsList serverPortsList) {
			return new NetVizAgentCommunication.AppChannelMessage {
				NodeId = (ulong) nodeId, Pid = (uint) pId, ServerPortsList = serverPortsList
			};
		}
		
		public static NetVizAgentCommunication.ServerPortsList serverPortsListToProto(IEnumerable<int?> ports) {
			var serverPortsList = new List<uint>();
			foreach (int? port in ports) {
				serverPortsList.Add(Convert.ToUInt32(port.Value));
			}
			return new NetVizAgentCommunication.ServerPortsList
			{
				Ports = {serverPortsList}
			};
		}

		public static NetVizAgentCommunication.NetvizMetric netvizMetricToProto(string name, long value, string timeRollup, string clusterRollup, string aggregatorType, string category, string metricPath, long minValue, long maxValue, long count) {
			// Value, bounds and count are cast to ulong in the same unchecked way, so a negative
			// long is reinterpreted rather than rejected.
			return new NetVizAgentCommunication.NetvizMetric {
				Name = name, Value = (ulong) value, Timerollup = timeRollup, Clusterrollup = clusterRollup, Aggregatortype = aggregatorType, Category = category, MetricPath = metricPath, MinValue = (ulong) minValue, MaxValue = (ulong) maxValue, Count = (ulong) count
			};
		}
		
		public NetVizAgentCommunicationHelper() {
		}
	}
}
