/*
 * A protobuf entity kind: application, component or unresolved. A dummy zero means the default
 * value names no real entity.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	internal enum EntityType
	{
		[pb::OriginalName("ET_DUMMY_FIELD")] EtDummyField = 0,
		[pb::OriginalName("ET_APPLICATION")] EtApplication = 1,
		[pb::OriginalName("ET_COMPONENT")] EtComponent = 2,
		[pb::OriginalName("ET_UNRESOLVED")] EtUnresolved = 3,
	}
	
}
