/*
 * Collects CLR performance counter readings on a fixed timer and hands them to the agent's metric
 * handler. The counter list in _metrics is built from custom XML counters during configure and
 * from the built-in CLR table during start. In standalone mode start takes every built-in entry;
 * otherwise it takes a priority tier or a list of names from the communicator. The same list goes
 * to the poller that start schedules. Hot disable cancels the timer and stops the poller, and hot
 * enable builds and schedules a new one. The interval from configuration is read only when a
 * poller is scheduled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.spi;
using com.alvirel.org.w3c.dom;
using AlviRel.Agent;
using AlviRel.Agent.CLRMetrics;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.CLRService
{
    /// <summary>
    /// Works both as the config listener for its own properties and as an observer of the hot
    /// enable/disable notifier, which reaches it through update.
    /// </summary>
    class CLRMetricsService : IServicePropertyListener, IAgentService, Service, AlviRel.Utils.Wrappers.Observer
    {
        /**
          * Methods & methodNames for Service Configuration Properties
          */
        private const int DefaultUpdateIntervalInSec = 60;
        protected static readonly LazyLogger Log = new LazyLogger("com.alvirel.METRICS.CLRMetricsService");
        /// <summary>
        /// One shared list that AddMetric and DeleteMetric change in place and that each new poller
        /// receives through its constructor.
        /// </summary>
        private readonly List<PerfCounterMetricDefinition> _metrics = new List<PerfCounterMetricDefinition>();
        /// <summary>
        /// Both handles are swapped to null with Interlocked.Exchange in StopMetricPoller, so when
        /// two stops race only one caller gets a non-null handle to cancel or stop.
        /// </summary>
        private volatile IAgentScheduledFuture _updaterScheduledFuture;
        private volatile MetricPoller _metricPoller;
        /// <summary>
        /// Changing this does not reschedule a running timer. The new value is used only the next
        /// time ScheduleMetricPoller runs, such as on a hot enable.
        /// </summary>
        private int _updateIntervalInSec = DefaultUpdateIntervalInSec;

        /// <summary>
        /// The names the config manager watches for this service: the shared node properties plus
        /// the update interval, all added by the static constructor.
        /// </summary>
        private static readonly ADHashSet<string> _Properties = new ADHashSet<string>(3);
        private const string _UpdateIntervalInSecondsProperty = "update-interval-in-seconds";

        static CLRMetricsService()
        {   
            BaseNodeProperties.AddNodeProperties(_Properties);
            _Properties.add(_UpdateIntervalInSecondsProperty);
        }

        #region configs: Updates the values in this service when configuration change notification is received.

        /**
         *  IServicePropertyListener implementation start.
         */
        public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {
            Log.Info($"Received property update for [{propertyName}], value [{newPropertyValue}]");

            // A null propertyName throws here. For the interval, Convert.ToInt32 turns null into 0
            // and throws FormatException on non-numeric text, and that exception reaches the
            // caller.
            if (propertyName.Equals(_UpdateIntervalInSecondsProperty))
            {
                _updateIntervalInSec = Convert.ToInt32(newPropertyValue);
            }
            else
            {
                // Any watched property other than the interval belongs to the shared node
                // settings.
                BaseNodeProperties.PropertyChanged(propertyName, newPropertyValue);
            }
        }

        /**
          *  Service API
          */
        public virtual string getName() { return "CLRMetricsService"; }

        public virtual void setServiceContext(IServiceContext serviceContext)
        {
            serviceContext.getKernel().getConfigManager().registerConfigPropertyChangeListener(
                getName(), _Properties, this);
        }

        public virtual void configure(IServiceConfig serviceConfig)
        {
            setServiceProperties(serviceConfig.getConfigProperties());
            SetCustomConfig(serviceConfig.getCustomConfig());
        }

        /// <summary>
        /// Sends each watched key through servicePropertyChanged, so startup values follow the same
        /// path as live updates. Keys outside _Properties are ignored.
        /// </summary>
        private void setServiceProperties(ADMap<string, string> serviceProperties)
        {
            foreach (var key in serviceProperties.Keys)
            {
                if (_Properties.Contains(key))
                {
                    var value = serviceProperties.get(key);
                    servicePropertyChanged(getName(), key, value);
                }
            }
        }

        /// <summary>
        /// The scheduled task. It is tied to the single poller it was built with, so a later poller
        /// needs a new updater.
        /// </summary>
        class MetricUpdater : IAgentRunnable
        {
            private MetricPoller _poller;
            public MetricUpdater(MetricPoller poller)
            {
                _poller = poller;
            }

            void IAgentRunnable.run()
            {
                try
                {
                    // These guards skip one tick without stopping the schedule. The next tick
                    // checks again, so polling resumes once the agent is enabled and the config
                    // channel is ready.
                    if (!DotNetAgent.Configuration.Enabled || BaseMethodInterceptorDelegatorBoot.isDisabled())
                    {
                        Log.Trace("Agent is disabled. Skipping metrics update.");
                        return;
                    }

                    if (!DotNetAgent.Kernel.getConfigManager().getIConfigChannel().isInitialized())
                    {
                        Log.Trace("Agent configuration channel is not initialized. Skipping metrics update.");
                        return;
                    }

                    Log.Trace("Polling CLR metrics");
                    _poller.Update();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Other failures are logged and kept inside run, so a single bad poll does not
                    // throw into the scheduler.
                    Log.Warn(e.ToString());
                }
            }
        }

        /**
         * Metric update service lifecycle
         */

        private void ScheduleMetricPoller()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug($"Metrics: {CollectionHelper.collectionToString(_metrics)}");
            }

            // The handler and the shared _metrics list are given to whichever poller is chosen
            // below.
            IMetricHandler metricHandler = LifeCycleManager.getInjector().getMetricHandler();

            // Depending on whether we are in an Azure Web App or not, a different poller is used.
            if (SystemInformation.IsAzureWebApp())
            {
                _metricPoller = new AzureMetricPoller(_metrics, metricHandler);
            }
            else
            {
                _metricPoller = new StandardMetricPoller(_metrics, metricHandler);
            }

            var updater = new MetricUpdater(_metricPoller);

            // Example: with an interval of 30, the first Update runs 30 seconds after this call
            // and then every 30 seconds.
            _updaterScheduledFuture = AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(
                updater, _updateIntervalInSec, _updateIntervalInSec, AgentTimeUnit.SECONDS);
        }

        private void StopMetricPoller()
        {
            if (_updaterScheduledFuture != null)
            {
                // The timer is cancelled before the poller is stopped, so no new tick starts on a
                // poller that has already been stopped.
                IAgentScheduledFuture toDispose = Interlocked.Exchange(ref _updaterScheduledFuture, null);
                if (toDispose != null) toDispose.cancel(true);

            }
            if (_metricPoller != null)
            {
                var toDispose = Interlocked.Exchange(ref _metricPoller, null);
                toDispose?.Stop();
            }
            
        }

        public virtual void allServicesStarted() { }

        public virtual void start()
        {
            Log.Debug("Starting");
            // The built-in metrics are added before the poller is scheduled, so the first tick
            // already sees them.
            ApplyConfiguredClrPerfMetrics();

            LifeCycleManager.getInjector().hotEnableDisableNotifier().registerHotEnableDisableObserver(this);

            ScheduleMetricPoller();
        }

        public virtual void stop()
        {
            Log.Debug("Stopping");
            // remove Hot Disable / Hot Enable support ..
            LifeCycleManager.getInjector().hotEnableDisableNotifier().deregisterEnableDisableListeners(this);

            StopMetricPoller();
        }

        public virtual void hotDisable()
        {
            Log.Debug("Hot disable");
            StopMetricPoller();
        }

        public virtual void hotEnable()
        {
            Log.Debug("Hot enable");
            ScheduleMetricPoller();
        }

        /// <summary>
        /// Reads every perf-counters/counter child of the service's XML config. Each node must have
        /// both cat and name attributes, or reading .Value throws. These counters are built without
        /// a display name.
        /// </summary>
        private void SetCustomConfig(IServiceConfigData iServiceConfigData)
        {           
            if (iServiceConfigData == null)
                return;
            Element element = iServiceConfigData.getConfigElement() as Element;
            if (element == null)
                return;
            System.Xml.XmlElement xmlElement = element.getBaseElement();
            if (xmlElement == null)
                return;
            System.Xml.XmlNodeList nodeList = xmlElement.SelectNodes("perf-counters/counter");
            foreach (System.Xml.XmlNode node in nodeList)
            {
                string category = node.Attributes["cat"].Value;
                string name = node.Attributes["name"].Value;
                // Added with replace=false, so for duplicate category/name pairs the first one
                // listed wins.
                AddMetric(new PerfCounterMetricDefinition(category, name, false), false);
            }
        }

        /// <summary>
        /// Identity is the category plus the counter name. With replace=true a matching entry is
        /// removed and the new definition is appended at the end. With replace=false the existing
        /// entry stays and the new one is dropped.
        /// </summary>
        private void AddMetric(PerfCounterMetricDefinition def, bool replace)
        {
            if (MetricFound(def))
            {
                if (replace)
                {
                    DeleteMetric(def);
                }
                else
                {
                    return;
                }
            }

            _metrics.Add(def);
        }

        private void DeleteMetric(PerfCounterMetricDefinition def)
        {
            // Removes only the first match and returns at once. Continuing the foreach after
            // Remove would throw InvalidOperationException, because the list changed during
            // enumeration.
            foreach (PerfCounterMetricDefinition metric in _metrics)
            {
                if(metric.Category == def.Category && metric.Name == def.Name)
                {
                    _metrics.Remove(metric);
                    return;
                }
            }
        }

        /// <summary>
        /// Compares only Category and Name. A definition with the same counter but a different
        /// display name or SingleRead still counts as found.
        /// </summary>
        private bool MetricFound(PerfCounterMetricDefinition def)
        {
            foreach (PerfCounterMetricDefinition metric in _metrics)
            {
                if(metric.Category == def.Category && metric.Name == def.Name)
                {
                    return true;
                }
            }

            return false;
        }

        #region clr perf metric descriptions
        /// <summary>
        /// Priority is the tier used in AddConfiguredPerfMetrics. Each entry in the table uses 1, 2
        /// or 3.
        /// </summary>
        private struct CLRMetricDescription
        {
            public string Category { get; set; }
            public string Name { get; set; }
            public bool SingleRead { get; set; }
            public int Priority { get; set; }

            public CLRMetricDescription(string category, string name, bool singleRead, int priority)
            {
                Category = category;
                Name = name;
                SingleRead = singleRead;
                Priority = priority;
            }
        }

        /// <summary>
        /// Each key is the metric path passed to the definition as its display name. Each value
        /// names the Windows performance counter category and counter to read. Tier 1 holds 8
        /// entries, tier 2 adds 5 and tier 3 adds 2.
        /// </summary>
        private static readonly Dictionary<string, CLRMetricDescription> clrPerfMetricsMap =
            new Dictionary<string, CLRMetricDescription>
            {
                { "CLR|Memory:Heap|Current Usage (bytes)",      new CLRMetricDescription(".NET CLR Memory", "# bytes in all heaps", true, 1) },
                { "CLR|Memory:Heap|Gen 0 Usage (bytes)",        new CLRMetricDescription(".NET CLR Memory", "Gen 0 heap size", true, 1) },
                { "CLR|Memory:Heap|Gen 1 Usage (bytes)",        new CLRMetricDescription(".NET CLR Memory", "Gen 1 heap size", true, 1) },
                { "CLR|Memory:Heap|Gen 2 Usage (bytes)",        new CLRMetricDescription(".NET CLR Memory", "Gen 2 heap size", true, 1) },
                { "CLR|Garbage Collection|Number of Induced GCs", new CLRMetricDescription(".NET CLR Memory", "# Induced GC", true, 1) },
                { "CLR|Locks and Threads|Sink Blocks In Use",     new CLRMetricDescription(".NET CLR Memory", "# of Sink Blocks in use", true, 2) },
                { "CLR|Memory:Large Object Heap|Current Usage (bytes)", new CLRMetricDescription(".NET CLR Memory", "Large Object Heap size", true, 1) },
                { "CLR|Garbage Collection|GC Time Spent (%)",           new CLRMetricDescription(".NET CLR Memory", "% Time in GC", true, 1) },
                { "CLR|Memory:Heap|Committed (bytes)", new CLRMetricDescription(".NET CLR Memory", "# Total committed Bytes", true, 1) },
                { "CLR|Locks and Threads|Current Logical Threads",     new CLRMetricDescription(".NET CLR LocksAndThreads", "# of current logical Threads", true, 2) },
                { "CLR|Locks and Threads|Current Physical Threads",     new CLRMetricDescription(".NET CLR LocksAndThreads", "# of current physical Threads", true, 2) },
                { "CLR|Locks and Threads|Contention Rate Per Sec",     new CLRMetricDescription(".NET CLR LocksAndThreads", "Contention Rate / Sec", false, 2) },
                { "CLR|Process CPU Burnt (%)",                   new CLRMetricDescription("Process", "% Processor Time", false, 2) },
                { "CLR|Classes|Current Loaded Class Count", new CLRMetricDescription(".NET CLR Loading", "Current Classes Loaded", true, 3) },
                { "CLR|Classes|Total Classes Loaded",       new CLRMetricDescription(".NET CLR Loading", "Total Classes Loaded", true, 3) }
            };

        #endregion

        private void ApplyConfiguredClrPerfMetrics()
        {
            try
            {
                //try to configure the list of clr perf metrics
                if (DotNetAgent.Configuration.Standalone.IsStandalone)
                {
                    //if the agent is running standalone, then just add all metrics.
                    AddConfiguredPerfMetrics(3, new List<string>());
                }
                else
                {
                    //request the list of configured clr perf metrics
                    var cfg = DotNetAgent.Communicator.GetClrPerfMetricsConfig();

                    AddConfiguredPerfMetrics(cfg.Priority, cfg.ClrPerfMetricNames);
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. Polling then runs with whatever the list held before,
                // such as the custom counters alone.
                Log.Warn($"Problem configuring the clr perf metrics: {e}");
            }
        }

        /// <summary>
        /// A positive priority picks every table entry at that tier or lower and ignores the names.
        /// For example, priority 2 gives 13 metrics. Zero or a negative priority uses the names
        /// instead.
        /// </summary>
        private void AddConfiguredPerfMetrics(int configuredPriority, IEnumerable<string> configuredMetrics)
        {
            //try to add all specified metrics from that priority into the metrics list
            if (configuredPriority > 0)
            {
                foreach (var kvp in clrPerfMetricsMap)
                {
                    var m = kvp.Value;
                    if (m.Priority <= configuredPriority)
                    {
                        // replace=true lets a built-in definition with its display name take the
                        // place of a custom counter for the same category and name.
                        AddMetric(new PerfCounterMetricDefinition(m.Category, m.Name, kvp.Key, m.SingleRead), true);
                    }
                }
            }
            else
            {
                //try to apply the specified list of clr perf metrics
                foreach (var n in configuredMetrics)
                {
                    // The lookup uses the dictionary's default case-sensitive comparer, so a name
                    // must match a key exactly. Unknown names are logged and skipped.
                    if (clrPerfMetricsMap.TryGetValue(n, out var m))
                    {
                        AddMetric(new PerfCounterMetricDefinition(m.Category, m.Name, n, m.SingleRead), true);
                    }
                    else
                    {
                        Log.Warn($"Unknown clr perf metric: {n}");
                    }
                }
            }
        }
        /// <summary>
        /// Only notifications from the hot enable/disable notifier are handled. For those, arg must
        /// be a boolean, or the cast throws.
        /// </summary>
        public void update(Observable o, object arg)
        {
            Log.Trace($"Received update from {o}, arg = {arg}");
            if (o is HotEnableDisableNotifier)
            {
                if ((bool)arg) hotEnable(); else hotDisable();
            }
        }


        #endregion
    }
}
