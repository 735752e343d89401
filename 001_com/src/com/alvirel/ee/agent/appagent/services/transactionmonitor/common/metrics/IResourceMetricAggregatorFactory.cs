/*
 * Declares creation of a metric aggregator for a resource, given a metric type and target
 * component id.
 */
using System;

using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public interface IResourceMetricAggregatorFactory {
		/// <summary>
		/// exitPointType is nullable, so callers may pass no exit point type.
		/// </summary>
		IMetricAggregator createAggregator(IResource resource, String metricType,
				String toCompId, TransactionExitPointType? exitPointType, String asyncActivityAddId);
	}
}
