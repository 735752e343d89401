/*
 * Declares one callback receiving the IConfigurationChannel once registration completes.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IConfigChannelRegistrationCompleteListener
    {
        void registrationComplete(IConfigurationChannel configChannel);
    }
}
