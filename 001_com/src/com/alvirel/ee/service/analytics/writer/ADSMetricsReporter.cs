/*
 * Periodically pushes producer-side message metrics from a WriterMaster and a collector count from
 * an AnalyticsCollectorFactory into an AnalyticsMetricsHolder. schedule() starts a nested task on
 * the supplied scheduler every 30 seconds. The setters supply the writer master and the factory,
 * and the task reports nothing until both are set. The task turns cumulative counters into
 * per-interval deltas it keeps itself, while latency, pending, sink and collector figures are
 * passed on as current readings. shutDown() clears the two sources and cancels the scheduled run.
 */
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.service.analytics.writer
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using com.alvirel.ee.agent.appagent.services.analytics;

	/// <summary>
	/// Send ADS producer-side metrics from each app agent process to the controller
	/// </summary>
	public class ADSMetricsReporter
	{
		private static readonly ILogger LOGGER = new LazyLogger("com.alvirel.analytics.ADSMetricsReporter");
		/// <summary>
		/// Used both as the fixed-rate period and in the start log message, so changing it changes
		/// both.
		/// </summary>
		private const long REPORTING_INTERVAL_IN_SEC = 30;

		internal readonly AnalyticsMetricsHolder analyticsMetricsHolder;

		private readonly IAgentScheduledThreadPoolExecutor analyticsMetricScheduler;
		/// <summary>
		/// Handle of the current fixed-rate run; schedule cancels it before starting a replacement,
		/// and shutDown cancels it.
		/// </summary>
		private volatile IAgentScheduledFuture metricsReporterTask;

		/// <summary>
		/// Volatile so a value set through the setter is seen by the scheduler thread running the
		/// task; null makes each run return early.
		/// </summary>
		internal volatile WriterMaster writerMaster;

		internal volatile AnalyticsCollectorFactory analyticsCollectorFactory;

		private volatile WriterMasterMetricsReporterTask writerMasterMetricsReporterTask;

		public ADSMetricsReporter(AnalyticsMetricsHolder analyticsMetricsHolder, IAgentScheduledThreadPoolExecutor analyticsMetricScheduler)
		{
			this.analyticsMetricsHolder = analyticsMetricsHolder;
			this.analyticsMetricScheduler = analyticsMetricScheduler;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void schedule()
		{
			if (analyticsMetricsHolder != null && analyticsMetricScheduler != null)
			{
				if (metricsReporterTask != null)
				{
					// cancel the current task and start a new one
					metricsReporterTask.cancel(true);
				}

				// A new task object starts with all delta baselines at zero, so its first run
				// reports the full cumulative totals read at that moment.
				writerMasterMetricsReporterTask = new WriterMasterMetricsReporterTask(this);
				// No initial delay, then one run every REPORTING_INTERVAL_IN_SEC seconds.
				metricsReporterTask = analyticsMetricScheduler.scheduleAtFixedRate(writerMasterMetricsReporterTask, 0, REPORTING_INTERVAL_IN_SEC, AgentTimeUnit.SECONDS);
			}

			LOGGER.Info($"Started ADS metrics reporter with reporting interval [{REPORTING_INTERVAL_IN_SEC}] seconds.");
		}

		public virtual void setWriterMaster(WriterMaster writerMaster)
		{
			this.writerMaster = writerMaster;
		}

		public virtual void setAnalyticsCollectorFactory(AnalyticsCollectorFactory analyticsCollectorFactory)
		{
			this.analyticsCollectorFactory = analyticsCollectorFactory;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void shutDown()
		{
			// Clearing these makes any run that starts after this return at its null check, even
			// if the cancellation below has not stopped it.
			writerMaster = null;
			analyticsCollectorFactory = null;

			if (metricsReporterTask != null)
			{
				metricsReporterTask.cancel(true);
				LOGGER.Info("Stopped ADS metrics reporter");
			}
		}

		/// <summary>
		/// Runs the current task on the caller's thread; schedule() must have been called first,
		/// since the task field is null until then and the call would throw NullReferenceException.
		/// </summary>
		public virtual void executeReporterTask()
		{
			// must be used for unit-tests only
			writerMasterMetricsReporterTask.run();
		}


		private class WriterMasterMetricsReporterTask : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
		{
			private readonly ADSMetricsReporter outerInstance;

			public WriterMasterMetricsReporterTask(ADSMetricsReporter outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Cumulative totals seen at the previous run; each getter below replaces its baseline
			/// with the latest total after computing the delta.
			/// </summary>
			internal long lastTotalMsgSentCount;
			internal long lastTotalSendErrors;
			internal long lastTotalDroppedMsgsQueueFull;
			internal long lastTotalDroppedMsgsSizeExceeded;

			public virtual void run()
			{
				// All three references must be set; if any is missing, nothing is reported and the
				// baselines stay unchanged, so the next full run's deltas also cover the skipped
				// period.
				if (outerInstance.analyticsMetricsHolder == null || outerInstance.writerMaster == null || outerInstance.analyticsCollectorFactory == null)
				{
					return;
				}
				outerInstance.analyticsMetricsHolder.reportMsgSent(getMsgSentCountToReport());
				outerInstance.analyticsMetricsHolder.reportMsgSendError(getMsgSendErrorsToReport());
				outerInstance.analyticsMetricsHolder.reportMsgLatency(outerInstance.writerMaster.getAvgLatency());
				outerInstance.analyticsMetricsHolder.reportMsgDroppedQueueFull(getDroppedMsgsQueueFullToReport());
				outerInstance.analyticsMetricsHolder.reportMsgDroppedSizeExceeded(getDroppedMsgsSizeExceededToReport());
				outerInstance.analyticsMetricsHolder.reportMsgPendingInQueue(outerInstance.writerMaster.getNumPendingMessages());

				outerInstance.analyticsMetricsHolder.reportSinkWritersCount(outerInstance.writerMaster.getNumRunningSinks());

				outerInstance.analyticsMetricsHolder.reportAnalyticsCollectorsCount(outerInstance.analyticsCollectorFactory.getCollectorsInUse());

			}

			// the averages, latency and pending count need no special handling. Only the counts and dropped
			// counters need reporting the diff
			private long getMsgSentCountToReport()
			{
				long currentMsgSentTotalCount = outerInstance.writerMaster.getNumSentMessages();
				// If the total fell below the baseline, the counter is treated as counting afresh
				// and its whole current value is reported. Example: last 100, now 130 reports 30;
				// last 130, now 20 reports 20.
				long currentMsgSentCountToReport = currentMsgSentTotalCount >= lastTotalMsgSentCount ? (currentMsgSentTotalCount - lastTotalMsgSentCount) : currentMsgSentTotalCount;
				lastTotalMsgSentCount = currentMsgSentTotalCount;
				return currentMsgSentCountToReport;
			}

			private long getMsgSendErrorsToReport()
			{
				long currentSendErrorsTotal = outerInstance.writerMaster.getNumSendErrors();
				// Same delta rule as the sent count, applied to send errors.
				long currentSendErrorsToReport = currentSendErrorsTotal >= lastTotalSendErrors ? (currentSendErrorsTotal - lastTotalSendErrors) : currentSendErrorsTotal;
				lastTotalSendErrors = currentSendErrorsTotal;
				return currentSendErrorsToReport;
			}

			private long getDroppedMsgsQueueFullToReport()
			{
				long currentDroppedMsgsQueueFullTotal = outerInstance.writerMaster.getNumDroppedMsgsQueueFull();
				// Same delta rule, applied to messages dropped because the queue was full.
				long currentDroppedMsgsQueueFullToReport = currentDroppedMsgsQueueFullTotal >= lastTotalDroppedMsgsQueueFull ? (currentDroppedMsgsQueueFullTotal - lastTotalDroppedMsgsQueueFull) : currentDroppedMsgsQueueFullTotal;
				lastTotalDroppedMsgsQueueFull = currentDroppedMsgsQueueFullTotal;
				return currentDroppedMsgsQueueFullToReport;
			}

			private long getDroppedMsgsSizeExceededToReport()
			{
				long currentDroppedMsgSizeExceededTotal = outerInstance.writerMaster.getNumDroppedMsgsSizeExceeded();
				// Same delta rule, applied to messages dropped for exceeding the size limit.
				long currentDroppedMsgSizeExceededToReport = currentDroppedMsgSizeExceededTotal >= lastTotalDroppedMsgsSizeExceeded ? (currentDroppedMsgSizeExceededTotal - lastTotalDroppedMsgsSizeExceeded) : currentDroppedMsgSizeExceededTotal;
				lastTotalDroppedMsgsSizeExceeded = currentDroppedMsgSizeExceededTotal;
				return currentDroppedMsgSizeExceededToReport;
			}
		}
	}

}
