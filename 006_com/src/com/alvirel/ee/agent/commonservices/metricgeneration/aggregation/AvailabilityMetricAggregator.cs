using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	/// <summary>
	/// Availability aggregator. This class always reports 100 as the value of the metric
	/// that is being aggregated.
	/// </summary>
	internal class AvailabilityMetricAggregator : AMetricAggregator
	{

		private const long ONE_HUNDRED_PERCENT = 100;

		public override bool isChanged()
		{
			// Always counts as changed, so availability is sent for every slice.
			return true;
		}

		public override RawMetricValue aggregate()
		{
			// Each slice sends a single sample of 100 in every field.
			return new RawMetricValue(ONE_HUNDRED_PERCENT, 1,  ONE_HUNDRED_PERCENT,  ONE_HUNDRED_PERCENT,  ONE_HUNDRED_PERCENT);
		}

		public override long getLastAggregatedValue()
		{
			return ONE_HUNDRED_PERCENT;
		}

		public override void resetLastAggregateValue()
		{
			// do nothing
		}

		protected internal override void _report(long value)
		{
			// do nothing
		}

		public override MetricAggregatorType? getType()
		{
			return MetricAggregatorType.AVAILABILITY;
		}

	}

}
