using System.Collections.Generic;

namespace AlviRel.Agent.Conf
{
    public sealed partial class MachineAgentConfiguration
    {
        /// <summary>
        /// The instrumentor switches of config.xml by name (InstrumentorStatus holds the same as
        /// pairs for the message).
        /// </summary>
        public Dictionary<string, bool> InstrumentorStatusDictionary { get; set; } = new Dictionary<string, bool>();

        public Dictionary<string, string> InstrumentorArgs { get; set; } = new Dictionary<string, string>();

        public PerfMetricsConfiguration PerfMetricsConfig { get; set; } = new PerfMetricsConfiguration();
    }
}
