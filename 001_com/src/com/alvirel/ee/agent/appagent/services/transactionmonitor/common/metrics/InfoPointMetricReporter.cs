using System.Runtime.CompilerServices;
using System.Text;

using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>A combined class for holding business transactions context specific info point metrics, responsible for aggregating and reporting data.</summary>
	/// <seealso cref="InfoPointPerformanceDataHolder">info point holders of performance data</seealso>
	public class InfoPointMetricReporter : IBTDataLifecycleListener
	{
		/// <summary>
		/// A single occurrence counts as one call and, if it failed, as one error.
		/// </summary>
		private const int INCREMENT_VALUE = 1;

		private readonly InfoPointPerformanceDataHolder infoPointDataHolder;

		private readonly IMetricHandler metricHandler;

		private static readonly ILogger logger = new LazyLogger("com.alvirel.infopoints.InfoPointMetricReporter");

		/// <summary>
		/// This counts invalid custom metrics and is reset to zero on hot disable.
		/// </summary>
		private int invalidCustomMetricCounter;

		/// <summary>
		/// The limit counts as exceeded only when the counter is greater than this value, that is,
		/// from the sixth invalid metric on.
		/// </summary>
		private const int INVALID_CUSTOM_METRIC_LIMIT = 5;

		/// <summary>Constructor.</summary>
		/// <param name="metricHandler">the metric handler</param>
		/// <seealso cref="IMetricHandler"/>
		public InfoPointMetricReporter(IMetricHandler metricHandler)
		{
			this.metricHandler = metricHandler;
			infoPointDataHolder = new InfoPointPerformanceDataHolder(metricHandler.getAggregatorFactory());
			invalidCustomMetricCounter = 0;
		}

		/// <summary>Clear saved infopoint metrics.</summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			infoPointDataHolder.onTransactionMonitorHotDisable();
			invalidCustomMetricCounter = 0;
		}

		/// <summary>On transaction monitor hot enable.</summary>
		/// <seealso cref="IBTDataLifecycleListener.onTransactionMonitorHotEnable()"/>
		public virtual void onTransactionMonitorHotEnable()
		{
		}

		/// <summary>Add information point occurrence to the metric reporter.</summary>
		/// <param name="timeTaken">the time taken</param>
		/// <param name="error">whether there is an error</param>
		/// <param name="id">the information point reporting the metrics</param>
		/// <param name="infoPointContext">the information point rule under which the metric is being generated</param>
		public virtual void addToLoadOccurrence(long timeTaken, bool error, string id, InformationPointRuleContext infoPointContext)
		{
			// For example, one failed call becomes callCount 1 and errorCount 1, and one
			// successful call becomes callCount 1 and errorCount 0.
			addToLoadOccurrence(timeTaken, INCREMENT_VALUE, error ? INCREMENT_VALUE : 0, id, infoPointContext);
		}

		/// <summary>Add information point occurrence to the metric reporter.</summary>
		/// <param name="totalTimeTaken">the total time taken for collecting the metric</param>
		/// <param name="callCount">the number of calls from which the metrics have been collected</param>
		/// <param name="errorCount">the number of calls with errors among the reported calls</param>
		/// <param name="infoPointId">the ID of the information point which is reporting the metrics</param>
		/// <param name="infoPointContext">the information point rule context under which the metric is being generated</param>
		public virtual void addToLoadOccurrence(long totalTimeTaken, long callCount, long errorCount, string infoPointId, InformationPointRuleContext infoPointContext)
		{
			// Aggregators are cached on the rule context. They are created on first use and reused
			// by every later report for that context.
			InfoPointAggregators aggregators = infoPointContext.getAggregators();
            if (aggregators == null)
            {
                //init aggregators
                if (logger.IsTraceEnabled)
                {
                    logger.Trace($"Initializing aggregators for infoPointId={infoPointId}");
                }
                aggregators = initAggregators(infoPointId, infoPointContext);
            }
			// All three are reported on every occurrence, including zero error counts.
			aggregators.callsPerMinute.report(callCount);
			aggregators.responseTime.report(totalTimeTaken);
			aggregators.errorsPerMinute.report(errorCount);
			if (logger.IsTraceEnabled)
			{
				// RuntimeHelpers.GetHashCode gives the identity hash. This lets the trace compare
				// the instances cached on the context with the ones registered in the factory.
				int callsPerMin = RuntimeHelpers.GetHashCode(aggregators.callsPerMinute);
				int respTime = RuntimeHelpers.GetHashCode(aggregators.responseTime);
				int errPerMin = RuntimeHelpers.GetHashCode(aggregators.errorsPerMinute);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("Adding to load occurrence for info point " + infoPointId);
				stringBuilder.Append(" with the following aggregators: ");
				stringBuilder.Append("CPM=").Append(callsPerMin).Append(", ");
				stringBuilder.Append("ART=").Append(respTime).Append(", ");
				stringBuilder.Append("EPM=").Append(errPerMin);
				logger.Trace(stringBuilder.ToString());
				// These factory lookups are made only when trace logging is enabled.
				AgentRawMetricIdentifier callsPerMinMetricId = infoPointDataHolder.getCallsPerMinMetricId(infoPointId);
				AgentRawMetricIdentifier responseTimeMetricId = infoPointDataHolder.getResponseTimeMetricId(infoPointId);
				AgentRawMetricIdentifier errorsPerMinMetricId = infoPointDataHolder.getErrorsPerMinMetricId(infoPointId);
				int identityHashCodeForAggregatorCPM = getIdentityHashCodeForAggregator(callsPerMinMetricId, metricHandler.getAggregatorFactory());
				int identityHashCodeForAggregatorART = getIdentityHashCodeForAggregator(responseTimeMetricId, metricHandler.getAggregatorFactory());
				int identityHashCodeForAggregatorEPM = getIdentityHashCodeForAggregator(errorsPerMinMetricId, metricHandler.getAggregatorFactory());
				StringBuilder identityHashLogger = new StringBuilder();
				identityHashLogger.Append("Metric aggregator factory state for info point " + infoPointId);
				identityHashLogger.Append("CPM=" + identityHashCodeForAggregatorCPM.ToString()).Append(", ");
				identityHashLogger.Append("ART=" + identityHashCodeForAggregatorART.ToString()).Append(", ");
				identityHashLogger.Append("EPM=" + identityHashCodeForAggregatorEPM.ToString());
				logger.Trace(identityHashLogger.ToString());
			}
		}

		/// <summary>Gets the identity hash code for aggregator.</summary>
		/// <param name="metricId">the metric id</param>
		/// <param name="aggregatorFactory">the aggregator factory</param>
		/// <returns>the identity hash code for the metric aggregator. Zero if the metric aggregator doesn't exist.</returns>
		/// <seealso cref="AgentRawMetricIdentifier"/>
		/// <seealso cref="IMetricReporterFactory"/>
		private int getIdentityHashCodeForAggregator(AgentRawMetricIdentifier metricId, IMetricReporterFactory aggregatorFactory)
		{
			// This stays null when the metric is not registered. RuntimeHelpers.GetHashCode
			// returns zero for null, which gives the documented zero result.
			IMetricAggregator aggregator = null;
			try
			{
				aggregator = aggregatorFactory.getAggregator(metricId);
			}
			catch (MetricUnavailableException)
			{
				logger.Trace($"Metric id {metricId.getName()} not found!");
			}
			return RuntimeHelpers.GetHashCode(aggregator);
		}

		/// <summary>Inits the aggregators.</summary>
		/// <param name="id">the info point REST identifier</param>
		/// <param name="infoPointContext">the info point context</param>
		/// <seealso cref="InfoPointAggregators"/>
		private InfoPointAggregators initAggregators(string id, InformationPointRuleContext infoPointContext)
		{
			// The third aggregator slot is deliberately passed as null here.
			InfoPointAggregators aggregators = new InfoPointAggregators
			(
				infoPointDataHolder.getCallsPerMinReporter(id),
				infoPointDataHolder.getResponseTimeReporter(id),
				null,
				infoPointDataHolder.getErrorsPerMinReporter(id)
			);
			// This caches the aggregators on the context so that later calls skip initialization.
			infoPointContext.setAggregators(aggregators);
			return aggregators;
		}

		/// <summary>Gets the average custom metric aggregator.</summary>
		/// <param name="counterName">the counter name</param>
		/// <param name="id">the info point REST identifier</param>
		/// <param name="infoPointContext">the info point context</param>
		/// <returns>the average custom metric aggregator</returns>
		public virtual IMetricAggregator getAverageCustomMetricAggregator(string counterName, string id, InformationPointRuleContext infoPointContext)
		{
			InfoPointAggregators aggregators = infoPointContext.getAggregators();
			if (aggregators == null)
			{
				aggregators = initAggregators(id, infoPointContext);
			}
			// Average aggregators are cached per counter name on the context's aggregators.
			IMetricAggregator avg = aggregators.getAverageAggregator(counterName);
			// This stays null when a cached aggregator is used, since the counter ID is only built
			// on a cache miss.
			InfoPointPerformanceCounter customCounterID = null;
			try
			{
				if (avg == null)
				{
					customCounterID = new CustomInfoPointMetricPerformanceCounter(id, CustomInfoPointPerformanceCounterType.AVERAGE, counterName);
					// The result is cached on the context only after it has been obtained
					// successfully.
					avg = infoPointDataHolder.safeGetMetricAggregator(customCounterID);
					aggregators.setAverageAggregator(counterName, avg);
				}
			}
			catch (MetricReporterTypeMismatchException mmme)
			{
			    // On either exception the aggregator is not cached, and null is returned.
			    logger.Warn(mmme, $"Metric Reporter type mismatch for metric [{customCounterID}]");
			}
			catch (MetricOverflowException moe)
			{
			    logger.Warn(moe, $"Metric Size exceeded, could not create reporter for [{customCounterID}]");
			}
			return avg;
		}

		/// <summary>Reports average custom metric for a info-point.</summary>
		/// <remarks>
		/// <para>Reports average custom metric for a info-point.</para>
		/// <para><b>ALERT!</b> any implementation should not throw any exceptions</para>
		/// </remarks>
		/// <param name="counterName">the counter name</param>
		/// <param name="value">the value</param>
		/// <param name="id">the info point REST identifier</param>
		/// <param name="infoPointContext">the info point context</param>
		public virtual void reportAverageCustomMetric(string counterName, long value, string id, InformationPointRuleContext infoPointContext)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"reportAverageCustomMetric for info point id={id}, counterName={counterName}");
			}
			getAverageCustomMetricAggregator(counterName, id, infoPointContext)?.report(value);
		}

		/// <summary>Reports sum custom metric for a info-point.</summary>
		/// <remarks>
		/// <para>Reports sum custom metric for a info-point.</para>
		/// <para><b>ALERT!</b> any implementation should not throw any exceptions</para>
		/// </remarks>
		/// <param name="counterName">the counter name</param>
		/// <param name="value">the value</param>
		/// <param name="id">the info point REST identifier</param>
		/// <param name="infoPointContext">the info point context</param>
		public virtual void reportSumCustomMetric(string counterName, long value, string id, InformationPointRuleContext infoPointContext)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"reportSumCustomMetric for info point id={id}, counterName={counterName}");
			}
			InfoPointAggregators aggregators = infoPointContext.getAggregators();
			if (aggregators == null)
			{
				aggregators = initAggregators(id, infoPointContext);
			}
			// Sum aggregators are cached per counter name, separately from the average
			// aggregators.
			IMetricAggregator sum = aggregators.getSumAggregator(counterName);
			InfoPointPerformanceCounter customCounterID = null;
			try
			{
				if (sum == null)
				{
					customCounterID = new CustomInfoPointMetricPerformanceCounter(id, CustomInfoPointPerformanceCounterType.SUM, counterName);
					sum = infoPointDataHolder.safeGetMetricAggregator(customCounterID);
					aggregators.setSumAggregator(counterName, sum);
				}
				// The report is inside the try, so the same handlers cover both creating the
				// aggregator and reporting to it.
				sum.report(value);
			}
			catch (MetricReporterTypeMismatchException mmme)
			{
                logger.Warn(mmme, $"Metric Reporter type mismatch for metric [{customCounterID}]");
            }
			catch (MetricOverflowException moe)
			{
                // On failure nothing is cached, so the next report for this counter tries to
                // create the aggregator again.
                logger.Warn(moe, $"Metric Size exceeded, could not create reporter for [{customCounterID}]");
			}
		}

		/// <summary>
		/// This is called by the configuration manager when it is identified that a {CustomMetric} is no longer applicable  (e.g. has be removed) from the RESt end point.
		/// No more data will be reported   but we still need to keep track of this to assist with the cleanup of the Aggregator
		/// </summary>
		/// <param name="customMetric">the custom metric definition that no longer exists/applicable for this endpoint</param>
		/// <param name="informationPointID">the Rest end point in which context the metric was defined</param>
		public virtual void undefineCustomMetric(InfoPointMetricDefinition customMetric, string informationPointID)
		{
			if (logger.IsTraceEnabled)
			{
                logger.Trace($"Un-defining custom metric definition {customMetric}, info point id={informationPointID}");
			}
			// Only the definition is dropped here; the holder keeps track of it so the aggregator
			// can be cleaned up later.
			infoPointDataHolder.undefineCustomMetric(customMetric, informationPointID);
		}

		/// <summary>Unregister all the metric generators for the contexts.</summary>
		/// <param name="ipRule">info point rule context to unregister</param>
		public virtual void undefineAllMetricsFor(InformationPointRuleContext ipRule)
		{
			if (logger.IsTraceEnabled)
			{
                logger.Trace($"Un-defining all metrics for info point id={ipRule.getInformationPointID()}");
			}
			infoPointDataHolder.undefineAllMetricsFor(ipRule);
		}

		/// <summary>Checks if is custom metric count beyond limit.</summary>
		/// <returns>the true if custom metric limit has been reached</returns>
		public virtual bool isInvalidCustomMetricCountBeyondLimit()
		{
			// For example, with a counter of 5 this returns false, and with a counter of 6 it
			// returns true.
			return invalidCustomMetricCounter > INVALID_CUSTOM_METRIC_LIMIT;
		}

		/// <summary>Increment invalid custom metric count.</summary>
		public virtual void incrementInvalidCustomMetricCount()
		{
			invalidCustomMetricCounter++;
		}
	}
}
