/*
 * The protobuf counterpart of the three mode levels, where zero, KPI, is the default value.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	internal enum DMode
	{
		[pb::OriginalName("KPI")] Kpi = 0,
		[pb::OriginalName("DIAGNOSTIC")] Diagnostic = 1,
		[pb::OriginalName("ADVANCED")] Advanced = 2,
	}
	
}
