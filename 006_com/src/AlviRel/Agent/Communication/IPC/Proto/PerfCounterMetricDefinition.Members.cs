namespace AlviRel.Agent.Communication.IPC.Proto
{
    internal sealed partial class PerfCounterMetricDefinition
    {
        /// <summary>
        /// The name the agent reports the counter's metric under: the report name (such as
        /// "CLR|Process CPU Burnt (%)") when one is set, otherwise "category|name".
        /// </summary>
        public string RawName => string.IsNullOrEmpty(ReportName) ? Category + "|" + Name : ReportName;
    }
}
