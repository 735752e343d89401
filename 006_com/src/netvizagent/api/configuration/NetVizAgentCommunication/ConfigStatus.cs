/*
 * A protobuf config status. Zero is in progress, so a default value reads as in progress.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum ConfigStatus
	{
		[pb::OriginalName("INPROGRESS")] Inprogress = 0,
		[pb::OriginalName("FAILURE")] Failure = 1,
		[pb::OriginalName("SUCCESS")] Success = 2,
	}
	
}
