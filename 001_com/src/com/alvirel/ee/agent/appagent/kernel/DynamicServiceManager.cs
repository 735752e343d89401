/*
 * Periodically starts and stops a fixed set of optional agent services. The constructor schedules
 * this object on the global agent scheduler. Each run first refreshes the disabled-service list,
 * taken from a system property if one is set and otherwise from a node property. It then walks the
 * service table: it starts each service that is neither running nor disabled, and stops each
 * running service that is now disabled. Running instances live in one dictionary guarded by a
 * single lock, and hotEnable and hotDisable forward to every recorded instance under that same
 * lock. An INFO agent event is sent after every start or stop attempt.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using AlviRel.Agent.Analytics;
    using AlviRel.Agent.Services.SecureApp;
    using AlviRel.Common.Translation;
    using System;
    using System.Collections.Generic;
    using com.alvirel.ee.agent.appagent.kernel.config;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.kernel.spi.data;
    using com.alvirel.ee.agent.configuration.impl;
    using com.alvirel.ee.agent.configuration.spi;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.events;
    using com.alvirel.ee.service.netviz.service;
    using com.alvirel.ee.util.clock;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.csspecific.threads;
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.ee.util.system;

    public class DynamicServiceManager : IAgentService, Service, IDynamicServiceManager, IAgentRunnable
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.dynamicservice.DynamicServiceManager");

        /// <summary>
        /// Maps a short name to the type that is created with Activator. The short name is what the
        /// disabled list is matched against. Each type needs a parameterless constructor and must
        /// implement IDynamicService, because the new instance is cast to it.
        /// </summary>
        private static readonly IDictionary<string, Type> DYNAMIC_SERVICES = new Dictionary<string, Type>
        {
            { "analytics", typeof(DotNetAnalytics) },
            { "netviz", typeof(NetVizSocketCollectorService) },
            { "secapp", typeof(DynamicSecAppService) }
        };


        /// <summary>
        /// Uses 30 seconds when safeParseInteger cannot use the property value; the same applies to
        /// the poll interval below.
        /// </summary>
        private static int INITIAL_DELAY_IN_SECONDS = StringOperations.safeParseInteger(
            SystemUtils.getProperty("alvirel.dynamic.service.manager.initial.delay"), 30);

        private static int POLL_INTERVAL_IN_SECONDS = StringOperations.safeParseInteger(
            SystemUtils.getProperty("alvirel.dynamic.service.manager.polling.interval"), 30);

        private const String DISABLE_DYNAMIC_SERVICES = "disable-dynamic-services";
        private const String ALVIREL_DISABLE_DYNAMIC_SERVICES = "alvirel.disable.dynamic.services";
        /// <summary>
        /// Read once, when the type is initialised. When it is set, it overrides the node property
        /// on every poll.
        /// </summary>
        private static readonly String disabledServicesUsingSystemProperty = SystemUtils.getProperty(ALVIREL_DISABLE_DYNAMIC_SERVICES);

        private readonly IConfigManager _configManager;
        private IServiceContext _serviceContext;
        /// <summary>
        /// The disabled list as of the last poll; null means nothing is disabled.
        /// </summary>
        private String _disabledServicesConfig;

        // default values for netviz properties
        private ADHashMap<String, String> netvizServiceConfigProps = new ADHashMap<String, String>() {
            {"netviz.dynamic.service.enabled", "true"},
            {"netviz.upload.non.app.flows","false"},
            {"netviz.agent.max.connections","5"},
            {"netviz.agent.rest.request.timeout.millis","300"},
            {"netviz.config.refresh.interval.millis","60"},
            {"netviz.active.flowgroup.refresh.interval.seconds","86400"},
            {"netviz.zmq.refresh.interval.seconds","1"},
            {"netviz.agent.api.asyncrequest.timeout.millis","1000"},
            {"netviz.metric.upload.controller","false"},
            {"netviz.max.flowgroup","100"},
            {"netviz.max.callchainsegment","100"},
            {"netviz.max.linkids","200"},
            {"netviz.dpi.ipmetadata.min.controller.version","4-5-0"},
            {"netviz.activeflowgroups.min.controller.version","4-5-0"},
            {"netviz.appassist.enabled", "true"}
        };

        /// <summary>
        /// True only during the first pass, so "Not starting disabled service" is logged once per
        /// service rather than on every poll.
        /// </summary>
        private bool _initialServiceCheck = true;
        private readonly Object _runningServiceLock = new Object();
        /// <summary>
        /// Keyed by short table name. An entry is added only after start() returns without
        /// throwing.
        /// </summary>
        private readonly IDictionary<String, IDynamicService> _runningServices = new Dictionary<String, IDynamicService>();

        public DynamicServiceManager(IAgentSchedulerManager schedulerManager, IConfigManager configManager)
        {
            _configManager = configManager;
            Log.Info($"Scheduling DynamicServiceManager at interval of {POLL_INTERVAL_IN_SECONDS} seconds");
            // The first run comes after the initial delay, then one run per interval. Started
            // services receive _serviceContext, so setServiceContext must be called before that
            // first run.
            schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(this,
                INITIAL_DELAY_IN_SECONDS, POLL_INTERVAL_IN_SECONDS, AgentTimeUnit.SECONDS);
        }

        public String getName()
        {
            return this.GetType().Name;
        }

        public void setServiceContext(IServiceContext serviceContext)
        {
            _serviceContext = serviceContext;
        }

        [JavaNotImplemented]
        public void configure(IServiceConfig serviceConfig)
        {
        }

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

        public void hotDisable()
        {
            // Holding the lock stops CheckService from adding or removing entries while this loop
            // iterates; hotEnable does the same.
            lock (_runningServiceLock)
            {
                foreach (var service in _runningServices.Values)
                {
                    service.hotDisable();
                }
            }
        }

        public void hotEnable()
        {
            lock (_runningServiceLock)
            {
                foreach (var service in _runningServices.Values)
                {
                    service.hotEnable();
                }
            }
        }

        /// <summary>
        /// Reads node properties through the service context's kernel, not the _configManager given
        /// to the constructor. Started services get this manager through setDynamicServiceManager.
        /// </summary>
        public String getNodeProperty(String key)
        {
            return _serviceContext.getKernel().getConfigManager().getNodeProperty(key);
        }

        public void run()
        {
            // The disabled list is refreshed before the services are checked, so each pass acts on
            // the current setting. Any exception is logged and does not reach the scheduler.
            try
            {
                CheckDisabledServicesConfig();
                CheckServices();
            }
            catch (Exception e)
            {
                Log.Error(e, "Error occurred while checking dynamic services");
            }
        }

        private void NotifyControllerNewServiceStarted(String serviceName, String serviceClassName)
        {
            AgentEventData ed = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO,
                                                    EventType.AGENT_EVENT, null,
                                                    "Started dynamic service: " + serviceName +
                                                    ". Startup class: " + serviceClassName);

            AgentSchedulerManager.getAgentGlobalScheduler();
            AgentEventChannel.sendAgentEvent(ed);
        }

        private void NotifyControllerNewServiceStopped(String serviceName)
        {
            AgentEventData ed = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO,
                                                    EventType.AGENT_EVENT, null,
                                                    "Dynamic service: " + serviceName + " was stopped");

            AgentSchedulerManager.getAgentGlobalScheduler();
            AgentEventChannel.sendAgentEvent(ed);
        }

        private void CheckDisabledServicesConfig()
        {
            String disabledServices = disabledServicesUsingSystemProperty != null ?
                    disabledServicesUsingSystemProperty :
                    _configManager.getNodeProperty(DISABLE_DYNAMIC_SERVICES);

            // Both operands are typed String, so this compares string values. The message is
            // logged only when the list changes.
            if (_disabledServicesConfig != disabledServices)
            {
                _disabledServicesConfig = disabledServices;
                Log.Info($"Will disable these dynamic services: {_disabledServicesConfig}");
            }
        }

        private void CheckServices()
        {
            foreach (var d in DYNAMIC_SERVICES)
            {
                CheckService(d.Key, d.Value);
            }
            _initialServiceCheck = false;
        }

        private void CheckService(String name, Type dynamicService)
        {
            try
            {
                lock (_runningServiceLock)
                {
                    // Uses substring matching on the raw list. With "analytics,netviz", the
                    // analytics and netviz services stop and secapp keeps running. Any text that
                    // contains a name disables that service.
                    if (_disabledServicesConfig != null && _disabledServicesConfig.Contains(name))
                    {
                        if (_runningServices.TryGetValue(name, out IDynamicService dynamicServiceInstance))
                        {
                            Log.Debug($"Trying to stop service {name}");
                            try
                            {
                                dynamicServiceInstance.stop();
                                // The entry is removed only if stop() succeeds. If stop() throws,
                                // the service stays recorded and the stop is retried on the next
                                // poll.
                                _runningServices.Remove(name);
                            }
                            catch (Exception ex)
                            {
                                Log.Warn(ex, $"Problem stopping dynamic service {name}");
                            }
                            // Sent even when stop() threw. The message uses the type name, not the
                            // short table name.
                            NotifyControllerNewServiceStopped(dynamicService.Name);
                        }
                        else
                        {
                            if (_initialServiceCheck)
                            {
                                Log.Info($"Not starting disabled service {name}");
                            }
                        }
                    }
                    else if (!_runningServices.ContainsKey(name))
                    {
                        Log.Info($"Starting dynamic service {name} [{dynamicService.FullName}]");
                        ADHashMap<String, String> props = new ADHashMap<String, String>();

                        // Compares the simple type name; every other service gets an empty
                        // property map.
                        if (dynamicService.Name == "NetVizSocketCollectorService")
                            props = netvizServiceConfigProps;

                        // Only the name, full name and properties are filled in. Its configuration
                        // object is what configure() receives below.
                        DynamicServiceInfo dynamicServiceInfo = new DynamicServiceInfo(
                                dynamicService.Name,
                                dynamicService.FullName,
                                null,
                                null,
                                props,
                                null,
                                null, false);
                        // This call sits outside the inner try. If the constructor throws, the
                        // outer catch logs it, nothing is recorded, and the next poll tries again.
                        IDynamicService instance = (IDynamicService)Activator.CreateInstance(dynamicService);
                        try
                        {
                            // The order is context, then configuration, then the manager
                            // back-reference, then start().
                            instance.setServiceContext(_serviceContext);
                            instance.configure(dynamicServiceInfo.getConfiguration());
                            instance.setDynamicServiceManager(this);

                            instance.start();
                            _runningServices.Add(name, instance);
                        }
                        catch (Exception ex)
                        {
                            // The failed instance is stopped and not recorded, so the next poll
                            // creates a new one. If this stop() throws, the outer catch logs it
                            // and the start event below is skipped.
                            instance.stop();
                            Log.Warn(ex, $"Failed to start dynamic service {name}");
                        }
                        // Sent whether or not start() succeeded.
                        NotifyControllerNewServiceStarted(dynamicService.Name, dynamicService.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"Failure while checking dynamic service {name}");
            }
        }
    }
}
