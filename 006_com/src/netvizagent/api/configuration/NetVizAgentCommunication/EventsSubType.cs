/*
 * A protobuf event subtype, where zero marks uninitialized, followed by the network and pcap
 * subtypes.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	internal enum EventsSubType
	{
		[pb::OriginalName("EST_UNINITIALIZED")] EstUninitialized = 0,
		[pb::OriginalName("EST_NETWORK")] EstNetwork = 1,
		[pb::OriginalName("EST_PCAP")] EstPcap = 2
	}
}
