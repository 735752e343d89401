/*
 * The kinds of config action, used as keys of the request's action map.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{
	public enum NetVizAgentConfigActionType
	{
		STATECHANGE,
		DMMCHANGE,
		PCAP_TRIGGER,
		PCAP_SETTINGS,
		REGISTRATION_RESPONSE,
		DELETE,
	}
}
