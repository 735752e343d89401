/*
 * Estimates several percentiles of a stream in fixed memory with the extended P-square method. For
 * k requested percentiles it keeps 3k+2 markers, each with a height (estimated value), an actual
 * rank, and a desired rank that advances by a fixed fraction per observation. The first
 * marker_count values are stored directly and sorted once the buffer is full. After that, each
 * value shifts the ranks of the markers above it, and markers at least one rank off target are
 * moved by parabolic interpolation, or failing that linear interpolation, of the heights.
 * getPercentile interpolates exactly over the stored values until the buffer fills, and otherwise
 * returns the height of the nearest marker.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    using com.alvirel.ee.util.collections;
    using System;

    // an implementation that will give you a given number of different percentiles thats close to the 
    // actual underlying computed percentile using extended p-square algorithm

    internal class ExtendedPSquareAlgorithm : APercentileAlgorithm
    {
        /// <summary>
        /// Always 3k+2 for k percentiles.
        /// </summary>
        private int marker_count;
        private double[] marker_heights;
        /// <summary>
        /// Holds each marker's target quantile, sorted: p, p/2 and (p+1)/2 for every percentile p,
        /// plus 0 and 1. Desired ranks grow by these amounts per observation, and getPercentile
        /// matches a requested percentile against them.
        /// </summary>
        private double[] increment_in_desired_marker_positions;
        private double[] desired_marker_positions;
        /// <summary>
        /// One-based ranks, kept strictly increasing once the buffer is full.
        /// </summary>
        private int[] marker_positions;

        public ExtendedPSquareAlgorithm(double[] percentiles, ILogger _logger) :
            base(percentiles, _logger)
        {
            // The base constructor does not call reinit, so the arrays must be built here before
            // any report.
            this.reinit(percentiles);
        }

        /// <summary>
        /// Converts the raw values to doubles, computes the exact first percentile with evaluate on
        /// a 0–100 scale, and logs it beside the reported percentile, min and max.
        /// </summary>
        private void logDebugData(long reportedPercentile, long reportedMin, long reportedMax, long[] rawData)
        {
            double[] data = new double[rawData.Length];
            for (int i = 0; i < rawData.Length; i++)
            {
                data[i] = rawData[i];
            }
            double expectedPercentile = this.evaluate(data, 0, data.Length, percentiles[0] * 100);
            this.logger.Debug("-------------------------------------------------------------------------\n");
            this.logger.Debug($"{ArrayUtils.arrayFriendlyToString(data)}");
            this.logger.Debug("-------------------------------------------------------------------------\n");
            this.logger.Debug("Method Option 1");
            this.logger.Debug($"Count = {data.Length}");
            this.logger.Debug($"Actual Percentile [{this.percentiles[0]}] = {Math.Round(expectedPercentile)}");
            this.logger.Debug($"Reported Percentile [{this.percentiles[0]}] = {reportedPercentile}");
            this.logger.Debug($"Actual Min = {this.min(data)}");
            this.logger.Debug($"Reported Min = {reportedMin}");
            this.logger.Debug($"Actual Max = {this.max(data)}");
            this.logger.Debug($"Reported Max = {reportedMax}");
            this.logger.Debug("-------------------------------------------------------------------------\n");
        }

        /// <summary>
        /// Returns double.MaxValue for an empty array.
        /// </summary>
        private double min(double[] data)
        {
            double r = double.MaxValue;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < r)
                {
                    r = data[i];
                }
            }
            return r;
        }

        /// <summary>
        /// Returns double.MinValue for an empty array.
        /// </summary>
        private double max(double[] data)
        {
            double r = double.MinValue;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] > r)
                {
                    r = data[i];
                }
            }
            return r;
        }

        protected internal override void _report(long data)
        {
            lock (this)
            {
                // Index of the first marker whose rank shifts up because of this value.
                int k = -1;
                // normal p^2 algorithm once the marker_heights array has been filled
                if (this.count >= this.marker_count)
                {

                    // update count first
                    this.count++;

                    // B.1.
                    // step 1: adjust the extreme markers, or
                    if (data < this.marker_heights[0])
                    {
                        // A new minimum replaces marker 0's height, and k=1 makes every other
                        // marker move up one rank.
                        this.marker_heights[0] = data;
                        k = 1;
                    }
                    else if (data >= this.marker_heights[this.marker_count - 1])
                    {
                        // A value at or above the top marker becomes its height, and only the last
                        // marker's rank increments.
                        this.marker_heights[this.marker_count - 1] = data;
                        k = this.marker_count - 1;
                    }
                    else
                    {
                        // step 1: k is the smallest index st. q[k] <= data/value < q[k+1]
                        for (int i = 1; i < this.marker_count; i++)
                        {
                            // Example: heights [1,5,9,12,20] with data 7. The first height above 7
                            // is at index 2, so k=2 and markers 2 to 4 move up one rank.
                            if (data < this.marker_heights[i])
                            {
                                k = i;
                                break;
                            }
                        }
                    }

                    // B.2. increment all positions from k to the last marker inclusive
                    for (int i = k; i < this.marker_count; i++)
                    {
                        this.marker_positions[i]++;
                        // Each desired rank grows by its marker's quantile. A marker at 0.5 gains
                        // 0.5 per value.
                        this.desired_marker_positions[i] = this.desired_marker_positions[i] + this.increment_in_desired_marker_positions[i];
                    }

                    // B.3. increment ni each from 0 to k-1 inclusive by delta
                    for (int i = 0; i < k; i++)
                    {
                        // Markers below k keep their rank, but their desired rank still advances.
                        this.desired_marker_positions[i] = this.desired_marker_positions[i] + this.increment_in_desired_marker_positions[i];
                    }

                    // B.4.
                    for (int i = 1; i < this.marker_count - 1; i++)
                    {

                        // r is how far the marker lags behind (positive) or runs ahead of
                        // (negative) its target. A marker is moved only if it is off by at least
                        // one rank and the neighbour in that direction is more than one rank away,
                        // so ranks stay distinct. Example: desired 4.6, actual 3, next marker at
                        // 5: r=1.6 and the gap is 2, so the marker moves to rank 4.
                        double r = this.desired_marker_positions[i] - this.marker_positions[i];
                        if (
                                r >= 1 && (this.marker_positions[i + 1] - this.marker_positions[i]) > 1
                                ||
                                r <= -1 && (this.marker_positions[i - 1] - this.marker_positions[i]) < -1
                        )
                        {
                            double parabolic = this.use_parabolic_interpolation(i, this.sign(r));
                            // The parabolic estimate is accepted only if it lies strictly between
                            // the neighbouring heights, which keeps heights ascending. Otherwise
                            // the height moves linearly toward the neighbour in direction d.
                            if (this.marker_heights[i - 1] < parabolic && parabolic < this.marker_heights[i + 1])
                            {
                                this.marker_heights[i] = parabolic;
                            }
                            else
                            {
                                this.marker_heights[i] = this.use_linear_interpolation(i, this.sign(r));
                            }
                            // The marker moves exactly one rank per adjustment.
                            this.marker_positions[i] = this.marker_positions[i] + this.sign(r);
                        }
                    }
                }
                else
                {
                    // if there arent enough data values, simply set the value in the marker height
                    this.marker_heights[this.count] = data;

                    // update count after using the fixed up index (marker_heights index starts counting from 0)
                    this.count++;

                    // sort the data when we get enough to fill the marker_heights array
                    if (this.count == this.marker_count)
                    {

                        // Once the buffer is full, the stored values become the ascending marker
                        // heights and the ranks become 1 to marker_count, which starts the
                        // P-square phase.
                        ArrayUtilsHelper.sort(this.marker_heights);

                        for (int i = 0; i < this.marker_count; i++)
                        {
                            this.marker_positions[i] = i + 1;
                        }
                    }
                }

                // keep track of the actual min and max
                if (this.count == 1)
                {
                    // The exact min and max are tracked apart from the markers. count was already
                    // incremented, so 1 means this is the first value.
                    this._min = data;
                    this._max = data;
                }
                else
                {
                    this._min = data < this._min ? data : this._min;
                    this._max = data > this._max ? data : this._max;
                }
            }
        }

        protected internal override long getPercentile(double percentile)
        {
            // While the buffer is not full, an exact percentile comes from the stored values,
            // sorted in place over the first count entries.
            if (this.count < this.marker_count)
            {
                if (this.count == 0)
                {
                    // With no data the result is 0.
                    return 0;
                }
                ArrayUtilsHelper.sort(this.marker_heights, 0, this.count);
                if (this.count == 1)
                {
                    return (long)this.marker_heights[0];
                }
                // Interpolates at rank p×(count+1). Example: [10,20,30,40] with p=0.5 gives idx
                // 2.5, so 20 + 0.5×(30−20) = 25. Ranks below 1 or at least count clamp to the
                // ends.
                double idx = percentile * (this.count + 1);
                double intpart = Math.Floor(idx);
                int i = (int)intpart;
                double delta = idx - intpart;
                if (idx < 1) return (long)this.marker_heights[0];
                if (idx >= this.count) return (long)this.marker_heights[this.count - 1];
                double lower = this.marker_heights[i - 1];
                double upper = this.marker_heights[i];
                return (long)(lower + delta * (upper - lower));
            }
            // find the marker whose quantile is closest to p and return its height

            int min_i = 1; // the median

            // Searches only the interior markers, because the first and last track quantiles 0 and
            // 1. On a tie the lower index wins. Example: p=0.9 alone gives quantiles 0, 0.45, 0.9,
            // 0.95, 1, so marker 2 is chosen.
            for (int i = 2; i < this.marker_count - 1; i++)
            {
                if (Math.Abs(this.increment_in_desired_marker_positions[i] - percentile) <
                    Math.Abs(this.increment_in_desired_marker_positions[min_i] - percentile))
                {
                    min_i = i;
                }
            }

            return (long)this.marker_heights[min_i];
        }

        /// <summary>
        /// Clears count, min and max, and rebuilds every marker array for the given percentiles.
        /// </summary>
        protected internal override void reinit(double[] percentiles)
        {
            this.count = 0;
            this._min = 0;
            this._max = 0;

            // Example: two percentiles give 8 markers.
            this.marker_count = percentiles.Length * 3 + 2;
            this.marker_heights = new double[this.marker_count];
            this.increment_in_desired_marker_positions = new double[this.marker_count];
            this.desired_marker_positions = new double[this.marker_count];
            this.marker_positions = new int[this.marker_count];

            int idx_to_fill = 0;
            for (int i = 0; i < percentiles.Length; i++)
            {
                this.increment_in_desired_marker_positions[idx_to_fill++] = percentiles[i];
                this.increment_in_desired_marker_positions[idx_to_fill++] = percentiles[i] / 2;
                this.increment_in_desired_marker_positions[idx_to_fill++] = (percentiles[i] + 1) / 2;
            }
            this.increment_in_desired_marker_positions[idx_to_fill++] = 0;
            this.increment_in_desired_marker_positions[idx_to_fill] = 1;

            // Sorting orders the markers by quantile. Overlapping percentiles can produce equal
            // entries, for example 0.25 together with 0.5/2.
            ArrayUtilsHelper.sort(this.increment_in_desired_marker_positions);

            for (int i = 0; i < this.marker_count; i++)
            {
                // Initial desired rank is (n−1)×q+1. Example: 5 markers and q=0.45 give 2.8.
                this.desired_marker_positions[i] = (this.marker_count - 1) * this.increment_in_desired_marker_positions[i] + 1;
            }
        }

        /// <summary>
        /// Zero counts as +1.
        /// </summary>
        private int sign(double d)
        {
            if (d >= 0)
            {
                return 1;
            }
            return -1;
        }

        private double use_parabolic_interpolation(int i, int d)
        {
            // Parabolic P-square step: moves the height by d using the height gaps to both
            // neighbours, weighted by their rank distances.
            return this.marker_heights[i] + (((double)d) / (this.marker_positions[i + 1] - this.marker_positions[i - 1])) * (
   ((this.marker_positions[i] - this.marker_positions[i - 1] + d) * (this.marker_heights[i + 1] - this.marker_heights[i]))
   / (this.marker_positions[i + 1] - this.marker_positions[i])

   + (this.marker_positions[i + 1] - this.marker_positions[i] - d) * (this.marker_heights[i] - this.marker_heights[i - 1])
   / (this.marker_positions[i] - this.marker_positions[i - 1])
   );
        }

        private double use_linear_interpolation(int i, int d)
        {
            // Moves the height along the straight line to the neighbour in direction d.
            return this.marker_heights[i] + d * (this.marker_heights[i + d] - this.marker_heights[i])
                / (this.marker_positions[i + d] - this.marker_positions[i]);
        }

        /// <summary>
        /// Exact percentile with p on a 0–100 scale, computed over a sorted copy of the range with
        /// the same (n+1)p interpolation and clamping. An empty range gives NaN, and a single value
        /// is returned as is.
        /// </summary>
        private double evaluate(double[] values, int begin, int length, double p)
        {
            if (length == 0)
            {
                return double.NaN;
            }
            if (length == 1)
            {
                return values[begin];
            }
            double length_ = length;
            double idx = p * (length_ + 1) / 100;
            double intPart = Math.Floor(idx);
            int i = (int)intPart;
            double delta = idx - intPart;
            double[] sorted = new double[length];
            Array.Copy(values, begin, sorted, 0, length);
            ArrayUtilsHelper.sort(sorted);
            if (idx < 1) return sorted[0];
            if (idx >= length_) return sorted[length - 1];
            double lower = sorted[i - 1];
            double upper = sorted[i];
            return lower + delta * (upper - lower);
        }
    }
}
