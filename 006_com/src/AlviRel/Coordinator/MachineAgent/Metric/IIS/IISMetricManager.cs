/*
 * Sets up IIS metric collection when constructed. It creates an IISUpdater for the machine agent
 * and picks which metrics to enable, either all those allowed by a priority level or those named
 * explicitly with the "IIS|" prefix. It then creates reporters, enables the updater and schedules
 * it on the given executor. Enable, Disable and SetDisabledStatus then switch the updater on and
 * off without changing the schedule.
 */
using System;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Log;
using com.alvirel.ee.util.spi;

namespace AlviRel.Coordinator.MachineAgent.Metric.IIS
{
    class IISMetricManager
    {
        private readonly IISUpdater _iisUpdater;

        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.METRICS.IISMetricManager");

        /// <summary>
        /// Prefix that selects IIS entries from the configured list of enabled perf metric names.
        /// </summary>
        public static readonly string metricIIS = "IIS|";


        public IISMetricManager(MachineAgentManager machineAgent, PerfMetricsConfiguration perfMetricsConfig,
            IAgentScheduledThreadPoolExecutor scheduler)
        {
            _iisUpdater = new IISUpdater(machineAgent);
            // Configuration runs before scheduling, so the updater's first run already has its
            // metrics chosen and reporters created.
            ConfigureAndBeginIisMetricCollection(perfMetricsConfig, scheduler);
        }

        private void ConfigureAndBeginIisMetricCollection(PerfMetricsConfiguration perfMetricsConfig,
            IAgentScheduledThreadPoolExecutor scheduler)
        {
            ConfigureIisMetricCollection(perfMetricsConfig);
            BeginIisMetricCollection(scheduler);
        }

        private void ConfigureIisMetricCollection(PerfMetricsConfiguration perfMetricsConfig)
        {
            var priority = perfMetricsConfig.PriorityLevel;

            // A positive priority level takes precedence, and the explicit name list is then
            // ignored entirely.
            if (priority > 0)
            {
                _iisUpdater.EnableMetricsBasedOnPriority(priority);
            }
            else
            {
                foreach (var metric in perfMetricsConfig.EnabledPerfMetrics)
                {
                    if (metric.StartsWith(metricIIS))
                    {
                        _iisUpdater.EnableMetricBasedOnName(metric);
                    }
                }
            }

            // Reporters are created only after every metric has been selected, whichever path was
            // taken.
            _iisUpdater.CreateReporters();
            Enable();
        }

        private void BeginIisMetricCollection(IAgentScheduledThreadPoolExecutor scheduler)
        {
            // Initial delay 0, so the first run happens at once and later runs are spaced 60
            // seconds apart.
            scheduler.scheduleWithFixedDelay(_iisUpdater, 0, 60, AgentTimeUnit.SECONDS); // do every 60 seconds
            Log.Info("Started IIS metric collection");
        }

        public void Enable()
        {
            _iisUpdater.Enable();
        }

        public void Disable()
        {
            _iisUpdater.Disable();
        }

        /// <summary>
        /// A value of true means disabled, so true calls Disable and false calls Enable.
        /// </summary>
        public void SetDisabledStatus(bool value)
        {
            Log.Info($"IIS Metric Manager is : [{(value ? "disabled" : "enabled")}]");
            if (value)
                Disable();
            else
                Enable();
        }
    }
}
