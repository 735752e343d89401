/*
 * A protobuf capture action. Zero is a dummy entry, so the enum's default value is not a real
 * action; real actions start at 1.
 */
using pb = global::Google.Protobuf.Reflection;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	public enum CaptureAction
	{
		[pb::OriginalName("CA_DUMMY_FIELD")] CaDummyField = 0,
		[pb::OriginalName("START")] Start = 1,
		[pb::OriginalName("CANCEL")] Cancel = 2,
		[pb::OriginalName("STATUS")] Status = 3,
	}
	
}
