using System.Collections.Generic;
using AlviRel.Agent.Conf.Types;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Which machine perf metrics are reported, from the machine agent's &lt;metrics&gt; element: a
    /// positive PriorityLevel selects every metric of that priority or lower; at 0 only the metrics
    /// named in EnabledPerfMetrics are reported.
    /// </summary>
    public class PerfMetricsConfiguration
    {
        public const int DefaultPriorityLevel = 3;

        public PerfMetricsConfiguration()
        {
            PriorityLevel = DefaultPriorityLevel;
            EnabledPerfMetrics = new List<string>();
        }

        public PerfMetricsConfiguration(MachineAgentTypeMetrics metrics) : this()
        {
            MachineAgentTypeMetricsPerf_Metrics perfMetrics = metrics?.Perf_Metrics;
            if (perfMetrics == null)
            {
                return;
            }
            PriorityLevel = perfMetrics.Priority_Level;
            if (perfMetrics.Perf_MetricSpecified)
            {
                foreach (MachineAgentTypeMetricsPerf_MetricsPerf_Metric metric in perfMetrics.Perf_Metric)
                {
                    if (!string.IsNullOrEmpty(metric.Name))
                    {
                        EnabledPerfMetrics.Add(metric.Name);
                    }
                }
            }
        }

        public int PriorityLevel { get; set; }

        public List<string> EnabledPerfMetrics { get; private set; }
    }
}
