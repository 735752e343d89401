/*
 * Base for estimators that track several percentiles over one stream of values and expose each one
 * through its own IndividualPercentileAggregator. report marks every per-percentile aggregator
 * changed and passes the value to the subclass's _report. aggregateAll snapshots count, min, max
 * and each estimated percentile under the object lock, then calls reinit so the next interval
 * starts empty. aggregate(index) caches that snapshot, so per-percentile aggregators queried one
 * after another share one interval's result instead of each one resetting the estimator.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
    using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
    using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
    using MethodImpl = System.Runtime.CompilerServices.MethodImplAttribute;
    using MethodImplOptions = System.Runtime.CompilerServices.MethodImplOptions;

    internal abstract class APercentileAlgorithm
    {
        protected internal readonly ILogger logger;

        protected internal readonly double[] percentiles;

        protected internal int count;
        protected internal long _min;
        protected internal long _max;

        /// <summary>
        /// Lets setChanged fan out to the per-percentile aggregators only on the transition from
        /// unchanged to changed.
        /// </summary>
        private bool changed = false;
        /// <summary>
        /// One result per percentile from the last aggregateAll, in the same order as percentiles.
        /// resetLastAggregatedValue nulls single entries.
        /// </summary>
        private RawMetricValue[] cache;
        private long lastAggregationTimeMs = 0;

        private readonly IndividualPercentileAggregator[] individualPercentileAggregators;

        protected internal abstract void _report(long value);

        protected internal abstract long getPercentile(double percentile);

        protected internal abstract void reinit(double[] percentiles);

        public APercentileAlgorithm(double[] percentiles, ILogger _logger )
        {
            this.percentiles = percentiles;
            this.logger = _logger;
            // Each per-percentile aggregator's index matches its percentile's position and its
            // slot in the cache.
            this.individualPercentileAggregators = new IndividualPercentileAggregator[this.percentiles.Length];
            for (int i = 0; i < percentiles.Length; ++i)
            {
                double percentile = percentiles[i];
                this.individualPercentileAggregators[i] = new IndividualPercentileAggregator(percentile, i, this);
            }
        }

        /// <summary>
        /// Synchronized locks on the instance, the same monitor that aggregateAll's lock(this) and
        /// the subclass's _report use.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual RawMetricValue aggregate(int index)
        {
            // Recomputes when more than 10000 units on the ClockUtils clock have passed, or when
            // no result exists for this slot. Example with percentiles {0.5, 0.9}: slot 0 triggers
            // aggregateAll at time T, and slot 1 at T+5 reads cache[1] without resetting the
            // estimator again.
            if ((ClockUtils.getCurrentTime() - this.lastAggregationTimeMs > 10000) ||
                (this.cache == null) || (this.cache[index] == null))
            {
                this.lastAggregationTimeMs = ClockUtils.getCurrentTime();
                this.cache = this.aggregateAll();
            }
            return this.cache[index];
        }

        public virtual IMetricAggregator getIndividualPercentileAggregator(int index)
        {
            return this.individualPercentileAggregators[index];
        }

        public RawMetricValue[] aggregateAll()
        {
            long count;
            long min;
            long max;
            long[] percentiles;
            // Reading the estimates and calling reinit under one lock keeps any report from
            // falling between the snapshot and the reset.
            lock (this)
            {
                count = this.count;
                min = this._min;
                max = this._max;
                percentiles = new long[this.percentiles.Length];
                for (int i = 0; i < this.percentiles.Length; ++i)
                {
                    percentiles[i] = this.getPercentile(this.percentiles[i]);
                }
                this.reinit(this.percentiles);
            }
            RawMetricValue[] res = new RawMetricValue[this.percentiles.Length];
            for (int i = 0; i < this.percentiles.Length; ++i)
            {
                res[i] = new RawMetricValue();
                res[i].setCurrent(percentiles[i]);
                res[i].setMax(max);
                res[i].setMin(min);
                res[i].setCount(count);
                // Sum is percentile times count, so sum divided by count gives the percentile
                // back. Example: p90 of 120 with count 50 gives 6000.
                res[i].setSum(percentiles[i] * count);
            }
            // Clears only this object's flag. Each per-percentile aggregator clears its own flag
            // in its aggregate.
            this.setAsUnChanged();
            return res;
        }

        public virtual void report(long value)
        {
            this.setChanged();
            this._report(value);
        }

        public virtual void setChanged()
        {
            if (!this.changed)
            {
                this.changed = true;
                for (int i = 0; i < individualPercentileAggregators.Length; ++i)
                {
                    individualPercentileAggregators[i].setChanged();
                }
            }
        }

        public virtual void setAsUnChanged()
        {
            if (this.changed)
            {
                this.changed = false;
            }
        }

        public virtual long getLastAggregatedValue(int index)
        {
            if (this.cache != null && this.cache[index] != null)
            {
                return this.cache[index].getCurrent();
            }
            // Returns -1 when this slot has no cached result.
            return -1;
        }

        public virtual void resetLastAggregatedValue(int index)
        {
            // Requires a cache already built by an aggregation. The nulled slot forces the next
            // aggregate(index) to recompute everything.
            this.cache[index] = null;
        }
    }
}
