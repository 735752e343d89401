using System;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics

{
	/// <summary>
	/// Forwards backend exit-call data to a single BackendPerformanceDataHolder, built from the
	/// metric service's aggregator factory, unless app-level exit-call monitoring is disabled.
	/// </summary>
	public class BackendMetricReporter : IBTDataLifecycleListener
	{
		private readonly BackendPerformanceDataHolder backendDataHolder;

		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.BackendMetricReporter");

		public BackendMetricReporter(IMetricHandler metricService)
		{
			     backendDataHolder = new BackendPerformanceDataHolder(metricService.getAggregatorFactory());
		}

/// <summary>
/// Reports exit call to the backend given the exit type, subtype time taken and isError
/// </summary>
		public virtual void reportExitCallData(Nullable<TransactionExitPointType> type, string exitSubtype, int timeTaken, bool isError)
		{
			// The config is read again on every call, so turning app-level monitoring off takes
			// effect at once, with no re-registration.
			if (isBizLevelMetricsDisabled())
			{
				return;
			}

			reportRegisteredExitCallData(type, exitSubtype, timeTaken, isError);
		}

/// <summary>
/// Report registered exit call
/// </summary>
		private void reportRegisteredExitCallData(Nullable<TransactionExitPointType> type, string exitSubtype, int timeTaken, bool isError)
		{
			// Only a type mismatch or metric overflow is caught and logged, so one bad backend
			// loses its data point but never fails the monitored call. Other exceptions still
			// propagate.
			try
			{
				backendDataHolder.reportBackendExitPointData(type, exitSubtype, timeTaken, isError);
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for type [{type}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{type}]");
			}
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			if (isBizLevelMetricsDisabled())
			{
				return;
			}
			backendDataHolder.onTransactionMonitorHotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			if (isBizLevelMetricsDisabled())
			{
				return;
			}
			backendDataHolder.onTransactionMonitorHotEnable();
		}

/// <summary>
/// Checks if app level exit call metrics are disabled
/// </summary>
/// <returns> true if metrics are disabled, false otherwise </returns>
		private bool isBizLevelMetricsDisabled()
		{
			// The monitor is looked up statically each time, so it must be initialised before any
			// exit call is reported.
			return TransactionMonitoringService.getTransactionMonitor().getExitCallMonitoringConfig().isAppLevelExitCallMonitoringDisabled();
		}
	}

}
