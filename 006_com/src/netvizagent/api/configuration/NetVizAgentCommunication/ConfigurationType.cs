/*
 * Protobuf configuration kinds. Zero is DMM, so a default value selects DMM rather than none.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum ConfigurationType
	{
		[pb::OriginalName("DMM")] Dmm = 0,
		[pb::OriginalName("STATE")] State = 1,
		[pb::OriginalName("PCAP")] Pcap = 2,
		[pb::OriginalName("AGENTID")] Agentid = 3,
	}
	
}
