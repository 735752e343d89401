/*
 * Base class for the machine agent's metrics: it holds a metric's name, priority and rollup
 * settings, and sends values to a reporter it obtains when enabled. Enable asks the
 * MachineAgentManager's reporter factory for an aggregator keyed by those settings, and calls the
 * NotifyEnabled hook only when one is returned. Each Update call pulls a value from the subclass's
 * Fetch, divides it by Divider and reports it. While no reporter is held, every report call does
 * nothing, so Disable only needs to drop the reporter.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal abstract class AMetric : IMetricReporter
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.AMetric");
        /// <summary>
        /// Holds the aggregator while enabled; null means disabled, and IsEnabled reports exactly
        /// that.
        /// </summary>
        private IMetricReporter _reporter;
        public string RawName
        {
            get { return _rawName; }
        }

        public int Priority
        {
            get { return _priority; }
        }

        /// <summary>
        /// Scales each fetched value before it is reported; defaults to 1.0 so values pass through
        /// unchanged.
        /// </summary>
        public float Divider { get; set; }

        private readonly int _priority;
        private readonly string _rawName;
        private readonly MetricAggregatorType? _aggregatorType;
        private readonly MetricTimeRollupType? _timeRollupType;
        private readonly MetricClusterRollupType? _clusterRollupType;
        private readonly MetricHoleHandlingType? _holeType;

        protected AMetric(string rawName, int priority,
            MetricAggregatorType? aggregatorType = MetricAggregatorType.OBSERVATION,
            MetricTimeRollupType? timeRollupType = MetricTimeRollupType.AVERAGE,
            MetricClusterRollupType? clusterRollupType = MetricClusterRollupType.INDIVIDUAL,
            MetricHoleHandlingType? holeType = MetricHoleHandlingType.REGULAR_COUNTER)
        {
            _rawName = rawName;
            _priority = priority;
            _aggregatorType = aggregatorType;
            _timeRollupType = timeRollupType;
            _clusterRollupType = clusterRollupType;
            _holeType = holeType;
            Divider = 1.0f;
        }

        public bool IsEnabled()
        {
            return _reporter != null;
        }

        public void Enable()
        {
            Log.Debug($"Enabling [{_rawName}]");
            try
            {
                // If Instance is null, the whole chain yields null and the warning below is
                // logged. If the factory call returns null, the NullReferenceException is caught
                // by the general catch. On any exception the assignment is skipped, so _reporter
                // keeps whatever it held before.
                _reporter = MachineAgentManager.Instance
                    ?.getMetricReporterFactory()
                    .safeGetAggregator(new AgentRawMetricIdentifier(_rawName, _aggregatorType, _timeRollupType,
                        _clusterRollupType, _holeType));

                if (_reporter != null)
                {
                    // The hook runs only once a reporter exists, so overrides may report from it.
                    NotifyEnabled();
                }
                else
                {
                    Log.Warn($"Can't get metric reporter factory for [{_rawName}]");
                }
            }
            catch (InvalidMetricTypeException e)
            {
                Log.Warn("Invalid Metric Type for metric [" + _rawName + "]" + e);
            }
            catch (MetricReporterTypeMismatchException e)
            {
                Log.Warn("Metric Reporter type mismatch for metric [" + _rawName + "]" + e);
            }
            catch (MetricOverflowException e)
            {
                Log.Warn("Metric Size exceeded, could not create reporter for [" + _rawName + "]" + e);
            }
            catch (Exception e)
            {
                Log.Warn("Exception [" + _rawName + "]" + e);
            }
        }

        /// <summary>
        /// Hook for subclasses; it does nothing by default.
        /// </summary>
        public virtual void NotifyEnabled()
        {
        }

        public void Disable()
        {
            Log.Debug($"Disabling [{_rawName}]");
            _reporter = null;
        }

        public void report(long value)
        {
            _reporter?.report(value);
        }

        public void report(long value, long count, long min, long max)
        {
            _reporter?.report(value, count, min, max);
        }

        /// <summary>
        /// Always returns null, whatever the settings passed to the constructor.
        /// </summary>
        public MetricAggregatorType? getType()
        {
            return null;
        }

        public void Update()
        {
            // A null from Fetch means "no sample this round", and nothing is reported.
            var value = Fetch();

            if (!value.HasValue) return;

            // The division is done in float and the cast truncates toward zero: a fetched 2500
            // with a Divider of 1000 gives 2.5, which is reported as 2.
            var time = value.Value / Divider;
            report((long) time);
        }

        /// <summary>
        /// By default a metric has no value of its own, so Update reports nothing unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual long? Fetch()
        {
            return null;
        }
    }
}
