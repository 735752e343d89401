/*
 * Collects ids of active flow groups reported by collectors into a bounded queue, which is emptied
 * whenever a request needs them. It also runs a refresh task on the agent scheduler with a fixed
 * delay between runs. The constructor reads the service properties before it schedules the task,
 * because those properties set both the minimum controller version and the refresh interval that
 * scheduling uses. The started flag links stop, start and restart. stop cancels the scheduled run
 * and clears the flag, so a later start re-reads the properties and schedules again, while a start
 * issued during a run does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AlviRel.Log;

using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.constants;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.processing.jobs;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.version;

namespace com.alvirel.ee.service.netviz.config.channel
{
    public class NetVizActiveFlowGroupManager : INetVizServiceLifeCycleListener
    {
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(NetVizActiveFlowGroupManager));

        private const String PROP_ACTIVE_FLOWGROUP_REFRESH_INTERVAL = "netviz.active.flowgroup.refresh.interval.seconds";
        public const String PROP_ACTIVE_FLOWGROUPS_MIN_SUPPORTED_CONTROLLER_VERSION = "netviz.activeflowgroups.min.controller.version";
        /// <summary>
        /// Seconds before the first refresh run. After that, the scheduler waits the refresh
        /// interval between the end of one run and the start of the next, so with defaults the
        /// first run comes at 120 s and the next about 86400 s after it ends.
        /// </summary>
        public const int ACIVE_FLOWGROUP_TASK_INITIAL_DELAY = 120; // 2 mins
        public const int ACIVE_FLOWGROUP_TASK_DEFAULT_REFRESH_INTERVAL = 86400; // 1 day - default value for active flowgroup refresh interval
        public const int ACIVE_FLOWGROUP_TASK_CANCELLATION_WAIT = 2;

        protected internal INetVizCollectorService netVizService;
        private NetVizActiveFlowGroupRefreshTask netVizActiveFlowGroupRefreshTask;
        private IAgentScheduledFuture netVizActiveFlowGroupRefreshTaskFuture;
        /// <summary>
        /// Static, so every instance of this manager reads and writes the same interval, and
        /// volatile makes a value written by setProperties visible to other threads. It starts at
        /// one day and is replaced on each setProperties call.
        /// </summary>
        private static volatile int activeFlowGroupRefreshInterval = ACIVE_FLOWGROUP_TASK_DEFAULT_REFRESH_INTERVAL;
        /// <summary>
        /// Bounded to the registry's maximum flow group count. With the exception policy, adding
        /// beyond that bound throws, and updateActiveFlowGroupIds catches the exception.
        /// </summary>
        private BoundedConcurrentLinkedQueue<long?> activeFlowGroupIds;
        /// <summary>
        /// True between scheduling and stop, so start schedules only once until stop runs.
        /// </summary>
        private bool started = false;
        private ControllerVersion supportedControllerVersion;
        private NetVizPropertyReader propertyReader;

        public NetVizActiveFlowGroupManager(INetVizCollectorService netVizService, ADMap<String, String> serviceProperties)
        {
            this.netVizService = netVizService;
            propertyReader = netVizService.getNetVizPropertyReader();
            this.activeFlowGroupIds = new BoundedConcurrentLinkedQueue<long?>(this.netVizService.getFlowGroupRegistry().getMaxFlowGroupCount(), BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, $"{nameof(NetVizActiveFlowGroupManager)}", "active-flowgroups-limit");
            // Must run before scheduling, because scheduleActiveFlowGroupRefreshTask reads the
            // interval that this call sets.
            setProperties(serviceProperties);
            this.netVizActiveFlowGroupRefreshTask = new NetVizActiveFlowGroupRefreshTask(this, this.netVizService.getFlowGroupRegistry());
            scheduleActiveFlowGroupRefreshTask();
            log.Info("NetViz: Initialized active flowgroup manager");
        }

        /// <summary>
        /// fetch active flowgroups to be sent in netvizrequest
        /// </summary>
        /// <returns></returns>
        public virtual ADConcurrentHashSet<long?> drainActiveFlowGroups()
        {
            // A new set is made on each call, and because it is a hash set, an id reported several
            // times before the drain appears once.
            ADConcurrentHashSet<long?> activeFGs = new ADConcurrentHashSet<long?>();
            activeFlowGroupIds.drainTo(activeFGs);
            return activeFGs;
        }

        /// <summary>
        /// aggregate active flowgroups reported from collectors
        /// </summary>
        /// <param name="activeFlowGroupIds"></param>
        public virtual void updateActiveFlowGroupIds(ICollection<long?> activeFlowGroupIds)
        {
            try
            {
                this.activeFlowGroupIds.addAll(activeFlowGroupIds);
            }
            catch (Exception e)
            {
                // Failures, such as going past the queue bound, are only logged, so callers never
                // get an exception from this method.
                log.Warn($"Failed to add active flowgroupIds={activeFlowGroupIds.ToString()} with error message={e.Message}");
            }
        }

        public virtual NetVizActiveFlowGroupRefreshTask getNetVizActiveFlowGroupRefreshTask()
        {
            return netVizActiveFlowGroupRefreshTask;
        }

        private void scheduleActiveFlowGroupRefreshTask()
        {
            // Uses the current static interval, so a later change to the interval takes effect
            // only once the task is scheduled again through start or restart.
            netVizActiveFlowGroupRefreshTaskFuture = netVizService.getAgentServiceContext().getAgentScheduler().scheduleWithFixedDelay(netVizActiveFlowGroupRefreshTask, ACIVE_FLOWGROUP_TASK_INITIAL_DELAY, activeFlowGroupRefreshInterval, AgentTimeUnit.SECONDS);
            started = true;
            log.Info($"NetVizActiveFlowGroupRefreshTask scheduled to run every [{activeFlowGroupRefreshInterval}] seconds");
        }
        private void setProperties(ADMap<String, String> serviceProperties)
        {
            setSupportedControllerVersion(propertyReader.readProperty(PROP_ACTIVE_FLOWGROUPS_MIN_SUPPORTED_CONTROLLER_VERSION, serviceProperties));
            // The default is passed as the fallback, so a missing or non-numeric property gives
            // 86400 seconds.
            NetVizActiveFlowGroupManager.activeFlowGroupRefreshInterval = StringOperations.safeParseInteger(propertyReader.readProperty(PROP_ACTIVE_FLOWGROUP_REFRESH_INTERVAL, serviceProperties), ACIVE_FLOWGROUP_TASK_DEFAULT_REFRESH_INTERVAL);
        }

        public virtual ControllerVersion getSupportedControllerVersion()
        {
            return this.supportedControllerVersion;
        }

        /// <summary>
        /// set supported version
        /// </summary>
        /// <param name="supportedVersion"></param>
        public virtual void setSupportedControllerVersion(String supportedVersion)
        {
            // Read only for the log line below.
            ControllerVersion controllerVersion = netVizService.getConfigChannel().getControllerVersion();
            this.supportedControllerVersion = new ControllerVersion(supportedVersion, null);
            // A configured version that is not at least GA_VERSION_4_4_0 is replaced with
            // VERSION_4_5_0 and a warning is logged.
            if (!this.supportedControllerVersion.isGreaterThanEquals(NetVizVersionConstants.GA_VERSION_4_4_0))
            {
                this.supportedControllerVersion = NetVizVersionConstants.VERSION_4_5_0;
                log.Warn($"NetViz: Incorrect supported controller version={supportedVersion}. Version should be in format 'd-d-d' and set to correct value. Using default version={this.supportedControllerVersion.ToString()}");
            }
            log.Info($"NetViz: Active flowgroup ids enabled state={netVizService.supportsControllerVersion(this.supportedControllerVersion)} with current controller version={controllerVersion.ToString()}");
        }

        public virtual void stop()
        {
            // Clearing started after the cancel lets the next start call re-read the properties
            // and schedule the task again.
            netVizActiveFlowGroupRefreshTaskFuture.cancel(ACIVE_FLOWGROUP_TASK_CANCELLATION_WAIT);
            started = false;
            log.Info("NetViz: stopped active flowgroup manager");
        }

        public virtual void start(ADMap<String, String> serviceProperties)
        {
            // A start call made while the task is scheduled is ignored, and the properties passed
            // to it are not applied.
            if (!started)
            {
                setProperties(serviceProperties);
                scheduleActiveFlowGroupRefreshTask();
                log.Info("NetViz: started active flowgroup manager");
            }
        }

        public virtual void restart(ADMap<String, String> serviceProperties)
        {
            // stop clears started, so the start that follows always re-reads the properties and
            // reschedules.
            stop();
            start(serviceProperties);
        }
    }
}
