/*
 * Boots the agent in two phases. The constructor copies directory paths from the install manager
 * and creates the scheduler manager, startup callback, disable manager and XML config manager,
 * wrapping configuration failures in KernelStartException. start() then logs environment details
 * and optionally loads a debugger. It builds the dependency component and the LifeCycleManager,
 * starts the enabled services, initializes configuration against them and signals the end of
 * startup. Getters expose the copied paths and shared managers to services; the lifecycle manager
 * exists only after start() has run.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.apm.appagent.api.debug;
using com.alvirel.ee.agent.appagent.java9;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.exception;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.debug.api;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.loader;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class AgentKernel : IAgentKernel, IKernel
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.AgentKernel");
        private readonly AgentProperties agentProperties;
        private readonly AgentInstallManager installManager;
        private readonly Instrumentation instrumentation;
        private readonly string installDir;
        private readonly string confDir;
        private readonly string baseConfDir;
        private readonly string runtimeConfDir;
        private readonly string logsDir;
        private readonly string version;
        private readonly string agentRuntimeDir;
        private string nodeDir;
        private IConfigManager configManager;
        private LifeCycleManager lifeCycleManager;
        private SensitiveDataScrubber dataScrubber;
        private AgentDisableManager agentDisableManager;
        private AgentDebugger agentDebugger;
        private IAgentCommunicator inlineAgentCommunicator;
        private readonly ISelfServiceNameProvider selfServiceNameProvider;
        private readonly IAgentSchedulerManager agentSchedulerManager;
        private readonly PremainCallback premainCallback;
        private readonly Java9Module java9Module;
        private readonly ConfigFileLocator configFileLocator;

        public AgentKernel(AgentInstallManager installManager, SensitiveDataScrubber dataScrubber,
            AgentProperties agentProperties, string version, ISelfServiceNameProvider selfServiceNameProvider, string logsDir,
            Instrumentation instrumentation)
        {
            // Paths are copied once here, so later setter calls on the install manager (node dir
            // name, runtime dir) are not reflected by this kernel's getters.
            installDir = installManager.getInstallDir();
            agentRuntimeDir = installManager.getAgentRuntimeDir();
            nodeDir = installManager.getNodeDirName();
            confDir = installManager.getConfDirectory();
            baseConfDir = installManager.getBaseConfDirectory();
            runtimeConfDir = installManager.getRuntimeConfDirectory();
            this.version = version;
            this.selfServiceNameProvider = selfServiceNameProvider;
            // The same executor factory instance goes to the thread pool factory for the scheduler
            // manager and to PremainCallback below.
            AgentExecutorFactory globalSchedulerExecutor = new AgentExecutorFactory();
            AgentSchedulerThreadPoolExecutorFactory agentSchedulerExecutorFactory = new AgentSchedulerThreadPoolExecutorFactory(globalSchedulerExecutor);
            agentSchedulerManager = AgentSchedulerManager.init(logger, agentSchedulerExecutorFactory);
            this.agentProperties = agentProperties;
            this.installManager = installManager;
            this.logsDir = logsDir;
            this.instrumentation = instrumentation;
            this.dataScrubber = dataScrubber;
            java9Module = new Java9Module(instrumentation);
            this.premainCallback = new PremainCallback(logger, globalSchedulerExecutor, agentSchedulerManager);
            this.agentDisableManager = new AgentDisableManager(logger);
            configFileLocator = new ConfigFileLocator(installManager);
            // A short-lived scheduler handed only to the config manager; the finally block shuts
            // it down whether construction succeeds or throws, so any use of it after this
            // constructor returns finds it shut down.
            IAgentScheduledExecutorService cloudInstanceIdGetterScheduler = agentSchedulerManager.createCloudInstanceIdGetterScheduler();
            try
            {
                configManager = new XMLConfigManager(installManager, configFileLocator, version, logsDir, agentSchedulerManager.getAgentGlobalScheduler(), cloudInstanceIdGetterScheduler, selfServiceNameProvider, dataScrubber, agentDisableManager);
            }
            catch (com.alvirel.ee.agent.configuration.impl.ConfigException ex)
            {
                // A configuration failure aborts kernel construction; the original ConfigException
                // is kept as the inner cause.
                throw new KernelStartException("Could not initialize configuration", ex);
            }
            finally
            {
                cloudInstanceIdGetterScheduler.shutdownNow();
            }
        }

        public virtual void start()
        {
            logger.Info("Starting " + AgentDelegateFactory.getAgentDelegate().getAgentDescription() + " at " + ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime()) + " ...");
            logger.Info("Time zone: " + ClockUtilsHelper.getTimeZoneDisplayName());
            // onEntry runs before any service is created; its matching onExit is reached only when
            // all services start, so a ServiceStartException skips it.
            premainCallback.onEntry();
            BoundedCollectionMonitor.getInstance().startMonitoring(agentSchedulerManager);

            AgentSystemInfo.logVMInfo(logger, dataScrubber);
            // Child of this type's class loader; handed to LifeCycleManager for loading services.
            FileSystemClassLoader agentClassLoader = new FileSystemClassLoader(ReflectionUtilityCommon.getClassLoader(GetType()), logger);
            // Failures here are logged and swallowed, so startup continues without a debugger.
            safeStartDebuggerIfEnabled();
            // Built with this kernel and the Java9Module; it supplies the service component and
            // the event, metric and reporter handlers used on the next lines.
            AgentKernelComponent context = DaggerAgentKernelComponent.builder().withAgentKernel(this).withJava9Module(java9Module).build();
            lifeCycleManager = new LifeCycleManager(this, agentClassLoader, configManager.getServiceBootstapInfo());
            ServiceComponent newComponent = context.getServiceComponent(lifeCycleManager);
            lifeCycleManager.setupServiceContext(context.getEventHandler(), context.getMetricHandler(), context.getMetricAndEventReporter(), installManager, newComponent);
            // Must follow setupServiceContext because it reads the OpenTelemetry module and
            // configuration from the service component.
            loadTorlelinOtelSdk(newComponent);
            try
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("Started LifeCycle Manager");
                    logger.Debug("Attempting to start services [" + configManager.getServiceBootstapInfo().getEnabledServices() + "]");
                }
                // Order matters: services start first, then configManager.initialize receives the
                // lifecycle manager that now holds them, then service callbacks are delivered, and
                // only after that does PremainCallback get the BCI engine service.
                lifeCycleManager.startServices(configManager.getServiceBootstapInfo().getEnabledServices());
                configManager.initialize(lifeCycleManager);
                lifeCycleManager.deliverServicesCallback();
                premainCallback.onExit(newComponent.getBCIEngineService());
            }
            catch (ServiceStartException e)
            {
                // Wrapped like the constructor's config failure, so callers handle a single
                // KernelStartException type.
                throw new KernelStartException("Could not start services", e);
            }
            logger.Debug("Started all services");
        }

        /// <summary>
        /// Loads exactly one SDK: the no-op one when there is no configuration or tracing is off,
        /// the real one otherwise.
        /// </summary>
        private void loadTorlelinOtelSdk(ServiceComponent serviceComponent)
        {
            var otelModule = serviceComponent.getOpenTelemetryModule();
            var config = serviceComponent.getTorlelinOpenTelemetryConfiguration();
            if (config == null || !config.isTracingEnabled())
            {
                otelModule.loadNoopOtelSdk();
                return;
            }

            logger.Info("Open Telemetry tracing is enabled.");
            otelModule.loadOtelSdk();
        }

        /// <summary>
        /// Enabled only when the system property "agent.debugger.impl.class" names a class, which
        /// is loaded by reflection, instantiated as AgentDebugger and given this kernel. Any
        /// exception, including a missing class or a failing init, is logged and not rethrown; if
        /// init throws, agentDebugger still holds the created instance.
        /// </summary>
        private void safeStartDebuggerIfEnabled()
        {
            try
            {
                string debugImpl = SystemUtils.getProperty("agent.debugger.impl.class");
                if (debugImpl != null)
                {
                    AgentDebugEventSender.initLogger(new LazyLogger("com.alvirel.ee.agent.debug.AgentDebugLogger"));
                    System.Type debuggerClazz = ReflectionUtility.classForName(debugImpl, true, GetType());
                    agentDebugger = ReflectionUtility.newInstance<AgentDebugger>(debuggerClazz);
                    agentDebugger.init(this);
                    logger.Info("Debugger started.");
                }
                else
                {
                    logger.Info("No debugger attached");
                }
            }
            catch (System.Exception e)
            {
                logger.Error(e, "Unable to start debugger:");
            }
        }

        public virtual void setInlineAgentCommunicator(IAgentCommunicator inlineAgentCommunicator)
        {
            this.inlineAgentCommunicator = inlineAgentCommunicator;
        }

        public virtual Instrumentation getInstrumentation()
        {
            return this.instrumentation;
        }

        public virtual Java9Module getJava9Module()
        {
            return java9Module;
        }

        /// <summary>
        /// Null until start() has created it.
        /// </summary>
        public virtual ILifeCycleManager getLifeCycleManager()
        {
            return lifeCycleManager;
        }

        public virtual string getInstallDir()
        {
            return installDir;
        }

        public virtual string getLogsDir()
        {
            return logsDir;
        }

        public virtual string getAgentRuntimeDir()
        {
            return agentRuntimeDir;
        }

        public virtual string getConfDir()
        {
            return confDir;
        }

        public virtual string getRuntimeConfDir()
        {
            return runtimeConfDir;
        }

        public virtual string getBaseConfDir()
        {
            return baseConfDir;
        }

        public virtual string getNodeDirName()
        {
            return nodeDir;
        }

        public virtual IAgentSchedulerManager getAgentSchedulerManager()
        {
            return agentSchedulerManager;
        }

        public virtual IConfigManager getConfigManager()
        {
            return configManager;
        }

        /// <summary>
        /// Delegates to the config manager created in the constructor.
        /// </summary>
        public virtual IConfigurationChannel getConfigurationChannel()
        {
            return configManager.getIConfigChannel();
        }

        public virtual IAgentProperties getAgentProperties()
        {
            return agentProperties;
        }

        public virtual IAgentInstallManager getInstallManager()
        {
            return installManager;
        }

        public virtual SensitiveDataScrubber getDataScrubber()
        {
            return dataScrubber;
        }

        /// <summary>
        /// Explicit interface implementation returning the same scrubber as the public getter,
        /// typed as the interface.
        /// </summary>
        ISensitiveDataScrubber IAgentKernel.getDataScrubber() => dataScrubber;

        public virtual AgentKernel getKernel()
        {
            return this;
        }

        /// <summary>
        /// Like getJavaAgent below, returns a process-wide instance from its factory rather than
        /// state owned by this kernel.
        /// </summary>
        public virtual IAgentDelegate getAgentDelegate()
        {
            return AgentDelegateFactory.getAgentDelegate();
        }

        public virtual IJavaAgent getJavaAgent()
        {
            return JavaAgent.getInstance();
        }

        public virtual IAgentDisableManager getAgentDisableManager()
        {
            return agentDisableManager;
        }

        /// <summary>
        /// Builds a new MetricHandler on every call, wrapping the metric generation service the
        /// factory returns at that moment.
        /// </summary>
        public virtual com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler getMetricHandler(MetricGenerationServiceFactory metricGenerationServiceFactory) {
            return new com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler(metricGenerationServiceFactory.getMetricGenerationService());
        }

        /// <summary>
        /// Not kernel state; returns whatever the shared AgentRestRequestFactory provides.
        /// </summary>
        public virtual IAgentRESTRequestFactory getAgentRESTRequestFactory() {
            return AgentRestRequestFactory.getAgentRESTRequestFactory();
        }
    }
}
