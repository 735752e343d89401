/*
 * Schedules periodic trace logging of stack-walking statistics. Start logs an info line and
 * schedules DumpStats at a fixed delay of managedAPILoggingFreqMin minutes, converted to seconds.
 * Each run returns at once unless trace is enabled on the child logger. Otherwise it reads the
 * native walker stats and three ThreadUtil timing records and writes them as one trace line.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace AlviRel.Agent.ManagedAPI
{
    internal class StatsLogger
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ManagedAgentAPI");

        public static bool enableManagedAPILogging = false;
        /// <summary>
        /// Read once by Start, so changing it later does not change the period of a run already
        /// scheduled.
        /// </summary>
        public static int managedAPILoggingFreqMin = 5;
        private const string enableManagedAPILoggingNameProperty = "enable-managed-api-logging";
        private const string managedAPILoggingFreqMinProperty = "managed-api-logging-freq-min";
        /// <summary>
        /// Trace must be enabled on this child logger name (for example
        /// "com.alvirel.ManagedAgentAPI.DumpStats") to see the output.
        /// </summary>
        static string dumpStatsLogger = Log.Name + ".DumpStats";

        private class DumpStats : IAgentRunnable
        {
            /// <summary>
            /// Shadows the outer Log and writes to the child logger named by dumpStatsLogger, so
            /// trace can be turned on for these stats alone.
            /// </summary>
            private static readonly LazyLogger Log = new LazyLogger(dumpStatsLogger);

            public void run()
            {
                // Returns before the native call, so nothing is queried while trace is off.
                if (!Log.IsTraceEnabled)
                    return;
                uint maxDepth;
                uint avgDepth;
                uint totalCSDeadlocks;
                uint minorDeadlocks;
                uint majorDeadlocks;
                uint timeouts;
                bool samplingDisabled;

                var statsStr = ManagedAgentApi.Instance.GetThreadWalkingStats(out maxDepth, out avgDepth, out totalCSDeadlocks, out minorDeadlocks, out majorDeadlocks, out timeouts, out samplingDisabled);

                // False from GetThreadWalkingStats, as ResolveConfigOnlyAgentApi returns,
                // suppresses the whole line, including the ThreadUtil stats.
                if (statsStr)
                {
                    string result = string.Empty;
                    result += "Unmanaged Walker: Max depth: " + maxDepth + ", Average depth: " + avgDepth +
                        ", Total CS Deadlocks: " + totalCSDeadlocks +
                        ", Total minor Deadlocks detected: " + minorDeadlocks +
                        ", Total major Deadlocks detected: " + majorDeadlocks +
                        ", Total timeouts : " + timeouts +
                        ", Sampling Disabled ?: " + samplingDisabled + "; ";
                    // Each ThreadUtil record is appended with a "; " separator, and the last one
                    // has none.
                    result += AddStats("Fully resolved Stack Trace", ThreadUtil.statsFullyResolvedStackTrace) + "; ";
                    result += AddStats("Thread Sample", ThreadUtil.statsGetThreadSample) + "; ";
                    result += AddStats("Function Names", ThreadUtil.statsGetFunctionNames);

                    Log.Trace(result);
                }
            }
        }

        static private string AddStats(string topic, ThreadUtil.TimeStats stats)
        {
            var result = topic + ": ";

            string average = null;
            // With a zero count, the average is skipped, so no NaN is printed. The null average
            // then adds nothing, giving text such as "Topic: , total counter: 0, …".
            if (stats.count > 0)
            {
                // For example, 30 ms in total over 3 calls gives an average of 10.
                average = "average time (millisec): " + stats.timeTakenByAll.TotalMilliseconds / stats.count;
            }
            result = result + average +
                ", total counter: " + stats.count +
                ", max time (millisec): " + stats.maxTimeTaken.TotalMilliseconds +
                ", first time only (millisec): " + stats.timeTakenFirstTime.TotalMilliseconds;

            return result;
        }

        public static void Start()
        {
            Log.Info($"starting Managed API stats loggin at {managedAPILoggingFreqMin} min freq. Please set {dumpStatsLogger} to trace level to see these stats");
            // With the default of 5 minutes, the first run comes 300 seconds after Start and each
            // next run 300 seconds after the previous one ends.
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(new DumpStats(), managedAPILoggingFreqMin * 60, managedAPILoggingFreqMin * 60, AgentTimeUnit.SECONDS);
        }
    }
}
