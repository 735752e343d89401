/*
 * Provides an agent service named "BCIFixer" that implements the lifecycle, service-property
 * listener and service interfaces the agent kernel uses. Apart from getName, which returns that
 * fixed name, every method has an empty body. The kernel may therefore call setServiceContext,
 * configure, start, stop, the hot enable and disable hooks or the change callbacks in any order,
 * and none of them has an effect.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
namespace com.alvirel.ee.agent.appagent.services.retransformation;
public class BCIFixerService : IServicePropertyListener, IAgentService, Service
{
    public BCIFixerService()
    {
    }

    public string getName()
    {
        return "BCIFixer";
    }

    [JavaNotImplemented]
    public void setServiceContext(IServiceContext serviceContext)
    {
    }

    [JavaNotImplemented]
    public void configure(IServiceConfig serviceConfig)
    {
    }

    [JavaNotImplemented]
    public void start()
    {
    }

    [JavaNotImplemented]
    public void allServicesStarted()
    {
    }

    [JavaNotImplemented]
    public void stop()
    {
    }

    [JavaNotImplemented]
    public void hotDisable()
    {
    }

    [JavaNotImplemented]
    public void hotEnable()
    {
    }

    [JavaNotImplemented]
    public void rulesChanged()
    {
    }

    [JavaNotImplemented]
    public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
    {
    }
}
