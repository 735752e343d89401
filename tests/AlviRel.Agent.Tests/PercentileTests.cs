using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// Business-transaction percentiles chosen as the quantile digest method stay within the
    /// digest's error bound, and each aggregation covers only what was reported since the last.
    /// </summary>
    public class PercentileTests
    {
        [Fact]
        public void QuantileDigestEstimatesEachPercentileAndRestartsAfterAggregating()
        {
            var digest = new QuantileDigestAlgorithm(new[] { 0.5, 0.95 }, null);
            for (int round = 0; round < 3; round++)
            {
                for (long v = 10000; v >= 1; v--)
                {
                    digest.report(v);
                }
            }

            var values = digest.aggregateAll();

            Assert.Equal(30000, values[0].getCount());
            Assert.Equal(1, values[0].getMin());
            Assert.Equal(10000, values[1].getMax());
            Assert.InRange(values[0].getCurrent(), 4500, 5500);
            Assert.InRange(values[1].getCurrent(), 9000, 10000);

            digest.report(7);
            values = digest.aggregateAll();
            Assert.Equal(1, values[0].getCount());
            Assert.Equal(7, values[0].getCurrent());
            Assert.Equal(7, values[1].getCurrent());
        }
    }
}
