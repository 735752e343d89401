/*
 * Gathers metrics for IIS worker processes (w3wp.exe) on the local machine: process count, working
 * set and CPU%, both per application pool and as totals. Callers first set flags in
 * EnabledMetricsMap by priority or by name, then call CreateReporters, which builds the total
 * metrics only for flags that are set at that moment. On each run, WMI supplies pids, pool names
 * and working sets. Pools seen earlier but now absent report zeros, current pools report counts
 * and working set, and CPU is then read from perf counters for the pids collected along the way.
 * Enable and Disable switch every registered metric, including ones created later.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineAgent.Metric.IIS
{
    internal class IISUpdater : IAgentRunnable {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.METRICS.IISUpdater");

        private static readonly string WorkingProcessesMetricName = IISMetricManager.metricIIS + "Number of working processes";
        private static readonly string WorkingSetMetricName = IISMetricManager.metricIIS + "Working Set";
        private static readonly string CpuMetricName = IISMetricManager.metricIIS + "CPU%";

        /// <summary>
        /// Holds exactly the three metric names added in the constructor, all starting false.
        /// Lookups elsewhere index it directly, so no other key may be used.
        /// </summary>
        internal readonly Dictionary<string, bool> EnabledMetricsMap = new Dictionary<string, bool>();
        
        private readonly MachineAgentManager _machineAgent;

        public IISMetric NumberOfWorkingProcesses { get; private set; }
        public IISMetric WorkingSet { get; private set; }
        public IISMetric Cpu { get; private set; }

        private const string MoProcessIdKeyName = "ProcessId";
        private const string MoCommandLineKeyName = "CommandLine";
        private const string MoWorkingSetSizeKeyName = "WorkingSetSize";
        /// <summary>
        /// Captures the text after "-ap", optional whitespace and a double quote, up to the next
        /// quote. For example, `w3wp.exe -ap "DefaultAppPool" -v` yields DefaultAppPool.
        /// </summary>
        private const string MoCmdLineAppPoolRegexPattern = "-ap\\s*\"([^\"]+)";
        private static readonly Regex MoAppPoolCmdLineCompiledRegex = new Regex(MoCmdLineAppPoolRegexPattern, RegexOptions.Compiled);
        
        /// <summary>
        /// Per-pool metrics are created the first time a pool is seen and are never removed. Pools
        /// that stop running keep reporting zeros.
        /// </summary>
        private Dictionary<string, AppPoolMetrics> mapAppPoolToMetrics = new Dictionary<string, AppPoolMetrics>();

        private static readonly string metricIISAppPools = IISMetricManager.metricIIS + "Application Pools|";

        private List<IISMetric> iisMetrics = new List<IISMetric>();
        private const string cpuCounterCategory = "Process";
        private const string cpuCounterName = "% Processor Time";
        private bool _enabled;

        public IISUpdater(MachineAgentManager machineAgent) {
            _machineAgent = machineAgent;
            EnabledMetricsMap.Add(WorkingProcessesMetricName, false);
            EnabledMetricsMap.Add(WorkingSetMetricName, false);
            EnabledMetricsMap.Add(CpuMetricName, false);
        }

        /// <summary>
        /// This must run after the flags are set. A total metric stays null if its flag is turned
        /// on later, yet the report methods would still report through it.
        /// </summary>
        public void CreateReporters() {
            if (EnabledMetricsMap[WorkingProcessesMetricName]) {
                NumberOfWorkingProcesses = new IISMetric(WorkingProcessesMetricName, 1);
                AddIISMetric(NumberOfWorkingProcesses);
            }

            if (EnabledMetricsMap[WorkingSetMetricName]) {
                WorkingSet = new IISMetric(WorkingSetMetricName, 1);
                AddIISMetric(WorkingSet);
            }

            if (EnabledMetricsMap[CpuMetricName]) {
                Cpu = new IISMetric(CpuMetricName, 1);
                AddIISMetric(Cpu);
            }
        }

        /// <summary>
        /// Only turns flags on. For example, priority 1 or 2 enables CPU and working set, 3 or more
        /// also enables the process count, and 0 or below enables nothing.
        /// </summary>
        public void EnableMetricsBasedOnPriority(int configuredPriority) {
            if (configuredPriority >= 1) {
                EnabledMetricsMap[CpuMetricName] = true;
                EnabledMetricsMap[WorkingSetMetricName] = true;
            }

            if (configuredPriority >= 3) {
                EnabledMetricsMap[WorkingProcessesMetricName] = true;
            }
        }

        public void EnableMetricBasedOnName(string name) {
            if (EnabledMetricsMap.ContainsKey(name)) {
                EnabledMetricsMap[name] = true;
            } else {
                Log.Warn($"Unknown IIS perf metric: {name}");
            }
        }

        /// <summary>
        /// Reports once if at least one flag is set, and does nothing when all three are off.
        /// </summary>
        public void run() {
            foreach (KeyValuePair<string, bool> metricEnabled in EnabledMetricsMap) {
                if (metricEnabled.Value) {
                    reportMetrics();
                    return;
                }
            }
        }

        private void reportMetrics() {
            Dictionary<string, List<int>> mapApppoolToWorkingProc =
                new Dictionary<string, List<int>>();
            Dictionary<int, long> mapPidToWorkingSetSize = new Dictionary<int, long>();
            ReadProcessInfoFromWMI(mapApppoolToWorkingProc, mapPidToWorkingSetSize);

            // This runs before new pools are registered, so it zeros only pools from earlier runs
            // that are missing from this WMI read.
            ReportNonWorkingAppPoolMetrics(mapApppoolToWorkingProc);

            List<PerfCounterMetricDefinition> perfMetrics = new List<PerfCounterMetricDefinition>();
            Dictionary<PerfCounterMetricDefinition, string> perfMetricToAppPool =
                new Dictionary<PerfCounterMetricDefinition, string>();
            // Fills perfMetrics and perfMetricToAppPool as side outputs, one CPU counter per pid,
            // which ReportCpuMetrics then consumes.
            ReportWorkingSetAndWorkingProcessesCountMetrics(mapApppoolToWorkingProc, mapPidToWorkingSetSize, perfMetrics, perfMetricToAppPool);

            ReportCpuMetrics(perfMetrics, perfMetricToAppPool);
        }

        private void ReportCpuMetrics(List<PerfCounterMetricDefinition> perfMetrics,
            Dictionary<PerfCounterMetricDefinition, string> perfMetricToAppPool) {
            // CPU is skipped both when its flag is off and when perf counters are globally
            // disabled.
            if (!EnabledMetricsMap[CpuMetricName] || !Configuration.Instance.PerfCountersEnabled) {
                return;
            }

            long totalCpuValue = 0;
            // The results line up by index with perfMetrics, and a null entry means no reading for
            // that pid.
            float?[] cpuPercentages = CLRPerfCountersManager.Instance.GetPerformanceCounterOfProcessInstance(perfMetrics);
            Dictionary<string, long> appPoolToCpuUsage = new Dictionary<string, long>();
            for (int i = 0; i < perfMetrics.Count; i++) {
                float? cpuPercentage = cpuPercentages[i];
                if (!cpuPercentage.HasValue) {
                    continue;
                }

                PerfCounterMetricDefinition perfCounterMetricDefinition = perfMetrics[i];
                string appPool = perfMetricToAppPool[perfCounterMetricDefinition];
                if (!appPoolToCpuUsage.ContainsKey(appPool)) {
                    appPoolToCpuUsage[appPool] = 0;
                }

                // The cast truncates the fraction. For example, a pool with pids at 10.5 and 20.9
                // sums to 10 + 20 = 30, and with another pool at 5.0 the total is 35.
                long value = (long) cpuPercentage.Value;
                appPoolToCpuUsage[appPool] += value;
                totalCpuValue += value;
            }

            // A pool whose readings were all null gets no CPU report this run.
            foreach (string appPool in appPoolToCpuUsage.Keys) {
                mapAppPoolToMetrics[appPool].Cpu.report(appPoolToCpuUsage[appPool]);
            }
            Cpu.report(totalCpuValue);
        }

        private void ReportWorkingSetAndWorkingProcessesCountMetrics(Dictionary<string, List<int>> mapApppoolToWorkingProc, Dictionary<int, long> mapPidToWorkingSetSize, List<PerfCounterMetricDefinition> perfMetrics,
            Dictionary<PerfCounterMetricDefinition, string> perfMetricToAppPool) {
            long totalWorkingSetValue = 0;
            foreach (string appPool in mapApppoolToWorkingProc.Keys) {
                if (!mapAppPoolToMetrics.ContainsKey(appPool)) {
                    mapAppPoolToMetrics[appPool] = new AppPoolMetrics(_machineAgent, appPool, this);
                }

                List<int> workingProcesses = mapApppoolToWorkingProc[appPool];
                long totalAppPoolsWorkingSet = 0;
                foreach (int pid in workingProcesses) {
                    if (EnabledMetricsMap[WorkingSetMetricName]) {
                        // Every pid in the pool lists was also written to this map during the same
                        // WMI read, so the lookup succeeds.
                        long appPoolWorkingSet = mapPidToWorkingSetSize[pid];
                        totalAppPoolsWorkingSet += appPoolWorkingSet;
                        totalWorkingSetValue += appPoolWorkingSet;
                    }

                    if (EnabledMetricsMap[CpuMetricName]) {
                        PerfCounterMetricDefinition perfMetric = new PerfCounterMetricDefinition(cpuCounterCategory, cpuCounterName, pid, false);
                        perfMetrics.Add(perfMetric);
                        perfMetricToAppPool[perfMetric] = appPool;
                    }
                }

                if (EnabledMetricsMap[WorkingProcessesMetricName]) {
                    mapAppPoolToMetrics[appPool].NumberOfWorkingProcesses.report(mapApppoolToWorkingProc[appPool].Count);
                }

                if (EnabledMetricsMap[WorkingSetMetricName]) {
                    mapAppPoolToMetrics[appPool].WorkingSet.report(totalAppPoolsWorkingSet);
                }
            }

            if (EnabledMetricsMap[WorkingProcessesMetricName]) {
                // The total counts distinct pids across all pools, while each pool's figure is the
                // length of its own list.
                NumberOfWorkingProcesses.report(mapPidToWorkingSetSize.Count);
            }

            if (EnabledMetricsMap[WorkingSetMetricName]) {
                WorkingSet.report(totalWorkingSetValue);
            }
        }

        private void ReportNonWorkingAppPoolMetrics(Dictionary<string, List<int>> mapApppoolToWorkingProc) {
            foreach (string appPool in mapAppPoolToMetrics.Keys) {
                if (!mapApppoolToWorkingProc.ContainsKey(appPool)) {
                    if (EnabledMetricsMap[WorkingProcessesMetricName]) {
                        mapAppPoolToMetrics[appPool].NumberOfWorkingProcesses.report(0);
                    }

                    if (EnabledMetricsMap[WorkingSetMetricName]) {
                        mapAppPoolToMetrics[appPool].WorkingSet.report(0);
                    }

                    if (EnabledMetricsMap[CpuMetricName]) {
                        mapAppPoolToMetrics[appPool].Cpu.report(0);
                    }
                }
            }
        }

        private void ReadProcessInfoFromWMI(Dictionary<string, List<int>> mapApppoolToWorkingProc, Dictionary<int, long> mapPidToWorkingSetSize)
        {
            // Queries the local root\cimv2 namespace for processes named w3wp.exe.
            var scope = new ManagementScope(@"\\" + "localhost" + @"\root\cimv2");
            var query = new SelectQuery("SELECT * FROM Win32_Process where Name = 'w3wp.exe'");
            using (var searcher = new ManagementObjectSearcher(scope, query))
            {
                using (var processList = searcher.Get()) {
                    foreach (ManagementObject process in processList) {
                        // Disposes each WMI object after use, including when it is skipped.
                        using (process) {
                            if (!TryGetProcessInfo(process, out int pid, out string appPool, out long workingSetSize, out string errorMessage)) {
                                Log.Trace($"Skipping- {errorMessage}");
                                continue;
                            }

                            mapPidToWorkingSetSize[pid] = workingSetSize;
                            if (!mapApppoolToWorkingProc.ContainsKey(appPool)) {
                                mapApppoolToWorkingProc[appPool] = new List<int>();
                            }

                            mapApppoolToWorkingProc[appPool].Add(pid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first missing property and returns false with a message. Out values left
        /// unset stay at -1 or null. The order of checks means the pid is known for every message
        /// after the first.
        /// </summary>
        private bool TryGetProcessInfo(ManagementObject process, out int processId, out string appPool, out long workingSetSize, out string errorMessage) {
            processId = -1;
            appPool = null;
            workingSetSize = -1;
            errorMessage = null;

            if (process[MoProcessIdKeyName] == null) {
                errorMessage = "ProcessId was not found for the process";
                return false;
            }
            // The WMI value is converted to int here, and the working set below is converted to
            // long.
            processId = Convert.ToInt32(process[MoProcessIdKeyName]);

            if (process[MoCommandLineKeyName] == null) {
                errorMessage = $"CommandLine was not found for the process [{processId}]";
                return false;
            }
            string commandLine = process[MoCommandLineKeyName].ToString();

            if (process[MoWorkingSetSizeKeyName] == null) {
                errorMessage = $"WorkingSetSize was not found for the process [{processId}]";
                return false;
            }
            workingSetSize = Convert.ToInt64(process[MoWorkingSetSizeKeyName]);

            Match match = MoAppPoolCmdLineCompiledRegex.Match(commandLine);
            if (!match.Success) {
                errorMessage = $"application pool was not found in the command line for the process [{processId}]: {commandLine}";
                return false;
            }
            appPool = match.Groups[1].Value;

            return true;
        }

        /// <summary>
        /// Creates one "Application Pools|&lt;pool&gt;|..." metric for each flag that is set when
        /// the pool is first seen. A flag enabled later never gets a metric for an existing pool.
        /// </summary>
        private class AppPoolMetrics {
            public IISMetric NumberOfWorkingProcesses { get; private set; }
            public IISMetric WorkingSet { get; private set; }
            public IISMetric Cpu { get; private set; }

            public AppPoolMetrics(MachineAgentManager machineAgent, string appPool, IISUpdater owningIisUpdater) {
                if (owningIisUpdater.EnabledMetricsMap[WorkingProcessesMetricName]) {
                    NumberOfWorkingProcesses = new IISMetric(metricIISAppPools + appPool + "|Number of working processes", 1);
                    owningIisUpdater.AddIISMetric(NumberOfWorkingProcesses);
                }

                if (owningIisUpdater.EnabledMetricsMap[WorkingSetMetricName]) {
                    WorkingSet = new IISMetric(metricIISAppPools + appPool + "|Working Set", 1);
                    owningIisUpdater.AddIISMetric(WorkingSet);
                }

                if (owningIisUpdater.EnabledMetricsMap[CpuMetricName]) {
                    Cpu = new IISMetric(metricIISAppPools + appPool + "|CPU%", 1);
                    owningIisUpdater.AddIISMetric(Cpu);
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<IISMetric> UnitTestIIMetricList()
        {
            return iisMetrics;
        }

        /// <summary>
        /// Registers the metric and, if the updater is already enabled, enables it immediately so
        /// that metrics created later match the current state.
        /// </summary>
        private void AddIISMetric(IISMetric metric) {
            iisMetrics.Add(metric);
            if (_enabled) {
                metric.Enable();
            }
        }

        /// <summary>
        /// Sets the flag before walking the list, so metrics added afterward through AddIISMetric
        /// are also enabled.
        /// </summary>
        public void Enable() {
            _enabled = true;
            var iisMetricsLength = iisMetrics.Count;
            for (var i = 0; i < iisMetricsLength; i++) {
                iisMetrics[i].Enable();
            }
        }

        /// <summary>
        /// Clears the flag so that metrics created later stay disabled, then disables every
        /// registered metric.
        /// </summary>
        public void Disable() {
            _enabled = false;
            var iisMetricsLength = iisMetrics.Count;
            for (var i = 0; i < iisMetricsLength; i++) {
                iisMetrics[i].Disable();
            }
        }
    }
}
