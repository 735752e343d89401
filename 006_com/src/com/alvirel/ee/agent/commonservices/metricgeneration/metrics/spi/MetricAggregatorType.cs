namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
	using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;

	/// <summary>
	/// This is an ordinal constant whose values should never be changed since these represent what we write to persisted metric data. Change of the values would
	/// result in violating the persistence contract.
	/// </summary>
	public enum MetricAggregatorType
	{

		/// <summary>
		/// Ordinals are implicit, from AVAILABILITY = 0 to PERCENTILE = 6. Add new members only
		/// after PERCENTILE so persisted values keep their meaning.
		/// </summary>
		AVAILABILITY,
		AVERAGE,
		ADVANCED_AVERAGE,
		SUM,
		OBSERVATION,
		OBSERVATION_FOREVERINCREASING,
		PERCENTILE

    }

}
