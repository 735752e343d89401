namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
	using IMetricListener = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricListener;

    public interface IMetricReporter
	{

		/// <summary>
		/// Reports a new value
		/// </summary>
		void report(long value);

		/// <summary>
		/// Reports an aggregate of <code>IMetricReporter</code> instances without needing to iterate through each value.
		/// </summary>
		void report(long value, long count, long min, long max);

		/// <summary>
		/// The return type is nullable, so callers must handle a reporter that has no type.
		/// </summary>
		MetricAggregatorType? getType();


	}
}
