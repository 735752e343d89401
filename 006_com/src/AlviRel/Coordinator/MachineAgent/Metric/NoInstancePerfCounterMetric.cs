/*
 * Performance counter metric whose counter has a category and name but no instance. CreateCounters
 * disposes any old counter and creates one new wrapper. It clears the refresh flag only if
 * creation succeeds, so a failure is retried on every following Fetch.
 */
using System;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Log;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class NoInstancePerfCounterMetric : APerfCounterMetric
    {
        public NoInstancePerfCounterMetric(string rawName, string category, string name, int priority)
            : base(rawName, category, name, priority)
        {
        }

        public NoInstancePerfCounterMetric(string rawName, string category, string name, float? divider, int priority)
            : base(rawName, category, name, divider, priority)
        {
        }

        protected override void CreateCounters()
        {
            DisposeExistingCounters();

            try
            {
                var pc = new PerformanceCounterWrapper(Category, Name);
                Pcs.Add(pc);
            }
            catch (Exception e)
            {
                Log.Debug(e, $"Creating PerformanceCounter {Category}|{Name} failed with exception");
                // Returning here leaves Pcs empty and PcsNeedRefresh true, so this Fetch returns
                // null and the next one tries again.
                return;
            }

            PcsNeedRefresh = false;
        }
    }
}
