/*
 * Whether an agent is enabled or disabled.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{
	public enum AgentState
	{
		ENABLED,
		DISABLED
	}

}
