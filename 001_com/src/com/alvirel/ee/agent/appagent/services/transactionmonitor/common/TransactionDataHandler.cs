/*
 * Tracks the timing of one business transaction on the current thread, classifies it against
 * response-time thresholds and reports per-transaction, component and application metrics. A run
 * starts with init (directly, through initTransaction, or through notifyTransactionIdentified) and
 * usually initResourceMonitoring. endSegment then computes totalTime, which also stops resource
 * monitoring, may report end-to-end latency, captures the request content length and stores the
 * threshold verdict on the context. reportSegment comes last: it reads the totalTime,
 * requestContentLength and verdict left by endSegment and feeds them to the aggregators. Errors
 * are tracked by an ErrorHandler that is created only when first requested.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.agent.appagent.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using ITransactionEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionEntryPointInterceptor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class TransactionDataHandler
	{
        /// <summary>
        /// Started by initResourceMonitoring and stopped by computeTotalTime. reportSegment gives
        /// it the final totalTime so it can report resource metrics.
        /// </summary>
        private readonly ResourceConsumptionHandler resourceHandler;
        /// <summary>
        /// Stays null until getErrorHandler creates it. While it is null, hasError is false, so no
        /// error is recorded for this transaction.
        /// </summary>
        private ErrorHandler errorHandler;

		private static ILogger logger = new LazyLogger("com.alvirel.tm.TransactionDataHandler");

        /// <summary>
        /// One occurrence is added per call to the calls-per-minute counter and to the stall,
        /// very-slow and slow counters.
        /// </summary>
        private const int INCREMENT_VALUE = 1;

        private readonly AgentBusinessTransaction transaction;

        /// <summary>
        /// Used to initialise the transaction's aggregators on the first report and to look up the
        /// content-length aggregator.
        /// </summary>
        private readonly IList<ComponentLink> callerChain;

        /// <summary>
        /// Clock time at which the transaction started. computeTotalTime measures elapsed time from
        /// this value.
        /// </summary>
        private long startTime;

        /// <summary>
        /// Stays 0 when the context gives no timestamp or the text fails to parse. endSegment
        /// attempts end-to-end latency only when this is positive.
        /// </summary>
        private long skewAdjustedBeginTimestamp;

        /// <summary>
        /// Written by endSegment and read by reportSegment, so endSegment must run first or 0 is
        /// reported.
        /// </summary>
        private int totalTime;

        /// <summary>
        /// Null until extractRequestData finds a servlet request. reportContentLengthIfAny reports
        /// nothing while it is null.
        /// </summary>
        private int? requestContentLength;

        private readonly ICurrentTransactionContext context;
        private readonly ITransactionMonitor txMonitor;

        /// <summary>
        /// Takes the transaction and caller chain from the context. It builds a
        /// ResourceConsumptionHandler that shares the same monitor, transaction and caller list.
        /// </summary>
        public TransactionDataHandler(ICurrentTransactionContext context)
            : this(context, context.getTransaction(), context.getCallerComponentList(),
                TransactionMonitoringService.getTransactionMonitor(),
                new ResourceConsumptionHandler(TransactionMonitoringService.getTransactionMonitor(),
                    context.getTransaction(), context, context.getCallerComponentList()))
        {

        }

        /// <summary>
        /// Lets callers supply the collaborators directly instead of resolving them from the
        /// context and the monitoring service.
        /// </summary>
        protected internal TransactionDataHandler(ICurrentTransactionContext context, AgentBusinessTransaction transaction,
            IList<ComponentLink> callerChain, ITransactionMonitor txMonitor, ResourceConsumptionHandler resourceHandler)
        {
            this.context = context;
            this.transaction = transaction;
            this.callerChain = callerChain;
            this.txMonitor = txMonitor;
            this.resourceHandler = resourceHandler;
        }

        /// <summary>
        /// Records the start time and parses the skew-adjusted begin timestamp. When EUM is
        /// enabled, it also tells the EUM context that a transaction of this entry-point type has
        /// begun. It can run more than once, and each call overwrites the start time.
        /// </summary>
        public virtual void init(ITransactionEntryPointInterceptor txOwner, long txStartTime)
        {
            startTime = txStartTime;
            var beginTimestampStr = context.getSkewAdjustedBeginTimestamp();
            if (beginTimestampStr != null)
            {
                try
                {
                    // Non-numeric text raises FormatException, which is logged. The previous
                    // value, initially 0, is kept, so end-to-end latency is then skipped.
                    skewAdjustedBeginTimestamp = Convert.ToInt64(beginTimestampStr);
                }
                catch (FormatException ex)
                {
                    logger.Warn(ex, $"{ex} caught attempting to convert skewAdjustedBeginTimestamp {beginTimestampStr}");
                }
            }

            if (AgentEUMConfiguration.getInstance().isEnabled())
            {
                txMonitor.getBTContext().getEUMContext()
                    .notifyBTStart(txOwner.getEntryPointType());
            }
        }

        public virtual void initTransaction(ITransactionEntryPointInterceptor entryPointObject)
        {
            // Uses the current clock as the start, unlike notifyTransactionIdentified, which takes
            // the earlier request start time.
            init(entryPointObject, ClockUtils.getCurrentTime());
        }

        public virtual void initResourceMonitoring()
        {
            resourceHandler.startResourceMonitoring();
        }

        /// <summary>
        /// Re-runs init with the owner and start timestamp of the current request context. Timing
        /// is then measured from when the request began, not from when it was identified. Without a
        /// request context, only a warning is logged.
        /// </summary>
        public virtual void notifyTransactionIdentified(string identifierObjectStr)
        {
            var curCtx = txMonitor.getCurrentRequestContext();
            if (curCtx != null)
            {
                init(curCtx.getTransactionOwner(), curCtx.getStartTimeStamp());
            }
            else
            {
                logger.Warn($"Identified transaction without current request context [{identifierObjectStr}]");
            }
        }

        public virtual long getStartTime()
        {
            return startTime;
        }

        virtual public int getTotalTime()
        {
            return totalTime;
        }

        virtual public void setTotalTime(int totalTime)
        {
            this.totalTime = totalTime;
        }

        /// <summary>
        /// Stops resource monitoring as a side effect, then returns the elapsed time since
        /// startTime minus any pause time recorded for the in-flight transaction. Example: start
        /// 1000, now 1750 and pause 200 give 550. Without in-flight info, nothing is subtracted.
        /// The result is cast to int.
        /// </summary>
        virtual public int computeTotalTime(ICurrentTransactionContext context)
        {
            resourceHandler.stopResourceMonitoring();
            var endTime = startTime;
            var now = ClockUtils.getCurrentTime();
            var info = txMonitor.getInflightTransactionInfo(context);
            return (int) (now - endTime - (info != null ? info.getPauseTime() : 0));
        }

        public virtual void endSegment(ICurrentRequestContext currentRequestContext)
        {
            // Must come before evaluateUserExperience below, which classifies this value.
            totalTime = computeTotalTime(context);

            //Below check ensure that only BT where async is configured reports "END to END Latency" metric.
            //ETE Latency metric is calculated for every Async Sub-segment of BT. The end of an Async Sub-segment can be
            //on the same thread as current TDH thread or on another thread or on multiple thread.
            //The E2E metric is reported from the thread that is last to end the Async segment - This one is taken care at
            //endE2eLatencySegment() method call, whose return signals succesful calculation && reporting of E2E Latency metric
            if (context.isEteLatencyDefinedTransaction() && context.isAsyncContinuationTransaction() && skewAdjustedBeginTimestamp > 0)
            {
                // Only transactions with a last-thread-on-tier latency configuration take part;
                // other async continuations skip end-to-end reporting here.
                var txidContext = context.getTransactionIdentificationContext();
                if (txidContext != null && txidContext.isETELatencyLastThreadOnTierConfigPresent())
                {
                    var asyncMetricReporter = txMonitor.getAsyncMetricReporter();
                    var success = asyncMetricReporter.endE2eLatencySegment(txidContext);
                    if (success)
                    {
                        // verbose logging
                        if (logger.IsDebugEnabled) 
                        {
                            var asyncConfig = txidContext.getAsyncTransactionConfigForEndOnThisTier();
                            if (asyncConfig != null) 
                            {
                                logger.Debug($"End-to-End latency metric updated for transaction {context.getTransaction().getDisplayName()} Config used: {asyncConfig}");
                            }
                        }
                    }
                    // Runs whether or not the end-to-end segment succeeded; the success flag is
                    // passed along.
                    asyncMetricReporter.reportEteLatencySegmentMetrics(txidContext, success);
                    
                }
            }

            // Runs before the verdict is stored, but its content length is only reported later in
            // reportMetric.
            extractRequestData(currentRequestContext);
            evaluateUserExperience(context, totalTime);
        }

        /// <summary>
        /// Stores a ThresholdCompareResult and a user experience on the context. A stalled request
        /// becomes STALL without consulting the threshold calculator. A recorded error overrides
        /// any verdict as ERROR and blanks the message. Nothing happens when there is no
        /// transaction.
        /// </summary>
        public virtual void evaluateUserExperience(ICurrentTransactionContext context, int totalTime)
        {
            if (transaction != null)
            {

                ThresholdCompareResult result;

                if (context.isStalledRequest())
                {
                    result = new ThresholdCompareResult(ThresholdCompareResult.Result.STALL, context.getStallEventMsg(), null);
                }
                else
                {
                    result = txMonitor.getThresholdCalculator().evaluateThreshold(transaction, totalTime);
                }

                var scoreCardResult = result.getResult();
                // Stored before the error check so that the error branch can clear the message on
                // this same stored object through the context.
                context.setThresholdCompareResult(result);

                if (hasError())
                {
                    context.getThresholdCompareResult().setMessage("");
                    context.setRequestExperience(RequestUserExperience.ERROR);
                }
                else
                {
                    context.setRequestExperience(ThresholdCompareResult.convertToRequestUserExperience(scoreCardResult));
                }
            }
            
        }

        /// <summary>
        /// Reads the content length only when the request context has both an HTTP servlet request
        /// and a wrapped servlet request. Otherwise requestContentLength stays null.
        /// </summary>
        private void extractRequestData(ICurrentRequestContext currentRequestContext)
        {
            if (currentRequestContext != null && currentRequestContext.getHttpServletRequest() != null)
            {
                ServletRequest servletRequest = currentRequestContext.getServletRequest();
                if (servletRequest != null && servletRequest.getRequest() != null)
                {
                    var contentLength = servletRequest.getContentLength();
                    requestContentLength = contentLength;
                }
            }

        }

        /// <summary>
        /// Reports nothing when there is no transaction, like reportMetric.
        /// </summary>
        virtual public void reportSegment(ICurrentTransactionContext context)
        {
            if (transaction == null)
            {
                return;
            }
            // The context serves as the source of socket statistics for this transaction.
            reportSocketUsage(context);
            // Resource metrics receive the totalTime that endSegment computed.
            resourceHandler.reportMetrics(totalTime);
            reportMetric(context, totalTime);

           var bTPerformanceDataHolder = transaction.getPerformanceDataHolder();
            // Runs after reportMetric has added this request's response time, so that value is
            // included in the flush for this thread.
            bTPerformanceDataHolder.getResponseTimeAggregator().flushMetricsForCurrentThread();

            logger.Debug($"Reported Entry point Metrics for bt >{transaction}<");
        }

        /// <summary>
        /// Lazily sets up the transaction's aggregators with the caller chain and computes its
        /// thresholds on the first report. The second check re-tests the flag, so nothing is
        /// counted if initialisation did not take effect. After that it reports count, response
        /// time, heap allocations, resource waits, SLA outcome, content length and thread-pool
        /// time.
        /// </summary>
        virtual public void reportMetric(ICurrentTransactionContext context, int totalTime)
        {
            if (transaction != null)
            {

                // The caller chain is set on the transaction before the aggregators are built from
                // it.
                if (!transaction.getPerformanceDataHolder().isAggregatorsInitialized())
                {
                    transaction.setCallerChain(callerChain);
                    transaction.getPerformanceDataHolder().initAggregators(callerChain);

                    txMonitor.getThresholdCalculator().calculateThresholds(transaction);

                }

                if (transaction.getPerformanceDataHolder().isAggregatorsInitialized())
                {
                    //Managing Invocation Count
                    incrementInvocationCount();

                    //Managing Response Time Metric
                    reportTimeTaken(totalTime);

                    //Heap Allocations
                    var numberOfHeapAllocations = context.getNumberOfHeapAllocations();

                    // Logs only a positive count, and only when trace logging is on; the count is
                    // reported below either way.
                    if (logger.IsTraceEnabled && numberOfHeapAllocations > 0)
                    {
                        logger.Trace(
                            $"Number of heap allocations for transaction {transaction.getDisplayName()} "
                            + $"running on thread {ThreadUtil.getName(Thread.CurrentThread)} is "
                            + $"{Convert.ToInt64(numberOfHeapAllocations):D}");
                    }
                    reportHeapAllocations(numberOfHeapAllocations);

                    // wait time for different resource types
                    txMonitor.getApplicationMetricReporter().updateResourceMetricsForTranEnd(context.getResourceUsageHolder());

                    // Component-level resource waits come from the same holder as the
                    // application-level ones above.
                    txMonitor.getComponentMetricReporter().updateResourceMetricsForTranEnd(context.getResourceUsageHolder());

                    // notify the thread interceptor that transaction is finished
                    ThreadInterceptorStateChangeNotifier.getInstance().setTransactionStateForThread(false);

                    // Depends on the threshold result that evaluateUserExperience stored on the
                    // context during endSegment.
                    reportSLAViolations(context, totalTime);

                    //the content length / size of the request payload is collected
                    reportContentLengthIfAny(context);

                    reportUseOfThreadPool(context, totalTime);


                    // Runs last, after every metric for this transaction has been reported.
                    context.incrementResourceAggregatorsAtEndOfTran();
                }
            }
        }

        /// <summary>
        /// Reports the time spent capturing analytics stack traces. It returns silently when the
        /// transaction, its performance holder or the aggregator is missing.
        /// </summary>
        public virtual void reportTimeTakenForAnalyticsStackTraceCapture(long timeTaken)
        {
            if (transaction == null)
            {
                return;
            }

            var performance = transaction.getPerformanceDataHolder();
            if (performance == null)
            {
                return;
            }
            var timeTakenCollectingAutoData = performance.getTimeSpentCapturingAnalyticsStackTraceAggregator();
            if (timeTakenCollectingAutoData != null)
            {
                timeTakenCollectingAutoData.report(timeTaken);
            }
        }

        /// <summary>
        /// Same guards as the stack-trace variant, but it reports the time spent collecting
        /// analytics auto data.
        /// </summary>
        public virtual void reportTimeTakenForAnalyticsAutoDataCollection(long totalTime)
        {
            if (transaction == null)
            {
                return;
            }

            var performance = transaction.getPerformanceDataHolder();
            if (performance == null)
            {
                return;
            }
            var timeTakenCollectingAutoData = performance.getTimeSpentCollectingAnalyticsAutoDataAggregator();
            if (timeTakenCollectingAutoData != null)
            {
                timeTakenCollectingAutoData.report(totalTime);
            }
        }

        /// <summary>
        /// Thread-pool time is reported only when the context has a thread pool associated with it,
        /// both per transaction and for the application.
        /// </summary>
        private void reportUseOfThreadPool(ICurrentTransactionContext context, long totalTime)
        {
            var threadPool = context.getAssociatedThreadPool();
            if (threadPool != null)
            {
                reportThreadPoolUsageByBT(threadPool, transaction.getPerformanceDataHolder(), context, totalTime);
                reportThreadPoolUsageForApp(threadPool, totalTime);
            }
        }

        /// <summary>
        /// Application-level thread-pool time is added only if an application reporter exists. The
        /// component total is always incremented.
        /// </summary>
        private void reportThreadPoolUsageForApp(IThreadPoolResource threadPool, long totalTime)
        {
            var appMetricReporter = txMonitor.getApplicationMetricReporter();
            if (appMetricReporter != null)
            {
                appMetricReporter.incrementTimeRunningOnThreadPool(threadPool, TransactionMonitoringService.getComponentIDString(), totalTime);
            }
            txMonitor.getComponentMetricReporter().incrementTimeRunningOnThreadPool(totalTime);
        }

        private void reportThreadPoolUsageByBT(IThreadPoolResource threadPool,
            BTPerformanceDataHolder performanceDataHolder, ICurrentTransactionContext ctc, long totalTime)
        {
            // Attributes the time to this component ID, the pool and the caller list taken from
            // the given context.
            performanceDataHolder.incrementTimeRunningOnThreadPool(TransactionMonitoringService.getComponentIDString(), threadPool, ctc.getCallerComponentList(), totalTime, ctc);
        }

        /// <summary>
        /// Reports the captured length to the transaction's content-length aggregator. The
        /// context's running total is added only when that aggregator exists.
        /// </summary>
        private void reportContentLengthIfAny(ICurrentTransactionContext currentTranContext)
        {
            if (requestContentLength.HasValue)
            {
                var contentLength = requestContentLength.Value;
                var contentLengthMA = transaction.getPerformanceDataHolder().getContentLengthAggregator(callerChain);
                if (contentLengthMA != null)
                {
                    contentLengthMA.report(contentLength);

                    if (currentTranContext != null)
                    {
                        currentTranContext.incrementContentLength(contentLength);
                    }
                }
            }
        }

        private void incrementInvocationCount()
        {
            transaction.getPerformanceDataHolder().getCallsPerMinAggregator().report(INCREMENT_VALUE);
        }

        /// <summary>
        /// Every response time goes to the response-time aggregator. Percentiles are recorded only
        /// when the holder has percentile metrics enabled and the transaction reports percentiles.
        /// Component and application load totals get the same value.
        /// </summary>
        private void reportTimeTaken(int timeTaken)
        {
            var performanceDataHolder = transaction.getPerformanceDataHolder();
            performanceDataHolder.getResponseTimeAggregator().report(timeTaken, true/*leaf metric*/);

            //Managing Percentile Occurrences
            if (performanceDataHolder.getPercentileMethodProperty().isPercentileMetricsEnabled() &&
                transaction.doReportPercentiles())
            {
                var percentileAggregator = performanceDataHolder.getPercentileAggregatorFoResponseTime();
                if (percentileAggregator != null)
                {
                    percentileAggregator.report(timeTaken);
                }
            }

            txMonitor.getComponentMetricReporter().addToComponentLoadOccurrence(timeTaken, context);
            txMonitor.getApplicationMetricReporter().addToApplicationLoadOccurrence(timeTaken, context);
        }

        /// <summary>
        /// A missing per-transaction aggregator skips only that report; the component and
        /// application totals are still updated.
        /// </summary>
        private void reportHeapAllocations(long numHeapAllocations)
        {
            var heapAllocations = transaction.getPerformanceDataHolder().getHeapAllocationsAggregator();

            if (heapAllocations != null)
            {
                heapAllocations.report(numHeapAllocations, true/*leaf metric*/);
            }

            txMonitor.getComponentMetricReporter().addToComponentHeapAllocations(numHeapAllocations, context);
            txMonitor.getApplicationMetricReporter().addToApplicationHeapAllocations(numHeapAllocations, context);
        }

        /// <summary>
        /// Counts one SLA outcome per transaction, with errors taking precedence over timing. Stall
        /// and abandoned share the stall counter, extremely slow feeds the critical counter and
        /// slow feeds the warning counter. Below threshold reports the time taken, not a count, to
        /// the normal response-time aggregator. Any other result reports nothing but the debug
        /// line.
        /// </summary>
        private void reportSLAViolations(ICurrentTransactionContext context, int timeTaken)
        {
            if (transaction != null)
            {
                var compareResult = context.getThresholdCompareResult();
                var scorecardResult = compareResult.getResult();
                // The holder is taken through the context's transaction, not the field, so it is
                // null-checked in each branch.
                var btPerformanceDataHolder = context.getTransaction().getPerformanceDataHolder();

                //if the current TDH has an error
                if (hasError())
                {
                    // Errors are reported through the ErrorHandler instead of any timing counter.
                    getErrorHandler().reportErrors();
                }
                //stall
                else if (scorecardResult.GetValueOrDefault() == ThresholdCompareResult.Result.STALL ||
                         scorecardResult.GetValueOrDefault() == ThresholdCompareResult.Result.ABANDONED)
                {
                    if (btPerformanceDataHolder != null &&
                        btPerformanceDataHolder.getStallRequestsAggregator() != null)
                    {
                        btPerformanceDataHolder.getStallRequestsAggregator().report(INCREMENT_VALUE, true/*leaf metric*/);
                        
                        txMonitor.getComponentMetricReporter().addToComponentStallOccurance(context);
                        txMonitor.getApplicationMetricReporter().addToApplicationStalls(context);
                    }
                    var stallMetricAggregator = btPerformanceDataHolder != null
                        ? btPerformanceDataHolder.getStallRequestsAggregator()
                        : null;
                    logIfPerformanceDataHolderIsNull(btPerformanceDataHolder, stallMetricAggregator, scorecardResult);
                } //very slow
                else if (scorecardResult.GetValueOrDefault() == ThresholdCompareResult.Result.EXTREMELY_SLOW)
                {
                    if (btPerformanceDataHolder != null &&
                        btPerformanceDataHolder.getExtremelySlowRequestsAggregator() != null)
                    {
                        btPerformanceDataHolder.getExtremelySlowRequestsAggregator().report(INCREMENT_VALUE, true/*leaf metric*/);

                        txMonitor.getComponentMetricReporter().addToComponentVerySlowOccurance(context);
                        txMonitor.getApplicationMetricReporter().addToCriticalScorecardCounter(context);
                    }
                    var verySlowMetricAggregator = btPerformanceDataHolder != null
                        ? btPerformanceDataHolder.getExtremelySlowRequestsAggregator()
                        : null;
                    logIfPerformanceDataHolderIsNull(btPerformanceDataHolder, verySlowMetricAggregator, scorecardResult);
                } //slow
                else if (scorecardResult.GetValueOrDefault() == ThresholdCompareResult.Result.SLOW)
                {
                    if (btPerformanceDataHolder != null &&
                        btPerformanceDataHolder.getSlowRequestsAggregator() != null)
                    {
                        btPerformanceDataHolder.getSlowRequestsAggregator().report(INCREMENT_VALUE, true/*leaf metric*/);
                        
                        txMonitor.getComponentMetricReporter().addToComponentSlowOccurance(context);
                        txMonitor.getApplicationMetricReporter().addToWarningScorecardCounter(context);
                    }

                    var slowMetricAggregator = btPerformanceDataHolder != null
                        ? btPerformanceDataHolder.getSlowRequestsAggregator()
                        : null;
                    logIfPerformanceDataHolderIsNull(btPerformanceDataHolder, slowMetricAggregator, scorecardResult);
                }
                else if (scorecardResult == ThresholdCompareResult.Result.BELOW_THRESHOLD)
                {
                    if (btPerformanceDataHolder != null &&
                        btPerformanceDataHolder.getNormalResponseTimeAggregator() != null)
                    {
                        btPerformanceDataHolder.getNormalResponseTimeAggregator().report(timeTaken, true/*leaf metric*/);

                        txMonitor.getApplicationMetricReporter().addToNormalAverageResponseTimeCounter(timeTaken, context);
                    }
                    var normalMetricAggregator = btPerformanceDataHolder != null
                        ? btPerformanceDataHolder.getNormalResponseTimeAggregator()
                        : null;
                    logIfPerformanceDataHolderIsNull(btPerformanceDataHolder, normalMetricAggregator, scorecardResult);
                }

                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"For {transaction}, time [{timeTaken}], experience [{context.getRequestExperience()}], {compareResult.getMessage()}, background:{context.isBackgroundTask()}");
                }
            }
        }

        /// <summary>
        /// Logs a separate warning for a missing holder and for a missing aggregator, since either
        /// one means an occurrence was not counted.
        /// </summary>
        private void logIfPerformanceDataHolderIsNull(BTPerformanceDataHolder performanceDataHolder,
            IMetricAggregator metricAggregator, ThresholdCompareResult.Result? scorecardResult)
        {

            if (performanceDataHolder == null)
            {
                logger.Warn($"Occurrence data might be off.  PerformanceDataHolder is not expected to be null while reporting SLA Violations for [{scorecardResult}]");
            }

            if (metricAggregator == null)
            {
                logger.Warn($"Occurrence data might be off.  MetricAggregator is not expected to be null while reporting SLA Violations for [{scorecardResult}]");
            }
        }

        /// <summary>
        /// Does nothing unless the source says statistics are available. Each of the six read/write
        /// counts, times and byte totals is reported only if the transaction has a reporter for it.
        /// </summary>
        private void reportSocketUsage(ISocketUsageReporter socketUsageReporter)
        {
            var performanceDataHolder = transaction.getPerformanceDataHolder();
            if (socketUsageReporter.areStatsAvailable())
            {
                var numSocketReads = performanceDataHolder.getNumSocketReadsReporter();
                if (numSocketReads != null)
                {
                    numSocketReads.report(socketUsageReporter.getNumSocketReads());
                }

                var socketReadTime = performanceDataHolder.getSocketReadTimeReporter();
                if (socketReadTime != null)
                {
                    socketReadTime.report(socketUsageReporter.getSocketReadTime());
                }

                var numSocketReadBytes = performanceDataHolder.geNumSocketBytesReadReporter();
                if (numSocketReadBytes != null)
                {
                    numSocketReadBytes.report(socketUsageReporter.getSocketReadBytes());
                }

                var numSocketWritten = performanceDataHolder.getNumSocketWritesReporter();
                if (numSocketWritten != null)
                {
                    numSocketWritten.report(socketUsageReporter.getNumSocketWrites());
                }

                var socketWrittenTime = performanceDataHolder.getSocketWriteTimeReporter();
                if (socketWrittenTime != null)
                {
                    socketWrittenTime.report(socketUsageReporter.getSocketWriteTime());
                }

                var numSocketBytesWritten = performanceDataHolder.getNumSocketBytesWrittenReporter();
                if (numSocketBytesWritten != null)
                {
                    numSocketBytesWritten.report(socketUsageReporter.getSocketWriteBytes());
                }
            }
        }

        public virtual ResourceConsumptionHandler getResourceHandler()
        {
            return resourceHandler;
        }

        public virtual bool hasError()
        {
            // False when no handler has been created, without creating one.
            return errorHandler != null && errorHandler.hasError();
        }

        /// <summary>
        /// Creates the handler on first use with double-checked locking on this instance, so
        /// concurrent callers share one handler.
        /// </summary>
        public virtual ErrorHandler getErrorHandler()
        {
            if (errorHandler == null)
            {
                lock (this)
                {
                    if (errorHandler == null)
                    {
                        errorHandler = new ErrorHandler(transaction, txMonitor);
                    }
                }
            }
            return errorHandler;
        }

        /// <summary>
        /// Overrides the start time set by init, which changes the base used by computeTotalTime.
        /// </summary>
        public virtual void setStartTime(long startTime)
        {
            this.startTime = startTime;
        }
    }
}
