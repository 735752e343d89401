using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	/// <summary>
	/// Mode in which DMM runs; an unset field reads as Kpi.
	/// </summary>
	internal enum DMMode
	{
		[pb::OriginalName("KPI")] Kpi = 0,
		[pb::OriginalName("DIAGNOSTIC")] Diagnostic = 1,
		[pb::OriginalName("ADVANCED")] Advanced = 2,
	}
}
