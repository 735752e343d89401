using System;
using System.Globalization;

namespace AlviRel.Agent.Conf
{
    public sealed partial class Ipc
    {
        private const int DefaultResponseTimeout = 10000;
        private const int DefaultResponseTimeoutPerformanceCounters = 10000;
        private const int DefaultResponseTimeoutInstanceCounts = -1;

        /// <summary>
        /// The timeouts (milliseconds) an agent uses before it has a configuration, and that an
        /// app agent section without an ipc element gets.
        /// </summary>
        public static Ipc CreateDefaultIpcConfig()
        {
            return new Ipc
            {
                ResponseTimeoutDefault = DefaultResponseTimeout,
                ResponseTimeoutPerformanceCounters = DefaultResponseTimeoutPerformanceCounters,
                ResponseTimeoutInstanceCounts = DefaultResponseTimeoutInstanceCounts
            };
        }

        /// <summary>
        /// The defaults, with each timeout the ipc element of config.xml sets.
        /// </summary>
        public static Ipc FromConfiguration(Types.AppAgentBaseTypeIpc ipc)
        {
            var result = CreateDefaultIpcConfig();
            if (ipc == null)
            {
                return result;
            }
            if (ipc.Response_Timeout_DefaultSpecified)
            {
                result.ResponseTimeoutDefault = ipc.Response_Timeout_Default;
            }
            if (ipc.Response_Timeout_Performance_CountersSpecified)
            {
                result.ResponseTimeoutPerformanceCounters = ipc.Response_Timeout_Performance_Counters;
            }
            if (ipc.Response_Timeout_Instance_CountsSpecified)
            {
                result.ResponseTimeoutInstanceCounts = ipc.Response_Timeout_Instance_Counts;
            }
            return result;
        }

        /// <summary>
        /// Environment variables named after the ipc attributes of config.xml win over the
        /// configured timeouts; a value that is no integer is ignored.
        /// </summary>
        public void OverrideWithEnvironmentVariable()
        {
            ResponseTimeoutDefault = FromEnvironment("ALVIREL_IPC_RESPONSE_TIMEOUT_DEFAULT", ResponseTimeoutDefault);
            ResponseTimeoutPerformanceCounters = FromEnvironment("ALVIREL_IPC_RESPONSE_TIMEOUT_PERFORMANCE_COUNTERS", ResponseTimeoutPerformanceCounters);
            ResponseTimeoutInstanceCounts = FromEnvironment("ALVIREL_IPC_RESPONSE_TIMEOUT_INSTANCE_COUNTS", ResponseTimeoutInstanceCounts);
        }

        private static int FromEnvironment(string name, int value)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed)
                ? parsed
                : value;
        }
    }
}
