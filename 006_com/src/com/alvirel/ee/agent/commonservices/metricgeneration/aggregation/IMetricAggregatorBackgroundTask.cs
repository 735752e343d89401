using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;

using ILogger = AlviRel.Log.ILogger;

#if !COMMON
using ITime = AlviRel.Agent.Interfaces.Time.ITime;
#endif

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	public interface IMetricAggregatorBackgroundTask
	{

		void process(long timeTaken, IMetricAggregator metricAggregator);

		void flushForCurrentThread();

		void flushAllCaches();
	}

}
