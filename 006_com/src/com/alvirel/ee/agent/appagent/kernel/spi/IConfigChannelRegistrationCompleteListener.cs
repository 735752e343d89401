/*
 * Callback that receives the configuration channel once its registration completes.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IConfigChannelRegistrationCompleteListener
	{
		void registrationComplete(IConfigurationChannel configChannel);
	}
}
