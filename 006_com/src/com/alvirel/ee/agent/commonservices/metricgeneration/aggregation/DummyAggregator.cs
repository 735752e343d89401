using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	/// <summary>
	/// A no-op aggregator that ignores reported values, never reports a change
	/// and always aggregates to a blank metric value.
	/// </summary>
	internal class DummyAggregator : AdvancedAverageMetricAggregator
	{
		/// <summary>
		/// One shared instance; nothing it holds changes through the overrides shown.
		/// </summary>
		private static readonly DummyAggregator INSTANCE = new DummyAggregator();

		internal static readonly RawMetricValue BLANK_RAW_METRIC_VALUE = new RawMetricValue();

		
		public static DummyAggregator getInstance()
		{
			return INSTANCE;
		}

		private DummyAggregator() : base()
		{

		}

		public override RawMetricValue aggregate()
		{
			// Every call returns the same shared value object.
			return BLANK_RAW_METRIC_VALUE;
		}

		public override bool isChanged()
		{
			return false;
		}

		public override long getLastAggregatedValue()
		{
			// -1 stands apart from any real average, which can be 0.
			return -1;
		}

		public override void resetLastAggregateValue()
		{
		}

		/// <summary>
		/// This method does not override the base report, so calls made through a base-class
		/// reference still run the base logic.
		/// </summary>
		public virtual void report(long value)
		{
		}

		public override MetricAggregatorType? getType()
		{
			return MetricAggregatorType.ADVANCED_AVERAGE;
		}
	}
}
