using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
	/// <summary>
	/// safeGetAggregator and getAggregator both document a null return when nothing is registered,
	/// so every lookup result needs a null check. The duplicateNames overload is only tried after
	/// the canonical name misses.
	/// </summary>
	public interface IMetricReporterFactory
	{

		/// <param name="metricIdentifier"> metric identifier whose aggregator is being requested
		///     </param>
		/// <returns> MetricAggregator for the given identifier or <code>null</code> if there is no aggregator for the given identifier. </returns>
		IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier);

		/// <param name="metricIdentifier"> metric identifier whose aggregator is being requested
		/// </param>
        /// <param name="duplicateNames"> Other names for the same metric to search for if the canonical name is a miss.
		/// </param>
		/// <returns> MetricAggregator for the given identifier or null if there is no aggregator for the given identifier. </returns>
		IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier, AgentRawMetricIdentifier[] duplicateNames);

		/// <param name="type"> MetricAggregatorType </param>
		/// <returns> an empty instance of MetricAggregator corresponding to the given type. </returns>
		IMetricAggregator createAggregator(MetricAggregatorType? type);

		/// <returns> the given aggregator </returns>
		IMetricAggregator registerAggregator(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator);

        /// <summary>
        /// unregisterAggregator comes in two overloads, one by identifier and one by instance. Use
        /// the instance form when the identifier is not at hand.
        /// </summary>
        void unregisterAggregator(AgentRawMetricIdentifier metricIdentifier);

		void unregisterAggregator(IMetricAggregator aggregator);

		/// <summary>
		/// Custom metric derivations (as in Combiners) are not reported in the <code>RawMetricData</code>. Instead, they are directly 
		/// reported. These metric identifiers of these custom metrics are hence derived as well. The derived identifiers are 
		/// hence registered with this method and only used for aggregation, not for saving the derived identifiers.
		/// </summary>
		IMetricAggregator registerDerivedAggregator(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator);

		/// <summary>
		/// This pairs with registerDerivedAggregator. Unlike the void unregisterAggregator
		/// overloads, it returns an aggregator. Derived identifiers are used only for aggregation
		/// and are never saved.
		/// </summary>
		IMetricAggregator unregisterDerivedAggregator(AgentRawMetricIdentifier metricIdentifier);

		/// <returns> <code>MetricAggregator</code> for the given metric if it exists. Otherwise, returns <code>null</code>. </returns>
		IMetricAggregator getAggregator(AgentRawMetricIdentifier metricIdentifier);

		/// <summary>
		/// Removes every registered aggregator at once, unlike the single-identifier unregister
		/// calls.
		/// </summary>
		void clearAllAggregators();

		/// <summary>
		/// Returns the registered identifiers as an array.
		/// </summary>
		AgentRawMetricIdentifier[] getRegisteredMetrics();

    }
}
