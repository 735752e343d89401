using System.Diagnostics;

namespace AlviRel.Agent.Communication.IPC.Proto
{
    internal sealed partial class PerfCounterMetricDefinition
    {
        public PerfCounterMetricDefinition(string category, string name, int pid, bool singleRead) : this()
        {
            Category = category;
            Name = name;
            Pid = pid;
            SingleRead = singleRead;
        }

        /// <summary>
        /// Counters of the "Process" category name their instances through that category's own
        /// "ID Process" counter, not through the CLR categories.
        /// </summary>
        public bool IsProcessCategory()
        {
            return string.Equals(Category, "Process", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills pid with the id of the process that builds the definition.
        /// </summary>
        public PerfCounterMetricDefinition(string category, string name, bool singleRead) : this(category, name, Process.GetCurrentProcess().Id, singleRead)
        {
        }

        public PerfCounterMetricDefinition(string category, string name, string reportName, bool singleRead) : this(category, name, singleRead)
        {
            ReportName = reportName;
        }

        /// <summary>
        /// The name the agent reports the counter's metric under: the report name (such as
        /// "CLR|Process CPU Burnt (%)") when one is set, otherwise "category|name".
        /// </summary>
        public string RawName => string.IsNullOrEmpty(ReportName) ? Category + "|" + Name : ReportName;
    }
}
