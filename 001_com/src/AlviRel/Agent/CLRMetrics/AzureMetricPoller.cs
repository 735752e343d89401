/*
 * Reads CLR and CPU performance counters from environment variables that hold JSON objects of
 * counter names and long values, and pushes the results into registered metrics. Update runs one
 * polling pass: it parses the CLR counters once, then walks each metric. Each metric either takes
 * a mapped CLR counter, or, for the CPU metric, gets a percentage computed from user and kernel
 * time. The CPU percentage depends on two fields that persist between Update calls, so the first
 * pass after construction always reports 0 for it.
 */
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AlviRel.Agent.CLRMetrics
{
    /// <summary>
    /// CLR metrics retrieval via the Azure Perf Counters API.
    /// </summary>
    internal class AzureMetricPoller : MetricPoller
    {
        /// <summary>
        /// The two CLR-named variables carry heap, GC and class counters; the APP-named variable
        /// carries the userTime and kernelTime values summed for CPU usage.
        /// </summary>
        private const string WebsiteCountersApp = "WEBSITE_COUNTERS_APP";
        private const string WebsiteCountersClr = "WEBSITE_COUNTERS_CLR";
        private const string CpuUserTime = "userTime";
        private const string CpuKernelTime = "kernelTime";

        /// <summary>
        /// Previous CPU sample, kept across Update calls; DateTime.MinValue means no earlier sample
        /// exists yet.
        /// </summary>
        private long _cpuPercentLastCpuTotalTimeValue = 0;
        private DateTime _cpuPercentLastComputeTime = DateTime.MinValue;

        /// <summary>
        /// Maps a metric's raw name to its key inside the WEBSITE_COUNTERS_CLR JSON; raw names
        /// missing here, except the CPU one, are only logged at debug level.
        /// </summary>
        private static readonly Dictionary<string, string> ClrPerfCountersMap = new Dictionary<string, string>()
        {
            {"CLR|Memory:Heap|Current Usage (bytes)", "bytesInAllHeaps"},
            {"CLR|Memory:Heap|Gen 0 Usage (bytes)", "gen0HeapSize"},
            {"CLR|Memory:Heap|Gen 1 Usage (bytes)", "gen1HeapSize"},
            {"CLR|Memory:Heap|Gen 2 Usage (bytes)", "gen2HeapSize"},
            {"CLR|Garbage Collection|Number of Induced GCs", "inducedGC"},
            {"CLR|Memory:Large Object Heap|Current Usage (bytes)", "largeObjectHeapSize"},
            {"CLR|Memory:Heap|Committed (bytes)", "committedBytes"},
            {"CLR|Classes|Current Loaded Class Count", "currentClassesLoaded"}
        };

        //Returned when a perf counters environment variable is not set
        private static readonly Dictionary<string, long> EmptyDictionary = new Dictionary<string, long>();

        public AzureMetricPoller(IEnumerable<PerfCounterMetricDefinition> defs, IMetricHandler metricHandlerService)
            : base(defs, metricHandlerService)
        {
        }

        public override void Stop()
        {

        }

        public override void Update()
        {
            // With no metrics registered, no environment variable is read or parsed.
            if (Metrics.Count == 0)
                return;
            try
            {
                // Parsed once per pass and shared by every metric in the loop; when it is empty
                // the pass ends, so even the CPU metric, which reads other counters, is not
                // updated.
                var clrPerfCounters = GetPerfCounters(WebsiteCountersClr);
                if (clrPerfCounters.Count == 0)
                    return;

                foreach (var metric in Metrics)
                {
                    var perfCounterName = metric.Definition.RawName;
                    if (perfCounterName == "CLR|Process CPU Burnt (%)")
                    {
                        // Each call takes a new CPU sample, so this must run at most once per pass
                        // to keep the interval equal to the polling period.
                        metric.Update((float)ComputeCpuPercentValue());
                    }
                    else if (ClrPerfCountersMap.ContainsKey(perfCounterName))
                    {
                        var clrCounterName = ClrPerfCountersMap[perfCounterName];
                        if (clrPerfCounters.ContainsKey(clrCounterName))
                            metric.Update(clrPerfCounters[clrCounterName]);
                        else
                            Log.Warn($"{clrCounterName} not among perf counters obtained using WEBSITE_COUNTERS_CLR key.");
                    }
                    else
                    {
                        Log.Debug($"{perfCounterName} not provided by Azure Perf Counters API.");
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception ends the pass, but metrics already updated earlier in the loop keep
                // their new values.
                Log.Warn(ex, "Problem updating perf counters");
            }
        }

        /// <summary>
        /// Returns the change in summed CPU time times 100, divided by DateTime ticks elapsed since
        /// the last call; for example, totals of 1,000,000 then 1,500,000 over 10,000,000 ticks
        /// give 500,000 * 100 / 10,000,000 = 5.0.
        /// </summary>
        private double ComputeCpuPercentValue()
        {
            double cpuTimePercent = 0;

            var oldCpuTotalTimeValue = _cpuPercentLastCpuTotalTimeValue;
            var oldComputeTime = _cpuPercentLastComputeTime;

            _cpuPercentLastCpuTotalTimeValue = ComputeTotalCpuTime();
            _cpuPercentLastComputeTime = DateTime.Now;

            if (oldComputeTime != DateTime.MinValue)
            {
                var timeElapsed = _cpuPercentLastComputeTime.Ticks - oldComputeTime.Ticks;
                // Two calls within the same tick would divide by zero, so a zero interval is
                // treated as one tick.
                timeElapsed = timeElapsed == 0 ? 1 : timeElapsed;

                cpuTimePercent = ((_cpuPercentLastCpuTotalTimeValue -
                                   oldCpuTotalTimeValue) * 100.0) / timeElapsed;
            }

            return cpuTimePercent;
        }

        private long ComputeTotalCpuTime()
        {
            var appPerfCounters = GetPerfCounters(WebsiteCountersApp);
            if (!appPerfCounters.ContainsKey(CpuUserTime) || !appPerfCounters.ContainsKey(CpuKernelTime))
            {
                Log.Warn($"{CpuUserTime} or {CpuKernelTime} not set in {WebsiteCountersApp}.");
                // Missing keys count as zero total CPU time, and the next sample's delta is
                // measured from that zero.
                return 0;
            }

            return appPerfCounters[CpuUserTime] + appPerfCounters[CpuKernelTime];
        }

        /// <summary>
        /// Reads the variable on every call, so changes show up on the next pass; the text is cut
        /// just after its first closing brace before JSON parsing.
        /// </summary>
        private Dictionary<string, long> GetPerfCounters(string perfCountersKey)
        {
            var strWebsiteCounters = Environment.GetEnvironmentVariable(perfCountersKey);
            if (string.IsNullOrEmpty(strWebsiteCounters))
            {
                Log.Warn(perfCountersKey + " is not set.");
                return EmptyDictionary;
            }
            var idx = strWebsiteCounters.IndexOf("}", StringComparison.Ordinal);

            //This is a workaround since Environment returns an unsuable string that contains an invalid suffix at the end
            strWebsiteCounters = strWebsiteCounters.Substring(0, idx + 1);
            var dictPerfCounters = JsonConvert.DeserializeObject<Dictionary<string, long>>(strWebsiteCounters);
            return dictPerfCounters;
        }
    }
}
