namespace com.alvirel.netviz.api.dto.agentconfig
{
	internal enum AgentState
	{
		ENABLED,
		DISABLED
	}

}
