/*
 * Background step that processes a timing value against a given aggregator, and flushes caches
 * either for the current thread or for all threads.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;

using ILogger = AlviRel.Log.ILogger;


namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	public interface IMetricAggregatorBackgroundTask
	{

		void process(long timeTaken, IMetricAggregator metricAggregator);

		void flushForCurrentThread();

		void flushAllCaches();
	}

}
