/*
 * Adds a jar file name and an MBean-use flag to IServiceInfo.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{
    public interface IDynamicServiceInfo: IServiceInfo
    {
        string getServiceJarFileName();

        bool isUsesMBeans();
    }
}
