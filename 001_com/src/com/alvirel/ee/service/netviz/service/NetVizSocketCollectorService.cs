/*
 * Runs the agent-side network visualization collector, deciding whether it is enabled and then
 * building, starting and stopping a group of manager objects. start creates the transaction
 * monitor handle and property reader, enables the service only when the socket instrumentation
 * property is set and NetMQ is loaded, and then calls initManagers. initManagers builds the
 * managers in a fixed order and records them as lifecycle listeners, which stop later walks in
 * that order. Monitoring is a separate layer: enableMonitoring starts four of those managers, and
 * disableMonitoring stops them and resets agentId. configure restarts a started service through
 * hotDisable and hotEnable, and the app assist manager is created or restarted per channel and
 * toggles the static netLibMode flag.
 */
using AlviRel;
using System;
using System.Collections.Generic;
using System.Text;
namespace com.alvirel.ee.service.netviz.service{
       using AlviRel.Log;
	using ControllerVersion = com.alvirel.ee.util.version.ControllerVersion;
	using INetVizFlowGroupRegistry = com.alvirel.ee.service.netviz.metadata.INetVizFlowGroupRegistry;
	using NetVizFlowGroupRegistry = com.alvirel.ee.service.netviz.metadata.NetVizFlowGroupRegistry;
	using NetVizDMMMode = com.alvirel.netviz.api.dto.agentconfig.NetVizDMMMode;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IDynamicService = com.alvirel.ee.agent.appagent.kernel.spi.IDynamicService;
	using IDynamicServiceManager = com.alvirel.ee.agent.appagent.kernel.spi.IDynamicServiceManager;
	using IServiceContext = com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext;
	using Service = com.alvirel.ee.agent.appagent.kernel.spi.Service;
	using IServiceConfig = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using ServiceStartException = com.alvirel.ee.agent.appagent.kernel.spi.exception.ServiceStartException;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using TransactionMonitoringService = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService;
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;
	using NetVizVersionConstants = com.alvirel.ee.service.netviz.constants.NetVizVersionConstants;
	using NetVizActiveFlowGroupManager = com.alvirel.ee.service.netviz.config.channel.NetVizActiveFlowGroupManager;
	using NetVizAppAssistManager = com.alvirel.ee.service.netviz.config.channel.NetVizAppAssistManager;
	using NetVizConfigChannelManager = com.alvirel.ee.service.netviz.config.channel.NetVizConfigChannelManager;
	using NetVizPropertyReader = com.alvirel.ee.service.netviz.config.properties.NetVizPropertyReader;
	using NetVizAgentConnectionManager = com.alvirel.ee.service.netviz.rest.agent.NetVizAgentConnectionManager;
	using INetVizAgentRequest = com.alvirel.ee.service.netviz.rest.agent.INetVizAgentRequest;
	using LogUtils = com.alvirel.ee.service.netviz.logging.LogUtils;
	using NetVizMetricReportersManager = com.alvirel.ee.service.netviz.metrics.report.NetVizMetricReportersManager;
	using NetVizSocketEventManager = com.alvirel.ee.service.netviz.socketevents.NetVizSocketEventManager;
	using ZmqWrapper = com.alvirel.ee.service.netviz.util.ZmqWrapper;
	using ReflectionUtility = com.alvirel.ee.agent.util.reflect.ReflectionUtility;
	using Utilities = com.alvirel.ee.service.netviz.util.Utilities;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
    public class NetVizSocketCollectorService : INetVizCollectorService, IDynamicService, Service
    {
        /// <summary>
        /// Starting value for isServiceEnabled, which initServiceProperties raises to true only
        /// when both of its checks pass.
        /// </summary>
        private const bool DEFAULT_SERVICE_ENABLED = false;
        /// <summary>
        /// Key read by isAppAssistFeatureEnabled; the same string is also passed to
        /// StringOperations.getBooleanStr to build the second argument of the parse.
        /// </summary>
        public const string PROP_APPASSIST_ENABLED = "netviz.appassist.enabled";
        public static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(NetVizSocketCollectorService));

        private IDynamicServiceManager dynamicServiceManager;
        /// <summary>
        /// Set through setServiceContext; getConfigChannel dereferences it, so hotEnable and
        /// supportsControllerVersion need it to be set first.
        /// </summary>
        private volatile IServiceContext serviceContext;
        /// <summary>
        /// Fetched at the start of start(); hotEnable, enableMonitoring and startNetvizDS call
        /// isDisabled on it, so they depend on start having run.
        /// </summary>
        private ITransactionMonitor txMonitor; //moved here so that NetviezQE tests can access this data.

        /// <summary>
        /// Replaced by configure; initManagers, enableMonitoring and the app assist methods read
        /// its properties at call time, so they see the latest configuration.
        /// </summary>
        protected internal volatile IServiceConfig serviceConfig;
        protected internal NetVizFlowGroupRegistry flowGroupRegistry;
        protected internal NetVizConfigChannelManager configChannelManager;
        protected internal NetVizAgentConnectionManager netVizAgentConnectionManager;
        protected internal NetVizSocketEventManager socketEventManager;
        protected internal NetVizMetricReportersManager metricsReportersManager;
        protected internal NetVizActiveFlowGroupManager activeFlowGroupManager;
        protected internal NetVizAppAssistManager netVizAppAssistManager;
        private NetVizServicePropertyListener propertyListener;
        private NetVizPropertyReader propertyReader;
        /// <summary>
        /// Holds the managers in creation order and is rebuilt on each initManagers call that
        /// passes the enabled check; it stays null until then, which stop checks for.
        /// </summary>
        protected internal List<INetVizServiceLifeCycleListener> serviceLifeCycleListeners;
        private NetVizDMMMode dmmMode;
        protected internal bool isServiceEnabled;
        private bool isStarted;
        /// <summary>
        /// True at construction and after stop or disableMonitoring; enableMonitoring starts
        /// components only while this is true, so repeated calls do not start them twice.
        /// </summary>
        protected internal bool monitoringDisabled = true;
        /// <summary>
        /// These three flags are static, so their values are shared by every instance of the
        /// service in the process.
        /// </summary>
        private static bool unmappedEntryFlowgroupsEnabled = false;
        private static bool dpiEnabled = false;
        private static bool netLibMode = false;
        /// <summary>
        /// Reset to -1 by stop and disableMonitoring; it is 0 until setAgentId or one of those
        /// resets runs.
        /// </summary>
        private long agentId;
        private bool useFGApiV2 = true;

        /// <summary>
        /// Reads the property through propertyReader on every call rather than caching it, so
        /// initPropertiesUtil must have created the reader first.
        /// </summary>
        public virtual bool isSocketInstrumentationEnabled()
        {
            return propertyReader.readSocketInstrumentationPropertyValue();
        }

        /// <summary>
        /// Forces the enabled flag on without the instrumentation and NetMQ checks, builds a fresh
        /// set of managers, and then starts monitoring if it is off; enableMonitoring can still
        /// refuse when the transaction monitor reports disabled, leaving managers built but idle.
        /// </summary>
        public virtual void startNetvizDS()
        {
            isServiceEnabled = true;
            initManagers(serviceConfig.getConfigProperties());
            if (isMonitoringDisabled())
            {
                enableMonitoring();
            }
        }

        protected internal virtual void initServiceProperties()
        {
            isServiceEnabled = DEFAULT_SERVICE_ENABLED;
            // Both conditions are required: with instrumentation on but NetMQ not loaded, the flag
            // stays false and start logs that the service is disabled.
            if (isSocketInstrumentationEnabled() && ZmqWrapper.IsNetMQLoaded)
            {
                isServiceEnabled = true;
            }
        }

        protected internal virtual void initManagers(ADMap serviceProperties)
        {
            // A disabled service leaves any managers and listener list from an earlier call
            // unchanged.
            if (!isServiceEnabled)
            {
                return;
            }
            // A new list replaces any previous one, so stop reaches only the managers created by
            // the latest call.
            serviceLifeCycleListeners = new List<INetVizServiceLifeCycleListener>();
            //flowgroupRegistry hexkeys should be same fgId provided from the config-client. Hence adding this Listener run before the Config-Channel-Listener.
            flowGroupRegistry = new NetVizFlowGroupRegistry(this, serviceProperties);
            // The order of these Add calls is the order in which stop later calls stop on each
            // manager.
            serviceLifeCycleListeners.Add(flowGroupRegistry);
            netVizAgentConnectionManager = new NetVizAgentConnectionManager(this, serviceProperties);
            serviceLifeCycleListeners.Add(netVizAgentConnectionManager);
            activeFlowGroupManager = new NetVizActiveFlowGroupManager(this, serviceProperties);
            serviceLifeCycleListeners.Add(activeFlowGroupManager);
            configChannelManager = new NetVizConfigChannelManager(this, serviceProperties);
            serviceLifeCycleListeners.Add(configChannelManager);
            socketEventManager = new NetVizSocketEventManager(this, serviceProperties);
            serviceLifeCycleListeners.Add(socketEventManager);
            metricsReportersManager = new NetVizMetricReportersManager(this, serviceProperties);
            serviceLifeCycleListeners.Add(metricsReportersManager);
            log.Info("NetViz: Completed initialization of managers");
        }

        private bool isAppAssistFeatureEnabled()
        {
            // Looks the key up through propertyReader against the current serviceConfig
            // properties, so a configure call changes the result on the next check.
            return StringOperations.safeParseBoolean(propertyReader.readProperty(PROP_APPASSIST_ENABLED, serviceConfig.getConfigProperties()), StringOperations.getBooleanStr(PROP_APPASSIST_ENABLED));
        }

        public virtual void startAppAssistManager(string appAssistChannel)
        {
            // When the feature is off, this returns before touching any existing manager or
            // netLibMode.
            if (!isAppAssistFeatureEnabled())
            {
                log.Warn("App Assist disabled. To enable the App Assist set ALVIREL_NETVIZ_APPASSIST_ENABLED as system property on App Start");
                return;
            }
            // A new manager is built when none exists or the channel differs; for example, one
            // running on channel "a" and called with "b" is stopped and replaced. Calling again
            // with the same channel restarts the existing one with current properties. Equals is
            // called on appAssistChannel, so it must be non-null once a manager exists.
            if ((netVizAppAssistManager == null) || !appAssistChannel.Equals(netVizAppAssistManager.getAppAssistChannel()))
            {
                log.Info("NetViz: Creating new netVizAppAssistManager");
                // Stops and clears the old manager before replacement; this also clears
                // netLibMode, which is set back to true below.
                stopAppAssistManager();
                netVizAppAssistManager = new NetVizAppAssistManager(this, serviceConfig.getConfigProperties(), appAssistChannel);
            }
            else
            {
                netVizAppAssistManager.start(serviceConfig.getConfigProperties());
            }
            // Reached in both branches, so a successful call always leaves netLibMode true.
            netLibMode = true;
        }

        public virtual void stopAppAssistManager()
        {
            if (netVizAppAssistManager != null)
            {
                netVizAppAssistManager.stop();
                netVizAppAssistManager = null;
            }
            // Cleared even when no manager existed.
            netLibMode = false;
        }

        public virtual void setDynamicServiceManager(IDynamicServiceManager serviceManager)
        {
            dynamicServiceManager = serviceManager;
            // The reader may not exist yet; initPropertiesUtil later creates it with whatever
            // manager is set by then, and this keeps an existing reader in sync.
            if (propertyReader != null)
            {
                propertyReader.setDynamicServiceManager(dynamicServiceManager);
            }
        }

        public virtual string getName()
        {
            return ReflectionUtility.getClassSimpleName(this.GetType());
        }

        public virtual void setServiceContext(IServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
        }

        public virtual void configure(IServiceConfig serviceConfig)
        {
            this.serviceConfig = serviceConfig;
            // Only a started service is restarted: hotDisable stops it, and hotEnable re-runs
            // start, which reads the new serviceConfig. The log line below is written either way.
            if (isStarted)
            {
                hotDisable();
                hotEnable();
            }
            log.Info("NetViz-Socket-016 : restarting SocketCollectorService because service props have changed");
        }

        public virtual void start()
        {
            log.Info("NetViz-Socket-017 : Attempting to start SocketCollectorService");
            try
            {
                //get the tx monitoring service
                txMonitor = TransactionMonitoringService.getTransactionMonitor();
                // The reader has to exist before initServiceProperties, which reads the
                // instrumentation property through it.
                initPropertiesUtil();
                initPropertyChangeListener();
                initServiceProperties();
                // Reflects the flag that initServiceProperties has just set.
                if (isEnabled())
                {
                    initManagers(serviceConfig.getConfigProperties());
                    isStarted = true;
                    log.Info("NetViz-Socket-015 : SocketCollectorService started successfully");
                }
                else
                {
                    log.Info("Netviz Dynamic service is disabled");
                }
            }
            catch (Exception t)
            {
                // Any failure runs stop to stop whatever managers were built, and the error is
                // then rethrown wrapped as ServiceStartException.
                stop();
                throw new ServiceStartException("Failed to start NetViz Dynamic service", t);
            }
        }

        protected internal virtual void initPropertiesUtil()
        {
            // Created once; later starts, including those from hotEnable, reuse the same reader.
            if (propertyReader == null)
            {
                propertyReader = new NetVizPropertyReader(dynamicServiceManager);
            }
            //check if Qe_mode is true
            if (propertyReader.isNetvizQeModeEnabled())
            {
                log.Warn("Netviz QE mode is enabled! Events will not be reported to controller.");
            }
        }

        private void initPropertyChangeListener()
        {
            // Created once and given this service; repeated starts keep the first instance.
            if (propertyListener == null)
            {
                propertyListener = new NetVizServicePropertyListener(this);
            }
        }

        /// <summary>
        /// Intentionally empty; the service does nothing when all services have started.
        /// </summary>
        public virtual void allServicesStarted()
        {
        }

        public virtual void stop()
        {
            log.Info("NetViz-Socket-018 : Stopping SocketCollectorService");
            if (serviceLifeCycleListeners != null)
            {
                // Stops every manager from the latest initManagers call in registration order:
                // registry, connection manager, active flow groups, config channel, socket events,
                // metric reporters.
                foreach (INetVizServiceLifeCycleListener listener in serviceLifeCycleListeners)
                {
                    //socketEventManager, netVizAgentConnectionManager, metricsReportersManager, configChannelManager, flowGroupRegistry, activeFlowGroupManager;
                    listener.stop();
                }
            }
            stopAppAssistManager();
            // After these resets, isEnabled is false and enableMonitoring refuses until something
            // sets the service enabled again.
            isServiceEnabled = false;
            monitoringDisabled = true;
            agentId = -1;
        }

        public virtual void hotDisable()
        {
            //Used when agent is disabled from config channel
            log.Info("NetViz-Socket-019 : Hot Disabling SocketCollectService");
            // Guarded by isEnabled, so a second hotDisable in a row does nothing.
            if (isEnabled())
            {
                stop();
            }
        }

        /// <summary>
        /// Called when App agent gets hot enabled.
        /// beware of conflicting scenarios:
        /// agent = enabled, service=enabled
        /// db reconnect -> disableMonitoring, hot disable, agent=disabled, service=enabled => without hotEnable=> service stays disabled forever.
        /// hot enable should not be attempted if monitoring is disabled
        /// </summary>
        public virtual void hotEnable()
        {
            //Used when agent is hot enabled from config channel
            log.Info("NetViz-Socket-020 : Hot Enabling SocketCollectService");
            try
            {
                // Both the transaction monitor and the config channel must report the agent
                // enabled; start then re-checks the properties, so the service can still end up
                // disabled.
                if (!txMonitor.isDisabled() && getConfigChannel().isAgentEnabled())
                {
                    start();
                }
                else
                {
                    log.Warn("NetViz: Unable to Hot Enable, App Agent monitoring Disabled");
                }
            }
            catch (ServiceStartException t)
            {
                log.Error(t, "NetViz-Socket-013 : Failed to hot enable SocketCollectService {0}");
            }
        }

        public virtual INetVizFlowGroupRegistry getFlowGroupRegistry()
        {
            return flowGroupRegistry;
        }

        public virtual INetVizAgentRequest getAsyncNetworkAgentRequest()
        {
            // Depends on initManagers having created the connection manager.
            return netVizAgentConnectionManager.getNetVizAgentRequestTaskRunner();
        }

        public virtual NetVizAgentConnectionManager getNetVizAgentConnectionManager()
        {
            return netVizAgentConnectionManager;
        }

        public virtual NetVizPropertyReader getNetVizPropertyReader()
        {
            return propertyReader;
        }

        public virtual ITransactionMonitor getTxMonitor()
        {
            return txMonitor;
        }


        public virtual IServiceContext getAgentServiceContext()
        {
            return serviceContext;
        }

        public virtual IConfigurationChannel getConfigChannel()
        {
            // Walks through the kernel to the configuration channel on each call instead of
            // caching it.
            return serviceContext.getKernel().getConfigManager().getIConfigChannel();
        }

        public virtual NetVizActiveFlowGroupManager getActiveFlowGroupManager()
        {
            return activeFlowGroupManager;
        }

        public virtual NetVizAppAssistManager getNetVizAppAssistManager()
        {
            return netVizAppAssistManager;
        }

        public virtual bool isEnabled()
        {
            return isServiceEnabled;
        }

        public virtual void disableMonitoring()
        {
            // The guard makes repeated calls no-ops. Only the registry, metric reporters, socket
            // events, active flow groups and app assist are stopped, so the connection and config
            // channel managers keep running and enableMonitoring can resume.
            if (!monitoringDisabled)
            {
                log.Info("NetViz: stopping network metrics reporting");
                flowGroupRegistry.stop();
                metricsReportersManager.stop();
                socketEventManager.stop();
                activeFlowGroupManager.stop();
                stopAppAssistManager();
                monitoringDisabled = true;
                agentId = -1;
            }
        }

        public virtual void enableMonitoring()
        {
            // Requires both an enabled transaction monitor and an enabled service. It starts the
            // same four components that disableMonitoring stops, using current config properties,
            // and relies on initManagers having created them.
            if (!txMonitor.isDisabled() && isServiceEnabled)
            {
                if (isMonitoringDisabled())
                {
                    log.Info("NetViz: started monitoring");
                    flowGroupRegistry.start(serviceConfig.getConfigProperties());
                    metricsReportersManager.start(serviceConfig.getConfigProperties());
                    socketEventManager.start(serviceConfig.getConfigProperties());
                    activeFlowGroupManager.start(serviceConfig.getConfigProperties());
                    monitoringDisabled = false;
                }
            }
            else
            {
                log.Warn("NetViz: Unable to Enable monitoring, AppAgent is Disabled");
            }
        }

        public virtual bool isMonitoringDisabled()
        {
            return monitoringDisabled;
        }

        public virtual long getAgentId()
        {
            return agentId;
        }

        public virtual void setAgentId(long agentId)
        {
            this.agentId = agentId;
        }

        public virtual NetVizDMMMode getDmmMode()
        {
            return dmmMode;
        }

        public virtual void setDmmMode(NetVizDMMMode dmmMode)
        {
            this.dmmMode = dmmMode;
        }

        public virtual void printDebugInfo()
        {
            // Builds one log entry: an opening banner, this service's fields, the flow group
            // registry's details and a closing banner; the registry must already exist.
            StringBuilder debugInfoBuilder = new StringBuilder("**********************************  Start NetViz Debug Info  **********************************************");
            debugInfoBuilder.Append(this.getDebugInfo());
            debugInfoBuilder.Append(flowGroupRegistry.getDebugInfo());
            debugInfoBuilder.Append(Utilities.lineSeparator).Append("**********************************  End NetViz Debug Info  **********************************************");
            log.Info(debugInfoBuilder.ToString());
        }

        /// <summary>
        /// Returns the builder so printDebugInfo can append to it; each field starts on a new line.
        /// </summary>
        public virtual StringBuilder getDebugInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Utilities.lineSeparator).Append("Class Name : ").Append(nameof(NetVizSocketCollectorService));
            sb.Append(Utilities.lineSeparator).Append("agentId : ").Append(agentId);
            sb.Append(Utilities.lineSeparator).Append("dmmMode : ").Append(dmmMode);
            sb.Append(Utilities.lineSeparator).Append("isServiceEnabled : ").Append(isServiceEnabled);
            sb.Append(Utilities.lineSeparator).Append("isStarted : ").Append(isStarted);
            sb.Append(Utilities.lineSeparator).Append("isMonitoringDisabled : ").Append(monitoringDisabled);
            return sb;
        }

        public virtual void enableUnmappedEntryFlowgroup()
        {
            // Static, so enabling here affects every instance in the process.
            unmappedEntryFlowgroupsEnabled = true;
        }

        public virtual void disableUnmappedEntryFlowgroup()
        {
            unmappedEntryFlowgroupsEnabled = false;
        }

        public virtual bool isUnmappedEntryFlowgroupEnabled()
        {
            return unmappedEntryFlowgroupsEnabled;
        }

        public virtual void enableDPI()
        {
            // Static flag; the change applies process-wide and is logged.
            dpiEnabled = true;
            log.Info("NETVIZ : DPI is Enabled");
        }

        public virtual void disableDPI()
        {
            dpiEnabled = false;
            log.Info("NETVIZ : DPI is  Disabled");
        }

        public virtual bool isDPIEnabled()
        {
            return dpiEnabled;
        }

        public virtual bool isNetLibModeEnabled()
        {
            return netLibMode;
        }

        public virtual bool isUseFGApiV2()
        {
            return useFGApiV2;
        }

        public virtual void setUseFGApiV2(bool useFGApiV2)
        {
            this.useFGApiV2 = useFGApiV2;
        }

        public virtual com.alvirel.ee.service.netviz.metrics.report.NetVizMetricReportersManager getMetricsReportersManager()
        {
            return metricsReportersManager;
        }

        /// <summary>
        /// netviz components compatible with controller versions >4.3.2  will able to use this if we havent started any version update.
        /// Update version now, if below values are not set appropriately.
        /// </summary>
        public virtual bool supportsControllerVersion(ControllerVersion supportedControllerVersion)
        {
            // Two checks: a requested version below GA_VERSION_4_4_0 returns false even against a
            // newer controller. Otherwise the controller reported by the config channel must be at
            // or above the requested version, so a request above the constant against an older
            // controller also returns false.
            if (!supportedControllerVersion.isGreaterThanEquals(NetVizVersionConstants.GA_VERSION_4_4_0))
            {
                return false;
            }
            return getConfigChannel().getControllerVersion().isGreaterThanEquals(supportedControllerVersion);
        }

        public virtual NetVizConfigChannelManager getNetVizConfigChannelManager()
        {
            return configChannelManager;
        }
    }

}
