namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	/// <summary>
	/// Settings handed to an instance counter when it is configured.
	/// </summary>
	public class InstanceCounterConfig
	{
	}
}
