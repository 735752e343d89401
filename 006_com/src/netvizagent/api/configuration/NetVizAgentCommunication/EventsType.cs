/*
 * A protobuf event type with a single value, zero, for a plain event.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	internal enum EventsType
	{
		[pb::OriginalName("ET_EVENT")] EtEvent = 0,
	}
}
