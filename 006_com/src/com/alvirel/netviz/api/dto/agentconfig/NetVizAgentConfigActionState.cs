/*
 * The state of a config action: pending, in progress, success or failure.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{
	public enum NetVizAgentConfigActionState
	{
		PENDING,
		FAILURE,
		SUCCESS,
		INPROGRESS
	}

}
