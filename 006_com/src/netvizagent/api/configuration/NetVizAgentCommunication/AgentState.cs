/*
 * A protobuf agent state, where OriginalName keeps each schema name and the numbers are the
 * encoded values.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum AgentState
	{
		[pb::OriginalName("ENABLED")] Enabled = 0,
		[pb::OriginalName("DISABLED")] Disabled = 1,
	}
	
}
