/*
 * Turns a writer master's cumulative counters into per-interval figures and pushes them to the
 * analytics metrics holder. schedule builds a fresh reporting task around the given writer master
 * and runs it at a fixed rate, after cancelling any earlier run. Each task keeps the last totals
 * it read, so every run reports only the growth since the previous run. executeReporterTask runs
 * the same task on the caller's thread, and those calls advance the same baselines as the
 * scheduled runs.
 */
namespace com.alvirel.ee.service.analytics.writer
{
    public class WriterMasterMetricsReporter
    {
        /// <summary>
        /// Serves as both the period between runs and the value in the start log; the first run has
        /// no initial delay.
        /// </summary>
        private const long REPORTING_INTERVAL_IN_SEC = 30L;
        private static readonly AlviRel.Log.ILogger LOGGER = new AlviRel.Log.LazyLogger("com.alvirel.analytics.WriterMasterMetricsReporter");

        private readonly AnalyticsMetricsHolder analyticsMetricsHolder;
        private readonly com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor analyticsMetricScheduler;

        /// <summary>
        /// shutDown cancels this handle but leaves it set, so after the first successful schedule
        /// every later schedule calls shutDown before replacing it.
        /// </summary>
        private volatile com.alvirel.ee.util.spi.IAgentScheduledFuture metricsReporterTask;
        private volatile WriterMaster writerMaster;
        private volatile WriterMasterMetricsReporterTask writerMasterMetricsReporterTask;

        public WriterMasterMetricsReporter(AnalyticsMetricsHolder analyticsMetricsHolder, com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor analyticsMetricScheduler)
        {
            this.analyticsMetricsHolder = analyticsMetricsHolder;
            this.analyticsMetricScheduler = analyticsMetricScheduler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void schedule(WriterMaster writerMaster)
        {
            // The writer master is stored even when a null holder or scheduler means no task is
            // scheduled.
            this.writerMaster = writerMaster;
            if (writerMaster != null && analyticsMetricsHolder != null && analyticsMetricScheduler != null)
            {
                if (null != metricsReporterTask)
                {
                    shutDown();
                }
                // A new task starts all baselines at zero, so its first run reports the writer
                // master's full cumulative counts rather than growth.
                writerMasterMetricsReporterTask = new WriterMasterMetricsReporterTask(writerMaster, analyticsMetricsHolder);
                metricsReporterTask = analyticsMetricScheduler.scheduleAtFixedRate(writerMasterMetricsReporterTask, 0L, REPORTING_INTERVAL_IN_SEC, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
            }
            LOGGER.Info($"Started WriterMaster metrics reporter with reporting interval [{REPORTING_INTERVAL_IN_SEC}] seconds.");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void shutDown()
        {
            if (null != metricsReporterTask)
            {
                metricsReporterTask.cancel(true);
                LOGGER.Info("Stopped WriterMaster metrics reporter");
            }
        }

        /// <summary>
        /// Requires an earlier schedule that created a task; until then the field is null. Runs
        /// synchronously and moves the shared baselines, so the next scheduled run reports less.
        /// </summary>
        public virtual void executeReporterTask()
        {
            writerMasterMetricsReporterTask.run();
        }

        private class WriterMasterMetricsReporterTask : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
        {
            /// <summary>
            /// Last totals read from the writer master, one per counter; each getter replaces its
            /// value on every call.
            /// </summary>
            internal long lastTotalDroppedMsgsQueueFull = 0L;
            internal long lastTotalDroppedMsgsSizeExceeded = 0L, lastTotalMsgSentCount = 0L, lastTotalSendErrors = 0L;
            private readonly AnalyticsMetricsHolder analyticsMetricsHolder;
            private readonly WriterMaster writerMaster;

            public WriterMasterMetricsReporterTask(WriterMaster writerMaster, AnalyticsMetricsHolder analyticsMetricsHolder)
            {
                this.writerMaster = writerMaster;
                this.analyticsMetricsHolder = analyticsMetricsHolder;
            }

            public virtual void run()
            {
                if (null == analyticsMetricsHolder || null == writerMaster)
                {
                    return;
                }
                analyticsMetricsHolder.reportMsgSent(getMsgSentCountToReport());
                analyticsMetricsHolder.reportMsgSendError(getMsgSendErrorsToReport());
                // Average latency is passed through as read, not turned into a difference like the
                // counters.
                analyticsMetricsHolder.reportMsgLatency(writerMaster.getAvgLatency());
                analyticsMetricsHolder.reportMsgDroppedQueueFull(getDroppedMsgsQueueFullToReport());
                analyticsMetricsHolder.reportMsgDroppedSizeExceeded(getDroppedMsgsSizeExceededToReport());
            }

            private long getMsgSentCountToReport()
            {
                long totalSent = writerMaster.getNumSentMessages();
                // With a baseline of 100 and a total of 130, 30 is reported and the baseline
                // becomes 130; if the total then reads 20, which is below the baseline, the whole
                // 20 is reported.
                long deltaSent = totalSent >= lastTotalMsgSentCount ? totalSent - lastTotalMsgSentCount : totalSent;
                lastTotalMsgSentCount = totalSent;
                return deltaSent;
            }

            private long getMsgSendErrorsToReport()
            {
                long totalErrors = writerMaster.getNumSendErrors();
                long deltaErrors = totalErrors >= lastTotalSendErrors ? totalErrors - lastTotalSendErrors : totalErrors;
                lastTotalSendErrors = totalErrors;
                return deltaErrors;
            }

            private long getDroppedMsgsQueueFullToReport()
            {
                long totalDropped = writerMaster.getNumDroppedMsgsQueueFull();
                long delta = totalDropped >= lastTotalDroppedMsgsQueueFull ? totalDropped - lastTotalDroppedMsgsQueueFull : totalDropped;
                lastTotalDroppedMsgsQueueFull = totalDropped;
                return delta;
            }

            private long getDroppedMsgsSizeExceededToReport()
            {
                long totalDropped = writerMaster.getNumDroppedMsgsSizeExceeded();
                long delta = totalDropped >= lastTotalDroppedMsgsSizeExceeded ? totalDropped - lastTotalDroppedMsgsSizeExceeded : totalDropped;
                lastTotalDroppedMsgsSizeExceeded = totalDropped;
                return delta;
            }
        }
    }
}
