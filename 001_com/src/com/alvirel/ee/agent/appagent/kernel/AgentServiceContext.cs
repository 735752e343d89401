/*
 * Gives a service one object for reaching the registry, instrumentation, kernel, install manager,
 * dependency component, global scheduler and the metric and event handlers. Install and runtime
 * directories are read live from the install manager. Conf and node directories come from the
 * kernel's copies, so the two sources can disagree if the install manager changes after the kernel
 * is built.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class AgentServiceContext : IAgentServiceContext, IServiceContext
    {
        private readonly IServiceRegistry serviceRegistry;
        private readonly Instrumentation instrumentation;
        private readonly IAgentKernel agentKernel;
        private readonly IAgentScheduledExecutorService agentScheduler;
        private readonly IAgentInstallManager installManager;
        private readonly ServiceComponent serviceComponent;
        /// <summary>
        /// This handler and the event handler start null; the constructor does not set them, so
        /// their getters return null until the setters run.
        /// </summary>
        private com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandler;
        private IEventHandler eventHandler;

        public AgentServiceContext(IServiceRegistry serviceRegistry, Instrumentation instrumentation,
            IAgentKernel agentKernel, IAgentInstallManager installManager, ServiceComponent injector)
        {
            this.serviceRegistry = serviceRegistry;
            this.instrumentation = instrumentation;
            this.agentKernel = agentKernel;
            // Captured once from the static accessor at construction; a different global scheduler
            // set later is not seen by this context.
            agentScheduler = AgentSchedulerManager.getAgentGlobalScheduler();
            this.installManager = installManager;
            serviceComponent = injector;
        }

        public virtual ServiceComponent getServiceComponent()
        {
            return serviceComponent;
        }

        public virtual Instrumentation getInstrumentation()
        {
            return this.instrumentation;
        }

        public virtual Service getService(System.Type serviceIntfClass)
        {
            // Lookup is left entirely to the registry, including what happens for an unregistered
            // type.
            return serviceRegistry.getService(serviceIntfClass);
        }

        public virtual string getInstallDir()
        {
            return installManager.getInstallDir();
        }

        public virtual string getAgentRuntimeDir()
        {
            // Reads the install manager live, unlike getConfDir and getNodeDirName below, which go
            // through the kernel's copied values.
            return installManager.getAgentRuntimeDir();
        }

        public virtual string getConfDir()
        {
            return agentKernel.getConfDir();
        }

        public virtual string getRuntimeConfDir()
        {
            return agentKernel.getRuntimeConfDir();
        }

        public virtual string getBaseConfDir()
        {
            return agentKernel.getBaseConfDir();
        }

        public virtual string getNodeDirName()
        {
            return agentKernel.getNodeDirName();
        }

        /// <summary>
        /// Returns the kernel through the narrower IKernel interface.
        /// </summary>
        public virtual IKernel getKernel()
        {
            return agentKernel;
        }

        public virtual com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler getMetricHandler()
        {
            return metricHandler;
        }

        public virtual void setMetricHandler(com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandler)
        {
            this.metricHandler = metricHandler;
        }

        public virtual void setEventHandler(IEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
        }

        public virtual IEventHandler getEventHandler()
        {
            return eventHandler;
        }

        public virtual IAgentScheduledExecutorService getAgentScheduler()
        {
            return agentScheduler;
        }
    }
}
