using System.Collections.Generic;
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    /// <summary>
    /// Estimates percentiles with a quantile digest: counts are kept on the nodes of a binary tree
    /// over the value range, and nodes holding few values are merged into their parents, so the
    /// memory stays bounded by the compression factor while each estimate is off by at most
    /// log2(range) / compression of the count.
    /// </summary>
    internal class QuantileDigestAlgorithm : APercentileAlgorithm
    {
        private const int Depth = 48;
        private const long MaxValue = (1L << Depth) - 1;
        private const int Compression = 200;

        private Dictionary<long, long> nodes;

        public QuantileDigestAlgorithm(double[] percentiles, ILogger _logger) :
            base(percentiles, _logger)
        {
            this.reinit(percentiles);
        }

        protected internal override void _report(long value)
        {
            lock (this)
            {
                long leaf = (1L << Depth) + (value < 0 ? 0 : value > MaxValue ? MaxValue : value);
                nodes.TryGetValue(leaf, out long c);
                nodes[leaf] = c + 1;
                this.count++;
                if (this.count == 1)
                {
                    this._min = value;
                    this._max = value;
                }
                else
                {
                    this._min = value < this._min ? value : this._min;
                    this._max = value > this._max ? value : this._max;
                }
                if (nodes.Count > 6 * Compression)
                {
                    compress();
                }
            }
        }

        /// <summary>
        /// Merges a node and its sibling into their parent while the three together hold no more
        /// than count / compression values, deepest nodes first.
        /// </summary>
        private void compress()
        {
            long threshold = this.count / Compression;
            var ids = new List<long>(nodes.Keys);
            ids.Sort();
            for (int i = ids.Count - 1; i >= 0; i--)
            {
                long id = ids[i];
                if (id <= 1 || !nodes.TryGetValue(id, out long c))
                {
                    continue;
                }
                long parent = id >> 1;
                long sibling = id ^ 1;
                nodes.TryGetValue(sibling, out long s);
                nodes.TryGetValue(parent, out long p);
                if (c + s + p <= threshold)
                {
                    nodes.Remove(id);
                    nodes.Remove(sibling);
                    nodes[parent] = c + s + p;
                    int at = ids.BinarySearch(parent);
                    if (at < 0)
                    {
                        ids.Insert(~at, parent);
                        i++;
                    }
                }
            }
        }

        private static int level(long id)
        {
            int d = 0;
            while ((id >> (d + 1)) != 0)
            {
                d++;
            }
            return d;
        }

        private static long upperBound(long id)
        {
            int shift = Depth - level(id);
            long low = (id - (1L << level(id))) << shift;
            return low + (1L << shift) - 1;
        }

        /// <summary>
        /// Walks the nodes by the upper end of their ranges, narrower ranges first, and returns the
        /// upper end where the running count first passes the percentile's rank, kept within the
        /// observed min and max.
        /// </summary>
        protected internal override long getPercentile(double percentile)
        {
            if (this.count == 0)
            {
                return 0;
            }
            var ids = new List<long>(nodes.Keys);
            ids.Sort((a, b) =>
            {
                int byUpper = upperBound(a).CompareTo(upperBound(b));
                return byUpper != 0 ? byUpper : level(b).CompareTo(level(a));
            });
            double rank = percentile * this.count;
            long seen = 0;
            foreach (long id in ids)
            {
                seen += nodes[id];
                if (seen >= rank)
                {
                    long v = upperBound(id);
                    return v < this._min ? this._min : v > this._max ? this._max : v;
                }
            }
            return this._max;
        }

        protected internal override void reinit(double[] percentiles)
        {
            this.count = 0;
            this._min = 0;
            this._max = 0;
            this.nodes = new Dictionary<long, long>();
        }
    }
}
