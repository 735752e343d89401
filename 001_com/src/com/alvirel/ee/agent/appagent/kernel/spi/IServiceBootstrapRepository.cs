/*
 * Declares a lookup that returns service info by name, plus the enabled and disabled service names
 * as string sets.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IServiceBootStrapRepository
    {
        IServiceInfo getInfoForService(string serviceName);
        ADHashSet<string> getEnabledServices();
        ADHashSet<string> getDisabledServices();
    }
}
