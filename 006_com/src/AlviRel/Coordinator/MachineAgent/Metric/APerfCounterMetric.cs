/*
 * Base for metrics read from performance counters, named by a category and a counter name. Fetch
 * builds the counter list lazily through the subclass's CreateCounters whenever PcsNeedRefresh is
 * set. It then sums the converted NextValue of every counter into one value. A failed read only
 * sets the refresh flag, so the counters are rebuilt on the next Fetch instead of mid-loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal abstract class APerfCounterMetric : AMetric
    {
        protected static readonly LazyLogger Log = new LazyLogger("com.alvirel.METRICS.PerfCounterMetric");
        protected readonly string Category;
        protected readonly string Name;
        protected readonly IList<PerformanceCounterWrapper> Pcs;
        /// <summary>
        /// Starts true so that the first Fetch creates the counters; subclasses clear it only after
        /// a successful creation.
        /// </summary>
        protected bool PcsNeedRefresh;

        protected APerfCounterMetric(string rawName, string category, string name, int priority)
            : this(rawName, category, name, null, priority)
        {
        }

        protected APerfCounterMetric(string rawName, string category, string name, float? divider, int priority)
            : base(rawName, priority, MetricAggregatorType.OBSERVATION, MetricTimeRollupType.AVERAGE,
                MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER)
        {
            Category = category;
            Name = name;
            Pcs = new List<PerformanceCounterWrapper>();
            PcsNeedRefresh = true;

            // A null divider leaves the base default of 1.0.
            if (divider != null)
            {
                Divider = (float) divider;
            }
        }

        protected override long? Fetch()
        {
            if (PcsNeedRefresh) CreateCounters();

            // Stays null when Pcs is empty, for example after a failed CreateCounters, so Update
            // skips reporting.
            long? value = null;

            foreach (var pc in Pcs)
            {
                try
                {
                    // The value is set to 0 before the read, so a counter that fails still turns
                    // the result from null into a sum, possibly 0.
                    if (!value.HasValue) value = 0;
                    value += Convert.ToInt64(pc.NextValue());
                }
                catch (Exception e)
                {
                    if (Log.IsTraceEnabled)
                    {
                        Log.Trace(e, $"Reading performance counter instance {pc.CategoryName}|{pc.CounterName}|{pc.InstanceName} failed with exception");
                        Log.Trace($"All instances of this performance counter {pc.CategoryName}|{pc.CounterName} will be refreshed");
                    }

                    // The other counters in the list are still read this round; the rebuild
                    // happens at the start of the next Fetch.
                    PcsNeedRefresh = true;
                }
            }

            return value;
        }

        protected abstract void CreateCounters();

        /// <summary>
        /// Disposes every wrapper and empties the list so that CreateCounters starts from nothing.
        /// </summary>
        protected void DisposeExistingCounters()
        {
            foreach (var counter in Pcs)
            {
                counter.Dispose();
            }

            Pcs.Clear();
        }
    }
}
