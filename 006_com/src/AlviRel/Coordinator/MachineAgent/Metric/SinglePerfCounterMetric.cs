/*
 * Performance counter metric for one named counter instance. CreateCounters replaces any existing
 * counter with a single wrapper for category, name and instance. As in the no-instance variant, a
 * failed creation leaves the refresh flag set, so creation is retried on the next Fetch and no
 * value is reported meanwhile.
 */
using System;
using AlviRel.Coordinator.CLRPerfCounters;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class SinglePerfCounterMetric : APerfCounterMetric
    {
        private readonly string _instance;

        public SinglePerfCounterMetric(string rawName, string category, string name, string instance,
            int priority = 1)
            : this(rawName, category, name, instance, null, priority)
        {
        }

        public SinglePerfCounterMetric(string rawName, string category, string name, string instance, float? divider,
            int priority)
            : base(rawName, category, name, divider, priority)
        {
            // A null instance is stored as an empty string, so the wrapper is never given null.
            _instance = instance ?? string.Empty;
        }

        protected override void CreateCounters()
        {
            DisposeExistingCounters();

            try
            {
                var pc = new PerformanceCounterWrapper(Category, Name, _instance);
                Pcs.Add(pc);
            }
            catch (Exception e)
            {
                // Logged only at trace level, so repeated creation failures are quiet by default.
                Log.Trace($"Creating PerformanceCounter {Category}|{Name}|{_instance} failed with exception: {e}");
                return;
            }

            PcsNeedRefresh = false;
        }
    }
}
