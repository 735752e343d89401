/*
 * Called with the service name, the property name and the new value when a property changes.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IServicePropertyListener
    {
        void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue);
    }
}
