/*
 * Runs one scheduled aggregation pass: it pulls all raw metrics from the service's aggregator
 * factory, labels them with a minute-rounded timeslice corrected for controller clock skew, and
 * hands them to the metric reporter. Observers are notified when a pass begins and when it ends. A
 * pass is skipped when aggregation is blocked or disabled, or when it starts less than 15 seconds
 * after the previous pass. If the service's skew snapshot has changed, the cached one is replaced
 * and the service reschedules the task.
 */
using System;
using Encoding = System.Text.Encoding;
using ControllerTimeSkewSnapshot = com.alvirel.ee.agent.commonservices.timeskewhandling.spi.ControllerTimeSkewSnapshot;
using RawMetrics = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.RawMetrics;
using MetricsForTimeslice = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice;
using AgentRawMetricData = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData;
using com.alvirel.ee.agent.util;
using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
using ILogger = AlviRel.Log.ILogger;
using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
using Observable = AlviRel.Utils.Wrappers.Observable;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;


namespace com.alvirel.ee.agent.commonservices.metricgeneration
{

	/// <summary>
	/// Performs the scheduled metric aggregation.
	/// 
	/// </summary>
	internal class MetricAggregator : Observable, IAgentRunnable
	{

		/// <summary>
		/// Passes starting within 15,000 ms of lastAggregatedTime return at once.
		/// </summary>
		private const int minTimeBetweenAggregationInMillis = 15 * 1000;

		/// <summary>
		/// One minute (60,000 ms) is subtracted from the skew-adjusted time before it is rounded to
		/// a minute, so a pass labels its data with an earlier minute than the current one.
		/// </summary>
		private const long METRIC_TIMESTAMP_ADJUSTMENT_FACTOR = 60 * 1000L;

		private readonly MetricGenerationService mgs;

		private ControllerTimeSkewSnapshot cachedSkewSnapshot;
		/// <summary>
		/// long.MinValue means no pass has completed; MinValue + 15,000 is still far below any
		/// clock reading, so the first pass always runs.
		/// </summary>
		private long lastAggregatedTime = long.MinValue;

		internal MetricAggregator(MetricGenerationService mgs)
		{
			this.mgs = mgs;
			this.cachedSkewSnapshot = mgs.getSkewHandler().getTimeSkewSnapshot();
		}

		public virtual void run()
		{
			ILogger log = mgs.getLogger();
			if (mgs.isBlockMetricDataAggregation())
			{
				log.Trace("MetricGenerationService is disabled");
				return;
			}
			if (!mgs.isMetricDataAggregation())
			{
				log.Debug("Metric aggregation is disabled");
				return;
			}

			//don't do anything if we have aggregated in less than minTimeBetweenAggregationInMillis.
			//this way we smooth out in case there is some delay in the  execution of the task by the scheduler.
			if (ClockUtils.getCurrentTime() < (this.lastAggregatedTime + minTimeBetweenAggregationInMillis))
			{
				return;
			}

			// Both snapshots are read before aggregating. This pass labels its data with the
			// cached snapshot, and a changed snapshot takes effect only from the next pass.
			ControllerTimeSkewSnapshot beforeSkewSnapshot = this.cachedSkewSnapshot;
			ControllerTimeSkewSnapshot afterSkewSnapshot = mgs.getSkewHandler().getTimeSkewSnapshot();

			try
			{
				setChanged();
				notifyObservers(MetricGenerationService.METRIC_AGGREGATOR_RUN_BEGIN);
				RawMetrics rawMetrics = mgs.getMetricAggregatorFactory().aggregateAll(0, log);
				long currentTime = ClockUtils.getCurrentTime();
				// Updated only after aggregateAll returns, so if aggregation throws, the next
				// scheduled run is not held back by the 15-second gap.
				this.lastAggregatedTime = currentTime;
				DateTime timeslice = timestampForSlice(currentTime);
				if (log.IsDebugEnabled)
				{
					log.Debug($"Running Metric Aggregator at agent time: {ClockUtils.getFormattedTime()} metric timestamp: {timeslice} current time: {currentTime} time skew: {cachedSkewSnapshot.adjustForSkew(currentTime)}");
				}
				if (log.IsTraceEnabled)
				{
					log.Trace($"MetricAggregator :: Putting {rawMetrics.getRegisteredMetrics().Length} registered metrics and {rawMetrics.getUnregisteredMetrics().Length} unregistered metrics to publish queue for the timeslice.");
				}
				mgs.getMetricReporter().collectMetrics(new MetricsForTimeslice(timeslice, rawMetrics));
			}
			catch (Exception t)
			{
				log.Error(t, "Error aggregating metrics");
			}
			finally
			{
				// Sent from finally so every BEGIN notification is matched by an END, even when
				// aggregation throws.
				setChanged();
				notifyObservers(MetricGenerationService.METRIC_AGGREGATOR_RUN_END);
				// The comparison runs even after a failed pass, so a skew change is never missed.
				if (!beforeSkewSnapshot.Equals(afterSkewSnapshot))
				{
					//time skew has changed
					this.cachedSkewSnapshot = afterSkewSnapshot;
					mgs.rescheduleAggregatorTask(afterSkewSnapshot);
				}
			}
		}

		private DateTime timestampForSlice(long timeMillis)
		{
			long actualTimestamp = cachedSkewSnapshot.adjustForSkew(timeMillis);
			long adjustedTimestamp = actualTimestamp - METRIC_TIMESTAMP_ADJUSTMENT_FACTOR;
			return ClockUtilsHelper.getDateRoundedToMinute(adjustedTimestamp);
		}

		internal virtual DateTime nextTimeslice()
		{
			// Adds back the minute that timestampForSlice subtracts, giving the minute label for a
			// moment one minute after the last pass, or after now if no pass has run yet.
			long time = lastAggregatedTime == long.MinValue ? ClockUtils.getCurrentTime() : lastAggregatedTime;
			return timestampForSlice(time + METRIC_TIMESTAMP_ADJUSTMENT_FACTOR);
		}

		/// <summary>
		/// This method should only be called for testing </summary>
		protected internal virtual void clearLastAggregatedTime()
		{
			// After a reset the next run is not held back by the 15-second gap, and nextTimeslice
			// starts from the current time again.
			this.lastAggregatedTime = long.MinValue;
		}
	}
}
