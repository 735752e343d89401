/*
 * A protobuf event severity, rising from info through warn and err to crit. A dummy zero means a
 * default value carries no severity.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum EventsSeverity
	{
		[pb::OriginalName("ES_DUMMY_FIELD")] EsDummyField = 0,
		[pb::OriginalName("ES_INFO")] EsInfo = 1,
		[pb::OriginalName("ES_WARN")] EsWarn = 2,
		[pb::OriginalName("ES_ERR")] EsErr = 3,
		[pb::OriginalName("ES_CRIT")] EsCrit = 4,
	}
	
}
