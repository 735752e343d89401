/*
 * Gathers exit-call batches passed to process() into a bounded buffer, and a 100 ms ProcessTask
 * drains them. Each batch is unpacked by its RDS or RSD tag, calls below a duration threshold are
 * dropped, SQL text is normalized or HTTP query parameters are scrubbed, and each call is fed into
 * one static top-K algorithm under a mutex. A ReporterTask runs every five minutes, starting just
 * past a five-minute boundary plus a random 4–20 s delay. It takes and resets the algorithm's
 * stats under the same mutex, stamps them with a skew-corrected rounded time and sends them to the
 * controller over REST. A change in the skew snapshot makes the reporter reschedule itself, and
 * dev-mode notifications swap the JDBC threshold.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.sql;
using CreatorTopBackendsProcessor = com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.TopBackendsProcessor;
using System.Text;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk
{
    [NodePropertyListener(id = "TopBackendsProcessor")]
    public class TopBackendsProcessor : IPrintHandler, Observer
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.topk.TopBackendsProcessor");

        /// <summary>
        /// Caps how many batches one ProcessTask run handles. At the 100 ms interval the default of
        /// 50 allows up to 500 batches per second, and the field is volatile so a change made from
        /// another thread is seen by the next run.
        /// </summary>
        public static volatile int MAX_TO_PROCESS_PER_RUN = 50;

        /// <summary>
        /// Tag in element 0 of a batch whose layout is a list of live calls followed by four nested
        /// maps of snapshot calls.
        /// </summary>
        public const string RDS = "RDS";

        /// <summary>
        /// Tag in element 0 of a batch made of (snapshot guid, SnapshotExitCall[]) pairs.
        /// </summary>
        public const string RSD = "RSD";

        private const int NUM_MS_IN_MIN = 60 * 1000;

        /// <summary>
        /// 30000 ms: if a rescheduled reporter would reach the next boundary sooner than this, it
        /// waits one more interval instead.
        /// </summary>
        private const int NUM_MS_IN_HALF_MIN = NUM_MS_IN_MIN / 2;

        /// <summary>
        /// With NUM_MAX_MS_DELAY, bounds the random start delay to 4000..19999 ms, since
        /// randomDelay excludes its maximum.
        /// </summary>
        private const int NUM_MIN_MS_DELAY = 4000;

        private const int NUM_MAX_MS_DELAY = 20000;

        /// <summary>
        /// 5 × 60000 = 300000 ms between reports, matching the five-minute rounding of report
        /// timestamps.
        /// </summary>
        private const int DEFAULT_REPORTING_INTERVAL_IN_MS = 5 * NUM_MS_IN_MIN;

        private const int DEFAULT_PROCESSING_INTERVAL_IN_MS = 100;

        private const string QUESTION_REGEX = "?";

        /// <summary>
        /// Capacity of the bounded buffer between producers and ProcessTask.
        /// </summary>
        private const int DEFAULT_MAX_BUFFER_SIZE = 2048;

        /// <summary>
        /// Static, so accumulated stats are shared by every instance; each use in this class
        /// happens inside lock(mutex).
        /// </summary>
        private static readonly ITopKAlgorithm algorithm = new TopKAlgorithm();

        private readonly IAgentSchedulerManager schedulerManager;

        private readonly IConfigurationChannel configurationChannel;

        private IBoundedBuffer<Object> buffer;

        private readonly JDBCConfiguration jdbcConfiguration;

        /// <summary>
        /// Atomic because the setters run from configuration notifications while ProcessTask reads
        /// the value during filtering.
        /// </summary>
        private IAgentAtomicInteger minDurationForExitCallSave = new AgentAtomicIntegerImpl(50);

        private IAgentAtomicInteger minDurationForJDBCCallSample = new AgentAtomicIntegerImpl(10);


        /// <summary>
        /// Holds the JDBC threshold in force before dev mode, so update can restore it when dev
        /// mode ends.
        /// </summary>
        private IAgentAtomicInteger oldMinDurationForJDBCCallSample = new AgentAtomicIntegerImpl(10);

        private IAgentScheduledFuture processTaskFuture = null;

        private IAgentScheduledFuture reporterFuture = null;

        /// <summary>
        /// Read without a lock by process and both tasks; disabling makes new batches be dropped
        /// and makes both tasks return early.
        /// </summary>
        private volatile bool disableField;

        private readonly SensitiveDataScrubber sensitiveDataScrubber;

        private bool isCompleteUrl = true;

        public TopBackendsProcessor(IAgentSchedulerManager schedulerManager, IConfigManager configManager, IConfigurationChannel configurationChannel, DevModeConfig devModeConfig, JDBCConfiguration jdbcConfiguration, SensitiveDataScrubber sensitiveDataScrubber)
        {
            this.buffer = new BoundedCLQ<Object>(DEFAULT_MAX_BUFFER_SIZE, logger, this);
            this.schedulerManager = schedulerManager;
            this.configurationChannel = configurationChannel;
            this.jdbcConfiguration = jdbcConfiguration;
            this.sensitiveDataScrubber = sensitiveDataScrubber;
            // The processing task starts 100 ms after construction and then repeats with a 100 ms
            // delay, draining the buffer shared with process().
            this.processTaskFuture = schedulerManager.getTopBackendsProcessor().scheduleWithFixedDelay(new ProcessTask(this, buffer), DEFAULT_PROCESSING_INTERVAL_IN_MS, DEFAULT_PROCESSING_INTERVAL_IN_MS, AgentTimeUnit.MILLISECONDS);
            // Update any Node propety methods.
            configManager.registerConfigPropertyChangeListener(this);
            // Dev-mode changes arrive in update, which replaces the JDBC threshold.
            devModeConfig.registerDevModeChangeObserver(this);
            logger.Info($"Started TopBackendsProcessor to process every [{DEFAULT_PROCESSING_INTERVAL_IN_MS}] ms");
            // Runs last, once the fields and the processing task are in place.
            initReporterTask();
        }

        protected internal virtual void initReporterTask()
        {
            // The snapshot may be null; then no skew correction is applied and raw clock time
            // decides the first boundary.
            var timeSkewSnapshot = configurationChannel.getSkewHandler().getTimeSkewSnapshot();
            var useSkew = (timeSkewSnapshot != null);
            // At 12:17:00 with a 12:15:00 rounded mark this is 180000 ms. The random delay is then
            // added, so the first report runs between about 12:20:04 and 12:20:19 and repeats
            // every 300000 ms.
            long timeToFirstRun = TopBackendsClockUtility.timeToNextFiveMinuteBoundary(ClockUtils.getCurrentTime(), useSkew, timeSkewSnapshot);

            //initial delay needs to be beyond the 5 minute boundary
            reporterFuture = schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new ReporterTask(this, configurationChannel, configurationChannel.getSkewHandler(), algorithm, timeSkewSnapshot), timeToFirstRun + generateDelayMs(), DEFAULT_REPORTING_INTERVAL_IN_MS, AgentTimeUnit.MILLISECONDS);
            logger.Info($"Started TopBackendsReporter to report every [{DEFAULT_REPORTING_INTERVAL_IN_MS / NUM_MS_IN_MIN}] minutes");
        }

        private int generateDelayMs()
        {
            return TopBackendsClockUtility.randomDelay(NUM_MIN_MS_DELAY, NUM_MAX_MS_DELAY);
        }

        /// <summary>
        /// Producer entry point: null batches, and any batch arriving while disabled, are
        /// discarded; otherwise the array is offered to the bounded buffer.
        /// </summary>
        public virtual void process(Object[] exitCalls)
        {
            if (disableField || exitCalls == null)
            {
                return;
            }
            buffer.offer(exitCalls);
        }

        public virtual void disable()
        {
            disableField = true;
        }

        public virtual void enable()
        {
            disableField = false;
        }

        public virtual void hotDisable()
        {
            // Unlike disable, this also drops the stats collected so far, taking the mutex so it
            // cannot clash with a concurrent process or report.
            disableField = true;
            lock (mutex)
            {
                algorithm.getAndReset();
            }
        }

        public virtual void hotEnable()
        {
            disableField = false;
        }

        public virtual int getMinDurationForExitCallSave()
        {
            return minDurationForExitCallSave.get();
        }

        [NodeProperty(key = "min-duration-for-exit-call-save-in-ms", defaultValue = 50, description = "Minimum exit call duration for which a call stack sample will be collected")]
        public virtual void setMinDurationForExitCallSave(int minDurationForExitCallSave)
        {
            // Takes effect on the next shouldBeTracked call for non-database exit calls.
            this.minDurationForExitCallSave.set(minDurationForExitCallSave);
        }

        public virtual int getMinDurationForJDBCCallSample()
        {
            return minDurationForJDBCCallSample.get();
        }

        [NodeProperty(key = "min-duration-for-jdbc-call-in-ms", defaultValue = 10, description = "Minimum exit call duration for which a jdbc call stack sample will be collected")]
        public virtual void setMinDurationForJDBCCallSample(int minDurationForJDBCCallSample)
        {
            // While dev mode is on, a value set here is replaced when dev mode ends, because
            // update restores the saved value.
            this.minDurationForJDBCCallSample.set(minDurationForJDBCCallSample);
        }

        /// <summary>
        /// Unpacks one buffered batch. When log is true, calls are only written to the trace log
        /// and the algorithm is not touched. Any exception, such as a bad cast from an unexpected
        /// layout, is logged here, so the rest of that batch is skipped but the calling task keeps
        /// running.
        /// </summary>
        private void handleExitCallsObj(Object exitCallsObj, bool log, string logMsgHeader)
        {
            try
            {
                if (log && logMsgHeader != null)
                {
                    logger.Trace(logMsgHeader);
                }
                var totalAndBuffer = (Object[])exitCallsObj;
                var type = (string)totalAndBuffer[0];
                if (RDS.Equals(type))
                {
                    // Elements 1..5 are cast by position, so producers must build RDS arrays in
                    // exactly this order; each element may be null and is then skipped.
                    var databasePools = (IList<CurrentExitCall>)totalAndBuffer[1];
                    var aggregationMap = (ADMap<string, ADMap<string, SnapshotExitCall>>)totalAndBuffer[2];
                    var longExecMap = (ADMap<string, ADMap<string, SnapshotExitCall>>)totalAndBuffer[3];
                    var oslMap = (ADMap<string, ADMap<string, SnapshotExitCall>>)totalAndBuffer[4];
                    var liveSqlMap = (ADMap<string, ADMap<string, SnapshotExitCall>>)totalAndBuffer[5];
                    if (databasePools != null)
                    {
                        foreach (var currentExitCall in databasePools)
                        {
                            // A null guid is passed throughout the RDS branch, which lets database
                            // details be normalized.
                            handleCurrentExitCall(currentExitCall, null, log);
                        }
                    }
                    if (aggregationMap != null)
                    {
                        handleComponent2QueriesMap(aggregationMap, null, log);
                    }
                    if (longExecMap != null)
                    {
                        handleComponent2QueriesMap(longExecMap, null, log);
                    }
                    if (oslMap != null)
                    {
                        handleComponent2QueriesMap(oslMap, null, log);
                    }
                    if (liveSqlMap != null)
                    {
                        handleComponent2QueriesMap(liveSqlMap, null, log);
                    }
                }
                else if (RSD.Equals(type))
                {
                    // Pairs begin at index 1 and step by two: an array of length 5 yields (guid,
                    // calls) at (1,2) and (3,4).
                    for (int i = 1, sizeOfArray = totalAndBuffer.Length; i < sizeOfArray; i = i + 2)
                    {
                        var snapshotGuid = (string)totalAndBuffer[i];
                        var snapshotExitCalls = (SnapshotExitCall[])totalAndBuffer[i + 1];
                        if (snapshotExitCalls != null)
                        {
                            foreach (var snapshotExitCall in snapshotExitCalls)
                            {
                                // The snapshot guid is passed on, so details from snapshots are
                                // not SQL-normalized.
                                handleSnapshotExitCall(snapshotExitCall, snapshotGuid, log);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error handling exit call objects - ");
            }
        }

        /// <summary>
        /// Only the inner map values matter: each SnapshotExitCall is handled, and null inner maps
        /// are skipped.
        /// </summary>
        private void handleComponent2QueriesMap(ADMap<string, ADMap<string, SnapshotExitCall>> map, string snapshotGuid, bool log)
        {
            foreach (var queryKey in map.Keys)
            {
                var normKey = map.get(queryKey);
                if (normKey != null)
                {
                    foreach (var execStatEntry in normKey.values())
                    {
                        handleSnapshotExitCall(execStatEntry, snapshotGuid, log);
                    }
                }
            }
        }

        private void handleSnapshotExitCall(SnapshotExitCall sec, string snapshotGuid, bool log)
        {
            // Custom activities and calls whose maximum time is below the type's threshold are
            // dropped before any string work.
            if (sec.isCustomActivity() || !shouldBeTracked(sec.getType(), sec.getMaxTimeTakenInMs()))
            {
                return;
            }
            // based on the id, put into appropriate emitter, pass in counter, normalize if needed.

            var toComponentId = sec.getToComponentId();
            var detail = sec.getDetailString();
            if (StringOperations.isEmpty(detail))
            {
                return;
            }
            // Only attempt to normalize prepared statements if not from a snapshot.
            if ((snapshotGuid == null) && ((sec.getType() != null) && (EntryExitPointTypeUtils.isDatabaseType(sec.getType()))) && (sec.containsProperty("Statement Type", "String") || jdbcConfiguration.isNormalizePreparedStatements()))
            {
                // Normalization applies only outside snapshots, only to database types, and only
                // when the call has a String "Statement Type" property or prepared-statement
                // normalization is enabled. Database calls that miss these conditions keep their
                // raw detail, because the HTTP branch does not match them.
                detail = normalize(detail);
            }
            // Invoke the new method if it's an http transaction
            else if (sec.getType() == TransactionExitPointType.HTTP)
            {
                // HTTP details have their query parameters scrubbed before they reach the
                // algorithm or the log.
                detail = sensitiveDataScrubber.scrubQueryParams(detail, null, QUESTION_REGEX, isCompleteUrl);
            }

            var count = sec.getCount();
            var timeTaken = sec.getTimeTakenInMillis();
            var maxTimeTaken = sec.getMaxTimeTakenInMs();
            var minTimeTaken = sec.getMinTimeTakenInMs();
            // Falls back to the enum name of the exit type when the call carries no exit point
            // name.
            var exitCallName = sec.getExitPointName() == null ? EnumHelper.getName((int)sec.getType(), sec.getType()) : sec.getExitPointName();
            if (log)
            {
                var fromComponentId = (int)configurationChannel.getComponentID();
                // The log path only traces the call, with the average computed as total time
                // divided by count.
                print(toComponentId, detail, count, timeTaken, maxTimeTaken, minTimeTaken, timeTaken / count, exitCallName, fromComponentId);
            }
            else
            {
                // Serialized with report's getAndReset, so a call lands wholly in either the
                // current window or the next.
                lock (mutex)
                {
                    algorithm.process(toComponentId, exitCallName, snapshotGuid, count, timeTaken, maxTimeTaken, minTimeTaken, detail);
                }
            }
        }

        private String normalize(String detail)
        {
            // The reduced form returned by SQLTokenizer is used as the detail key.
            return new SQLTokenizer(detail).getReducedString();
        }

        /// <summary>
        /// Handles one live call. The target is the component id or, when that is null, the backend
        /// call id. Count is 1 and min/max are −1 because a single elapsed time has no range, and
        /// unlike snapshot calls the duration filter runs after normalization and uses elapsed
        /// time.
        /// </summary>
        private void handleCurrentExitCall(CurrentExitCall cec, string snapshotGuid, bool log)
        {
            // based on the id, put into appropriate emitter, pass in counter, normalize if needed.
            var toComponentId = cec.getComponentID() == null ? cec.getBackendCallID() : cec.getComponentID();
            var exitCallName = cec.getExitName();
            var detail = cec.getDetailString();

            if (cec.isCustomActivity() || StringOperations.isEmpty(detail))
            {
                return;
            }

            // No property or configuration check here: any database call outside a snapshot is
            // normalized.
            if (snapshotGuid == null && cec.getExitType().HasValue && EntryExitPointTypeUtils.isDatabaseType(cec.getExitType()))
            {
                detail = normalize(detail);
            }
            //Invoke the new method if it's an http transaction
            else if (cec.getExitType() == TransactionExitPointType.HTTP)
            {
                detail = sensitiveDataScrubber.scrubQueryParams(detail, null, QUESTION_REGEX, isCompleteUrl);
            }

            var count = 1;
            var timeTaken = cec.getElapsedTime();
            var minTaken = -1;
            var maxTaken = -1;
            // Example: with the default thresholds, an 8 ms JDBC call is dropped (8 < 10) and a 60
            // ms HTTP call is kept (60 ≥ 50).
            if (!shouldBeTracked(cec.getExitType(), timeTaken))
            {
                return;
            }
            if (log)
            {
                var fromComponentId = (int)configurationChannel.getComponentID();
                print(toComponentId, detail, count, timeTaken, maxTaken, minTaken, timeTaken / count, exitCallName, fromComponentId);
            }
            else
            {
                lock (mutex)
                {
                    algorithm.process(toComponentId, exitCallName, snapshotGuid, count, timeTaken, maxTaken, minTaken, detail);
                }
            }
        }

        /// <summary>
        /// Database types use the JDBC threshold and all other types use the exit-call threshold.
        /// In dev mode the JDBC threshold is Int32.MinValue, so every database call passes.
        /// </summary>
        private bool shouldBeTracked(TransactionExitPointType? exitPointType, int maxTimeTakenInMs)
        {
            if (exitPointType != null && EntryExitPointTypeUtils.isDatabaseType(exitPointType))
            {
                return maxTimeTakenInMs >= getMinDurationForJDBCCallSample();
            }
            return maxTimeTakenInMs >= getMinDurationForExitCallSave();
        }

        /// <summary>
        /// Runs the same unpacking with logging on, so calls are traced and never counted.
        /// </summary>
        public virtual void print(Object exitCallsObj, string logMsgHeader)
        {
            handleExitCallsObj(exitCallsObj, true, logMsgHeader);
        }

        private void print(String toComponentId, String detail, int count, int timeTaken, int maxTimeTaken, int minTimeTaken, int averageTime, string exitCallName, int fromComponentId)
        {
            var tsb = new StringBuilder();
            tsb.Append("[").Append(" Detail [")
            .Append(detail).Append("], exitCallName [").Append(exitCallName).Append("], timeTaken[")
            .Append(timeTaken).Append(" ms], maxTime [").Append(maxTimeTaken).Append(" ms], minTime [").Append(minTimeTaken).Append(" ms], count[")
            .Append(count).Append("], averageTime[").Append(averageTime).Append("] ms, fromComponentId[").Append(fromComponentId)
            .Append("], toComponentId[").Append(toComponentId).Append("]]");
            // The assembled line is written only at trace level.
            logger.Trace($"Dropping [{tsb.ToString()}]");
        }

        /// <summary>
        /// Entering dev mode saves the current JDBC threshold (for example 10) and sets it to
        /// Int32.MinValue; leaving restores the saved 10. Other observables and argument types are
        /// ignored.
        /// </summary>
        public virtual void update(Observable o, Object arg)
        {
            if ((o is DevModeConfig) && (arg is ADBoolean))
            {
                logger.Info($"dev mode set to :{arg}");
                var isDevUI = (ADBoolean)arg;
                if (isDevUI.get())
                {
                    // we're in devmode
                    oldMinDurationForJDBCCallSample.set(minDurationForJDBCCallSample.getAndSet(Int32.MinValue));
                }
                else
                {
                    setMinDurationForJDBCCallSample(oldMinDurationForJDBCCallSample.get());
                }
            }
        }

        /// <summary>
        /// Guards the static algorithm between ProcessTask, ReporterTask and hotDisable.
        /// </summary>
        private readonly Object mutex = new Object();

        /// <summary>
        /// Called from the current reporter run's finally block, so the old future is cancelled
        /// with false and a new task carrying the new snapshot takes over.
        /// </summary>
        protected internal virtual void rescheduleReporterTask(long currentTime, ControllerTimeSkewSnapshot snapshot)
        {
            // Cancel old scheduled task
            reporterFuture.cancel(false);
            var timeToFirstRun = TopBackendsClockUtility.timeToNextFiveMinuteBoundary(currentTime, true, snapshot);
            // If the next boundary is 20000 ms away (< 30000), the first run waits 320000 ms; if
            // it is 200000 ms away, it is used as is. This keeps a new report from following the
            // one just sent almost at once.
            var initialDelay = timeToFirstRun > NUM_MS_IN_HALF_MIN ? timeToFirstRun : timeToFirstRun + DEFAULT_REPORTING_INTERVAL_IN_MS;
            var delayMs = generateDelayMs();
            // Schedule new task
            reporterFuture = schedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(new ReporterTask(this, configurationChannel, configurationChannel.getSkewHandler(), algorithm, snapshot), initialDelay + delayMs, DEFAULT_REPORTING_INTERVAL_IN_MS, AgentTimeUnit.MILLISECONDS);
            logger.Info($"TopBackendsProcessor reporter re-scheduled in {initialDelay} ms at {(new DateTime(currentTime + initialDelay + delayMs)).ToString()}");
        }

        /// <summary>
        /// Drains the same buffer that process() offers into.
        /// </summary>
        private class ProcessTask : IAgentRunnable
        {
            private readonly CreatorTopBackendsProcessor tbp;

            private readonly IBoundedBuffer<Object> buffer;

            internal ProcessTask(CreatorTopBackendsProcessor tbp, IBoundedBuffer<Object> buffer)
            {
                this.tbp = tbp;
                this.buffer = buffer;
            }

            public virtual void run()
            {
                try
                {
                    if (tbp.disableField)
                    {
                        return;
                    }
                    process();
                }
                catch (Exception e)
                {
                    logger.Error(e, "Error in process task - ");
                }
            }
            
            private void process()
            {
                // The volatile cap is read once per run, so a change applies from the next run.
                var numToProcess = MAX_TO_PROCESS_PER_RUN;
                Object exitCallObj;
                // The count is checked before polling, so once the cap is reached, remaining items
                // stay buffered for the next run.
                while (numToProcess > 0 && (exitCallObj = buffer.poll()) != null)
                {
                    // Logging is off, so each batch feeds the algorithm.
                    tbp.handleExitCallsObj(exitCallObj, false, null);
                    numToProcess--;
                }
            }
        }

        /// <summary>
        /// Sends the accumulated top-K stats every interval and checks after each run whether the
        /// skew snapshot has changed.
        /// </summary>
        internal class ReporterTask : IAgentRunnable
        {
            private readonly CreatorTopBackendsProcessor tbp;

            private readonly IConfigurationChannel configurationChannel;

            private readonly IControllerTimeSkewHandler skewHandler;

            private readonly ITopKAlgorithm algorithm;

            /// <summary>
            /// Snapshot used to correct the report time; it is compared with a fresh one after each
            /// run to detect skew changes.
            /// </summary>
            private ControllerTimeSkewSnapshot cachedSkewSnapshot;

            public ReporterTask(CreatorTopBackendsProcessor tbp, IConfigurationChannel configurationChannel, IControllerTimeSkewHandler skewHandler, ITopKAlgorithm algorithm, ControllerTimeSkewSnapshot cachedSkewSnapshot)
            {
                this.tbp = tbp;
                this.configurationChannel = configurationChannel;
                this.skewHandler = skewHandler;
                this.algorithm = algorithm;
                this.cachedSkewSnapshot = cachedSkewSnapshot;
            }

            public virtual void run()
            {
                // When disabled, both the report and the skew check are skipped.
                if (tbp.disableField)
                {
                    return;
                }

                // The time and the new snapshot are taken before reporting, so a reschedule works
                // from the same instant the report used.
                var currentTime = getCurrentTime();
                var beforeReport = cachedSkewSnapshot;
                var newSnapshot = skewHandler.getTimeSkewSnapshot();

                try
                {
                    report(currentTime);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Error in reporter task - ");
                }
                finally
                {
                    // Reschedule on time skew change.
                    if (!Equals(beforeReport, newSnapshot))
                    {
                        // object.Equals handles null on either side. This runs in finally, so a
                        // skew change is acted on even when the report throws, and the cache is
                        // updated only after the report has used the old snapshot.
                        cachedSkewSnapshot = newSnapshot;
                        tbp.rescheduleReporterTask(currentTime, newSnapshot);
                    }
                }
            }

            protected internal virtual void report(long currentTime)
            {
                ADMap<string, SummaryStats> stats;
                lock (tbp.mutex)
                {
                    // The stats are swapped out under the mutex, so calls processed while the
                    // request is sent go into the next window.
                    stats = algorithm.getAndReset();
                }

                // No request is sent for an empty window.
                if (stats == null || stats.isEmpty())
                {
                    logger.Debug("There are no summary stats to report.");
                    return;
                }

                // Time is relative to when the summary stats was started.
                var corectedTime = cachedSkewSnapshot != null ? cachedSkewSnapshot.adjustForSkew(currentTime) : currentTime;
                // A run at 12:20:07 controller time is stamped 12:20:00, the five-minute mark it
                // just passed.
                var timeStampRoundedDown = TopBackendsClockUtility.roundDownTimestampToLastFiveMinute(corectedTime);
                reportSummaryStats(stats, timeStampRoundedDown);
            }

            /// <summary>
            /// Combines each target component's top-K items into one list and sends it in a single
            /// controller request.
            /// </summary>
            public virtual void reportSummaryStats(ADMap<string, SummaryStats> summaryStats, long startTime)
            {
                try
                {
                    var restRequest = AgentRestRequestFactory.getAgentRESTRequestFactory().getTopSummaryStatsControllerRequest(logger, configurationChannel.getControllerHost(), configurationChannel.getControllerPort(), configurationChannel.getMachineID());
                    var topSummaryStatsItems = new List<TopSummaryStatsItem>();
                    IHttpExecutionResponse response;
                    foreach (var toComponentId in summaryStats.Keys)
                    {
                        // Each component's SummaryStats yields its top items by time, stamped with
                        // the rounded start time.
                        topSummaryStatsItems.AddRange(summaryStats.get(toComponentId).getTopKByTime(startTime));
                    }
                    logTSSItems(topSummaryStatsItems);

                    // This is where the actual HTTP call to send data to the controller is made, as well as the debug event handling
                    if (com.alvirel.ee.agent.debug.AgentDebugEventSender.hasTSSListeners)
                    {
                        // Debug listeners get the same item list before it is sent.
                        com.alvirel.ee.agent.debug.AgentDebugEventSender.getInstance().onEvent(new com.alvirel.ee.agent.debug.events.AgentDebugTSSEvent("tss_events_sent", topSummaryStatsItems));
                    }

                    restRequest.setTopSummaryStatsItems(topSummaryStatsItems);
                    restRequest.setComponentNodeId(configurationChannel.getNodeIDString());
                    // Transport failures come back as a flag on the response rather than as an
                    // exception.
                    response = restRequest.sendRequest();

                    // Two failure kinds are distinguished: the request failing to send, and the
                    // controller replying with a non-success status.
                    if (response.isExceptionHappened())
                    {
                        logger.Warn($"Error sending top summary stats data to controller - {response.getExceptionMessage()}");
                    }
                    else
                    {
                        var respRequest = AgentRestRequestFactory.getAgentRESTRequestFactory().getTopSummaryStatsControllerResponse(response, logger);
                        if (respRequest.isContextualLoggingEnabled())
                        {
                            AgentRequestLogger.log("TopSummaryStats", restRequest, respRequest);
                        }
                        if (!respRequest.isStatusSuccess())
                        {
                            logger.Warn($"Error in controller while processing top summary data request - {respRequest.getStatusMessage()}");
                        }
                    }
                }
                catch (ResponseReadException e)
                {
                    // The stats were reset before sending, and nothing here resends them, so a
                    // failed send loses that window's data after logging.
                    logger.Error(e, "Error reading response from controller - ");
                }
                catch (Exception e)
                {
                    logger.Error(e, "Error occurred while reporting top summary data - ");
                }
            }

            private void logTSSItems(ICollection<TopSummaryStatsItem> toSend)
            {
                // The check avoids formatting every item when debug logging is off.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("###### Reporting TSS ######");
                    foreach (var topSummaryStatsItem in toSend)
                    {
                        logger.Debug($"{topSummaryStatsItem}");
                    }
                }
            }

            public virtual long getCurrentTime()
            {
                // Virtual so the clock source can be replaced; run uses it for both reporting and
                // rescheduling.
                return ClockUtils.getCurrentTime();
            }
        }
    }
}
