/*
 * Asks the coordinator over IPC to start or stop heap instance counting for the current process,
 * then fetches its per-class histogram and trims it to what the config asks for. init only checks
 * that a communicator exists, and enable, disable and run all go through that communicator.
 * configure may swap the config at any time, and run uses whichever config is current when it
 * reads the field. select sorts by shallow size so that the per-kind quotas keep the largest
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using AlviRel.Agent.Communication.IPC;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
    /// <summary>
    /// Counts live instances per class from the CLR heap histogram that the local coordinator
    /// takes for this process (IPC CONTROL_INSTANCE_COUNTING and GET_INSTANCE_COUNTS), and keeps
    /// the classes the config asks for.
    /// </summary>
    public class ClrHistoInstanceCounter : IInstanceCounter
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.ClrHistoInstanceCounter");

        /// <summary>
        /// Volatile, so a configure call on one thread is seen by the next run on another; it
        /// starts at the default config, so run works without a configure call.
        /// </summary>
        private volatile InstanceCounterConfig config = InstanceCounterConfig.DEFAULT_CONFIG;

        public virtual bool init()
        {
            return DotNetAgent.Communicator != null;
        }

        public virtual void configure(InstanceCounterConfig config)
        {
            this.config = config;
        }

        public virtual bool enable()
        {
            return control(true);
        }

        public virtual void disable()
        {
            control(false);
        }

        public virtual IList<InstanceInfo> run()
        {
            // The process id and bitness tell the coordinator which heap to read; run needs a
            // non-null Communicator, as checked by init, or this line throws.
            IList<InstanceInfo> histogram = DotNetAgent.Communicator.GetInstanceCounts(Process.GetCurrentProcess().Id, Environment.Is64BitProcess);
            if (histogram == null)
            {
                throw new InvalidOperationException("No instance counts from the coordinator");
            }
            return select(histogram, config);
        }

        /// <summary>
        /// Drops the agent's own classes; keeps every class of the always-find set, then the
        /// largest application and system classes by shallow size, up to the config's numbers.
        /// </summary>
        internal static IList<InstanceInfo> select(IEnumerable<InstanceInfo> histogram, InstanceCounterConfig config)
        {
            List<InstanceInfo> result = new List<InstanceInfo>();
            int applicationClasses = 0;
            int systemClasses = 0;
            // The quotas are filled in visiting order, so the sort decides what survives: with an
            // application quota of 2 and application classes of 900, 500 and 300 bytes, only the
            // 900 and 500 byte classes are kept.
            foreach (InstanceInfo entry in histogram.OrderByDescending(e => e.getShallowSize()))
            {
                string className = entry.getClassName();
                // The agent's own classes are skipped before any counter moves, so they never take
                // a quota slot.
                if (config.getAlvirelClassPattern().matcher(className).matches())
                {
                    continue;
                }
                string subType;
                // Tested before the system pattern and counted against no quota, so a system class
                // listed here is kept as CUSTOM even when the system quota is full.
                if (config.getAlwaysFindClasses().contains(className))
                {
                    subType = "CUSTOM";
                }
                else if (config.getSystemClassPattern().matcher(className).matches())
                {
                    // A quota of zero drops every class of that kind; a full quota skips the entry
                    // with continue rather than ending the loop, so always-find classes further
                    // down are still kept.
                    if (systemClasses >= config.getSystemClassesToReport())
                    {
                        continue;
                    }
                    systemClasses++;
                    subType = "SYSTEM";
                }
                else
                {
                    if (applicationClasses >= config.getApplicationClassesToReport())
                    {
                        continue;
                    }
                    applicationClasses++;
                    subType = "APPLICATION";
                }
                ADMap<string, string> properties = new ADHashMap<string, string>(1);
                properties.put("SUB_TYPE", subType);
                result.Add(new InstanceInfo(className, properties, entry.getCount(), entry.getShallowSize()));
            }
            return result;
        }

        private static bool control(bool enable)
        {
            Version clr = Environment.Version;
            // Null both when there is no communicator, through the ?. operator, and when the
            // coordinator gave no answer.
            bool? enabled = DotNetAgent.Communicator?.ControlInstanceCounting(enable, Process.GetCurrentProcess().Id, clr.Major, clr.Minor);
            if (enabled == null)
            {
                logger.Warn("The coordinator did not answer the instance counting request");
            }
            // True only when the answer matches the request; a null answer or the opposite state
            // gives false, which enable returns and disable ignores.
            return enabled == enable;
        }
    }
}
