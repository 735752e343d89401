namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// What configuration listeners are registered as; IServiceConfigListener adds the calls that
	/// deliver the configuration.
	/// </summary>
	public interface IServiceConfigListenerBase
	{
	}
}
