/*
 * Declares the kernel-level component as accessors for the install and scheduler managers, the
 * kernel, event and metric handlers and the reporter, on top of AgentKernelComponentJavaOnly. Only
 * getServiceComponent takes an argument, a LifeCycleManager.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public interface AgentKernelComponent : AgentKernelComponentJavaOnly
    {
        IAgentInstallManager getInstallManager();

        IAgentSchedulerManager getSchedulerManager();

        AgentKernel getKernel();

        EventHandler getEventHandler();

        MetricHandler getMetricHandler();

        MetricAndEventReporter getMetricAndEventReporter();

        ServiceComponent getServiceComponent(LifeCycleManager manager);
    }
}
