/*
 * Turns one cross-app exit call observation into several metric reports, one for each metric type
 * that fits the call, and keeps one aggregator per distinct key in a concurrent map. report picks
 * the metric types from the call type and whether a downstream BT id is known, and asks the
 * property listener whether service monitoring metrics go out. _report builds a
 * CrossAppDownstreamPerformanceCounterKey, finds or creates the aggregator for it through the
 * factory, and feeds it the value. A hot disable of the transaction monitor empties the map, so
 * aggregators are fetched again on later reports.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System;

	using CallType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CallType;

	using CrossAppCorrelationType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CrossAppBreadCrumb.CrossAppCorrelationType;

	using MetricType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppDownstreamPerformanceCounterKey.MetricType;

	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;

	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

	using IMetricReporterFactory = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory;

	using com.alvirel.ee.util.csspecific.collections;

	using AlviRel.Log;

	public class CrossAppDownstreamMetricPerformanceDataHolder : IBTDataLifecycleListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CrossAppDownstreamMetricPerformanceDataHolder");

		private readonly IMetricReporterFactory aggregatorFactory;
		/// <summary>
		/// Keys built from equal fields share one entry, so repeated reports for the same call
		/// shape accumulate in one aggregator.
		/// </summary>
		private readonly ADConcurrentHashMap<CrossAppDownstreamPerformanceCounterKey, IMetricAggregator> crossAppPerformanceData = new ADConcurrentHashMap<CrossAppDownstreamPerformanceCounterKey, IMetricAggregator>();
		private readonly CrossAppMetricPropertyListener propertyListener;

		internal CrossAppDownstreamMetricPerformanceDataHolder(IMetricReporterFactory aggregatorFactory, CrossAppMetricPropertyListener propertyListener)
		{
			this.aggregatorFactory = aggregatorFactory;
			this.propertyListener = propertyListener;
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			// Drops every cached aggregator; the next report for any key asks the factory for a
			// new one.
			crossAppPerformanceData.clear();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
		}

		/// <summary>
		/// Example: an ASYNC call with a downstream BT id and service monitoring enabled yields
		/// five reports (component summary, async summary, upstream BT, downstream BT async,
		/// service monitoring); a SYNC call with a downstream BT id and monitoring off yields
		/// three.
		/// </summary>
		public virtual void report(string fromAccountGuid, string fromAppId, string backendId, TransactionExitPointType? exitType, string exitSubType, BTPerformanceCounterType? counterType, string fromComponent, string btid, string toComponent, string downstreamBTid, CallType? callType, CrossAppCorrelationType? crossAppCorrelationType, string toAppId, long value)
		{
			// BT ids are passed as null so this summary is not split per BT.
			_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, null, toComponent, null, MetricType.APP_SUMMARY_FOR_COMPONENT, value, callType, crossAppCorrelationType, toAppId);

			if (callType.GetValueOrDefault() == CrossAppBreadCrumb.CallType.ASYNC)
			{
				// Component and BT fields are all null, so this aggregator is shared by every
				// component calling the same backend with the same exit, counter and correlation
				// fields.
				_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, null, null, null, null, MetricType.APP_SUMMARY_CROSS_APP_ASYNC, value, callType, crossAppCorrelationType, toAppId);
				_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, btid, toComponent, null, MetricType.BT_METRIC_FOR_UPSTREAM_BT_ASYNC, value, callType, crossAppCorrelationType, toAppId);
			}
			else
			{
				_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, null, toComponent, null, MetricType.APP_SUMMARY_CROSS_APP, value, callType, crossAppCorrelationType, toAppId);
			}
			if (downstreamBTid != null)
			{
				// Only SYNC picks the sync variant; any other call type, null included, gets the
				// async one.
				_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, btid, toComponent, downstreamBTid, callType == CrossAppBreadCrumb.CallType.SYNC ? MetricType.BT_METRIC_FOR_DOWNSTREAM_BT_SYNC : MetricType.BT_METRIC_FOR_DOWNSTREAM_BT_ASYNC, value, callType, crossAppCorrelationType, toAppId);
				// Checked on every call, so a change to the listener's flags applies from the next
				// report on.
				if (propertyListener.shouldSendServiceMonitoringMetrics())
				{
					_report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, btid, toComponent, downstreamBTid, CrossAppDownstreamPerformanceCounterKey.MetricType.BT_TO_BT_SERVICE_MONITORING, value, callType, crossAppCorrelationType, toAppId);
				}
			}
		}

		private void _report(string fromAccountGuid, string fromAppId, string backendId, TransactionExitPointType? exitType, string exitSubType, BTPerformanceCounterType? counterType, string fromComponent, string btId, string toComponent, string downstreamBTId, CrossAppDownstreamPerformanceCounterKey.MetricType? metricType, long value, CallType? callType, CrossAppCorrelationType? crossAppCorrelationType, string toAppId)
		{
			try
			{
				CrossAppDownstreamPerformanceCounterKey counter = new CrossAppDownstreamPerformanceCounterKey(fromAccountGuid, fromAppId, backendId, exitType, exitSubType, counterType, fromComponent, btId, toComponent, downstreamBTId, metricType, callType, crossAppCorrelationType, toAppId);
				IMetricAggregator aggregator = crossAppPerformanceData.get(counter);
				if (aggregator == null)
				{
					aggregator = aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
					// Two threads can race past the null check and both get an aggregator from the
					// factory; putIfAbsent keeps the first stored one and the other is not used.
					IMetricAggregator preexistingAggregator = crossAppPerformanceData.putIfAbsent(counter, aggregator);
					if (preexistingAggregator != null)
					{
						aggregator = preexistingAggregator;
					}
				}
				aggregator.report(value, true);
			}
			catch (Exception e)
			{
				// A failure, such as the key constructor throwing on a null backend id or a
				// missing exit or counter type, drops only this one report; the other _report
				// calls made by report still run.
				logger.Error(e, $"Exception {e} caught in CrossAppDownstreamMetricPerformanceDataHolder._report");
			}
		}
	}
}
