namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// Marks the services the agent kernel starts and looks up by type.
	/// </summary>
	public interface IAgentService
	{
	}
}
