using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot
{
	/// <summary>
	/// Extends IMetricReporter. The aggregate() doc ties resetting to a resetData flag, but the
	/// method takes no parameter.
	/// </summary>
	public interface IMetricAggregator : IMetricReporter
	{

		/// <returns> The aggregated value and resets the aggregator if {@code resetData} is <code>true</code> </returns>
		RawMetricValue aggregate();

		/// <returns> The data has changed since the last time it's been aggregated. </returns>
		bool isChanged();

		/// <summary>
		/// Reports a new value. </br>
		/// This is the only case that we want to do background Processing when <code>backgroundOK</code> is set to true.
		/// </summary>
		void report(long value);

		/// <summary>
		/// Reports a new value. </br>
		/// Does background Processing when <code>backgroundOK</code> is set to true.
		/// </summary>
		void report(long value, bool backgroundOK);

		/// <summary>
		/// Reports a new value directly to underlying <code>MetricAggregator</code> object without taking advantage of background processing. </br>
		/// For Methods this should only be used for classes earlier than java 8. 
		/// </summary>
		void reportBypassBackgroundProcessing(long value);

		/// <returns>The last aggregated value</returns>
		long getLastAggregatedValue();

		void resetLastAggregateValue();

		/// <summary>
		/// Flushes only for the calling thread. IMetricAggregatorBackgroundTask also offers
		/// flushAllCaches.
		/// </summary>
		void flushMetricsForCurrentThread();

		/// <summary>
		/// IMetricListener exposes only report(long), so a listener sees single values and never
		/// count, min or max.
		/// </summary>
		void setMetricListener(IMetricListener metricListener);
	}

}
