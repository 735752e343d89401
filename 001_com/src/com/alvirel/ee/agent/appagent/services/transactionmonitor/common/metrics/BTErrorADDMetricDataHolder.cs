using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>
	/// Holds one metric aggregator for each business transaction error ADD counter and creates it
	/// the first time that counter is requested. Lookups rely on BTErrorADDPerformanceCounter
	/// equality, so counters that compare equal share one aggregator.
	/// </summary>
	public class BTErrorADDMetricDataHolder
	{
		/// <summary>
		/// A reference to the <see cref="IMetricReporterFactory"/>. This factory is used
		/// to instantiate new metric aggregators.
		/// </summary>
		private readonly com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory aggregatorFactory;

		/// <summary>
		/// The <c>BTErrorADDMetricDataHolder</c> holds the individual aggregators responsible for
		/// the reporting of every business transaction <c>ADD</c> metric. It maps the individual
		/// metric identification (represented in the form of a
		/// <see cref="BTErrorADDPerformanceCounter"/>) to an <see cref="IMetricAggregator"/>
		/// aggregator.
		/// </summary>
		private readonly com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<BTErrorADDPerformanceCounter, com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator> addAggregator = new com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<BTErrorADDPerformanceCounter, com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator>();

		/// <summary>
		/// The factory is kept for the holder's whole lifetime because aggregators are created on
		/// demand, not up front.
		/// </summary>
		public BTErrorADDMetricDataHolder(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory aggregatorFactory)
		{
			this.aggregatorFactory = aggregatorFactory;
		}

		/// <summary>
		/// Returns the aggregator for the counter and creates and stores one on a miss. After a
		/// counter's first request, later requests for an equal counter come from the map without
		/// calling the factory again.
		/// </summary>
		internal com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator getADDAggregator(BTErrorADDPerformanceCounter counter)
		{
			// This is a plain get followed by a separate put, not a single atomic get-or-add.
			com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator aggregator = addAggregator.get(counter);
			if (aggregator == null)
			{
				// The aggregator is keyed in the factory by the identifier the counter generates.
				// Two counters that are unequal here but generate the same identifier each get
				// their own map entry.
				aggregator = aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
				// Whatever safeGetAggregator returns is stored and returned as is. A null result
				// would leave the entry looking missing, so the next call would ask the factory
				// again.
				addAggregator.put(counter, aggregator);
			}
			return aggregator;
		}
	}

}
