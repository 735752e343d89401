/*
 * Describes one service: its name, configuration object, enabled flag, and two sets of related
 * service names.
 */
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{
    public interface IServiceInfo
    {
        string getServiceName();
        IServiceConfig getConfiguration();
        bool isEnabled();
        ADHashSet<string> getServicesDependingOn();
        ADHashSet<string> getOptionalDependecies();
    }
}
