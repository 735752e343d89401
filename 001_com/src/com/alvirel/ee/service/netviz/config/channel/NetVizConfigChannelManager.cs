/*
 * Periodically runs a configuration refresh through a NetVizConfigurationChannel that has a fixed
 * set of listeners registered. The constructor reads the refresh interval, builds the channel with
 * a REST request factory, wraps it in a refresh task, registers the listeners and schedules the
 * task, so the manager runs as soon as it is built. stop cancels the scheduled task. start
 * re-reads the interval and schedules the same task again only when not started, and restart
 * performs stop then start.
 */
using AlviRel.Log;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.processing.jobs;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using System;
using static System.Convert;

namespace com.alvirel.ee.service.netviz.config.channel
{
    public class NetVizConfigChannelManager : INetVizServiceLifeCycleListener
    {

        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizConfigChannelManager");

        /// <summary>
        /// This is static, so every instance shares it, and each setProperties call overwrites it
        /// for all of them.
        /// </summary>
        private static volatile int configRefreshInterval = CONFIG_TASK_DEFAULT_REFRESH_INTERVAL;
        public const string PROP_CONFIG_REFRESH_INTERVAL = "netviz.config.refresh.interval.millis";
        protected internal INetVizCollectorService netVizService;
        private NetVizConfigurationRefreshTask netVizConfigRefreshTask;
        private IAgentScheduledFuture netVizConfigRefreshTaskFuture;
        private NetVizPropertyReader propertyReader;
        private bool started;
        public const int CONFIG_TASK_INITIAL_DELAY = 5;
        public const int CONFIG_TASK_DEFAULT_REFRESH_INTERVAL = 60;
        public const int CONFIG_TASK_CANCELLATION_WAIT = 2; //wait in seconds

        public NetVizConfigChannelManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties)
        {

            this.netVizService = netVizService;
            this.propertyReader = netVizService.getNetVizPropertyReader();

            // This must run before scheduleConfigRefreshTask, which reads configRefreshInterval
            // when scheduling.
            setProperties(serviceProperties);


            // One factory and one channel are built per manager and kept only through the refresh
            // task and the registered listeners.
            com.alvirel.ee.service.netviz.rest.controller.INetVizRESTRequestFactory netVizRestFactory = new com.alvirel.ee.service.netviz.rest.controller.NetVizRESTRequestFactory();

            //Initialize the NetVizConfigChannel object
            NetVizConfigurationChannel netVizConfigurationChannel = new NetVizConfigurationChannel(netVizService, netVizService.getConfigChannel(), netVizRestFactory);

            // Create the task to be scheduled to be called periodically - It would call the function in the channel to actually get the config
            netVizConfigRefreshTask = new NetVizConfigurationRefreshTask(netVizConfigurationChannel);


            // Setup the Listeners to be updated when config changes
            initConfigChannelListeners(netVizConfigurationChannel);

            // Schedule the repeated task
            scheduleConfigRefreshTask();
            log.Info("NetViz: Initialized config manager");
        }

        /// <summary>
        /// The method is protected and virtual, so a subclass can replace the whole listener set.
        /// Listeners are added to the channel in the order written here.
        /// </summary>
        protected internal virtual void initConfigChannelListeners(NetVizConfigurationChannel netVizConfigChannel)
        {
            // These two listeners receive the service itself; the flow-group registrar and the
            // deleted-flow-group listener receive only its flow group registry.
            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizAgentConfigurator(netVizService));
            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizAgentRegistrar(netVizService));

            // Register the NetViz Flow Groups
            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizFlowGroupsRegistrar(netVizService.getFlowGroupRegistry()));
            //Setup NetViz Agents NetViz Metadata Configuration

            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizMetadataListener(netVizService));
            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizActiveFlowGroupListener(netVizService));
            netVizConfigChannel.addConfigRefreshListeners(new com.alvirel.ee.service.netviz.config.listeners.NetVizDeletedFlowGroupListener(netVizService.getFlowGroupRegistry()));
        }
        /*
		 * Schedule a task to run on a periodic interval and get the configuration from the backend if changed
		 */
        private void scheduleConfigRefreshTask()
        {
            // The task first runs after CONFIG_TASK_INITIAL_DELAY (5) and then at
            // configRefreshInterval, both in AgentTimeUnit.SECONDS. The returned future is kept so
            // stop can cancel it.
            netVizConfigRefreshTaskFuture = netVizService.getAgentServiceContext().getAgentScheduler().scheduleWithFixedDelay(netVizConfigRefreshTask, CONFIG_TASK_INITIAL_DELAY, NetVizConfigChannelManager.configRefreshInterval, AgentTimeUnit.SECONDS);
            this.started = true;
            log.Info($"NetVizConfigurationRefreshTask scheduled to run every [{NetVizConfigChannelManager.configRefreshInterval}] seconds");
        }

        private void setProperties(ADMap<string, string> serviceProperties)
        {
            // A missing or unparseable property falls back to CONFIG_TASK_DEFAULT_REFRESH_INTERVAL
            // (60).
            NetVizConfigChannelManager.configRefreshInterval = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(propertyReader.readProperty(PROP_CONFIG_REFRESH_INTERVAL, serviceProperties), CONFIG_TASK_DEFAULT_REFRESH_INTERVAL);
        }

        public virtual void stop()
        {
            // The constructor always schedules, so the future is set here; it is replaced when
            // start schedules again.
            netVizConfigRefreshTaskFuture.cancel(CONFIG_TASK_CANCELLATION_WAIT);
            this.started = false;
            log.Info("NetViz: stopped config manager");
        }
        public virtual void start(ADMap<string, string> serviceProperties)
        {
            // Checking started keeps a second copy of the task from being scheduled while one is
            // active. On restart, the properties passed in replace the interval before
            // rescheduling.
            if (!started) {
                setProperties(serviceProperties);
                scheduleConfigRefreshTask();
                log.Info("NetViz: started config manager");
            }
        }

        public virtual void restart(ADMap<string, string> serviceProperties)
        {
            // Because stop cancels unconditionally and start then schedules afresh, restart also
            // picks up a changed refresh interval.
            stop();
            start(serviceProperties);
        }
        public virtual bool isStarted()
        {
            return started;
        }


    }

}
