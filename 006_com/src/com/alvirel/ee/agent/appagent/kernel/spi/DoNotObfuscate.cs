namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// Marks types whose names and members are looked up by name and so must keep them.
	/// </summary>
	public interface DoNotObfuscate
	{
	}
}
