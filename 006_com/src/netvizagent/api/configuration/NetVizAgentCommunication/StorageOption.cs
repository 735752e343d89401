/*
 * A protobuf storage choice, local or remote, with a dummy zero so the default value is neither.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum StorageOption
	{
		[pb::OriginalName("SO_DUMMY_FIELD")] SoDummyField = 0,
		[pb::OriginalName("LOCAL")] Local = 1,
		[pb::OriginalName("REMOTE")] Remote = 2,
	}
	
}
