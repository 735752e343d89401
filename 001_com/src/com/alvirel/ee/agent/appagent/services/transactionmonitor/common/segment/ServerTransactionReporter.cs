/*
 * Reports the metrics of a finished server transaction. The local segments report themselves
 * first. Then the async processing time, the end-to-end latency and the service endpoint outcome
 * are reported, each in turn, in the order fixed by reportTransaction. The end-to-end path finds
 * or creates aggregators on the business transaction's performance data holder and credits them to
 * the component at the head of the caller chain, falling back to this agent's own component ID. It
 * also counts a slow, very slow or stalled result from the threshold calculator. Async processing
 * time is reported only when the service-wide flag is set, and end-to-end latency only for BTs
 * that the correlation delegator defines as Async2 transactions.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{

    using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
    using IThrowableErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger.IThrowableErrorObject;
    using ExtraDetailThrowableErrorWrapper = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ExtraDetailThrowableErrorWrapper;
    using StringError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringError;
    using StringErrorWrapper = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringErrorWrapper;
    using Log = global::AlviRel.Log;

    public class ServerTransactionReporter
    {
        private readonly Log.ILogger logger = new Log.LazyLogger("com.alvirel.segment.ServerTransactionReporter");
        private readonly ApplicationMetricReporter applicationMetricReporter;
        private readonly ComponentMetricReporter componentMetricReporter;
        private readonly TransactionMetricReporter transactionMetricReporter;
        private readonly BTThresholdCalculator thresholdCalculator;
        private readonly ETELatencyCorrelationDelegator eteLatencyCorrelationDelegator;
        private readonly IConfigManager configManager;
        /// <summary>
        /// Passed as the caller chain of every end-to-end counter built here. The async processing
        /// time counter uses the transaction's own chain instead. Created once in the constructor
        /// and shared by all calls.
        /// </summary>
        private readonly IList<ComponentLink> EMPTY_CALLER_CHAIN;

        public ServerTransactionReporter(ApplicationMetricReporter applicationMetricReporter, ComponentMetricReporter componentMetricReporter, TransactionMetricReporter transactionMetricReporter, BTThresholdCalculator thresholdCalculator, ETELatencyCorrelationDelegator eteLatencyCorrelationDelegator, IConfigManager configManager)
        {
            this.applicationMetricReporter = applicationMetricReporter;
            this.componentMetricReporter = componentMetricReporter;
            this.transactionMetricReporter = transactionMetricReporter;
            this.thresholdCalculator = thresholdCalculator;
            this.eteLatencyCorrelationDelegator = eteLatencyCorrelationDelegator;
            this.configManager = configManager;
            EMPTY_CALLER_CHAIN = CollectionHelper.emptySerializableList<ComponentLink>();
        }

        /// <summary>
        /// Given an error object that is being passed into an Async (E2E) segment, put the details of that error
        /// in as extra error details for the async segment error that will be reported.
        /// </summary>
        internal virtual IErrorObject prepareErrorForAsyncReporting(IErrorObject error)
        {
            // Stays null for any other error type and for a null input, so callers can get null
            // back.
            IErrorObject preparedError = null;
            if (error is IThrowableErrorObject)
            {
                // Both wrappers add the same prefix; only the throwable kind needs the cast to its
                // narrower interface.
                preparedError = new ExtraDetailThrowableErrorWrapper(((IThrowableErrorObject)error), "Caused by Async Segment: ");
            }

            else if (error is StringError)
            {
                preparedError = new StringErrorWrapper(error, "Caused by Async Segment: ");
            }
            return preparedError;
        }

        /// <summary>
        /// Nothing here catches exceptions from reportLocalSegment, so if one segment throws, the
        /// remaining segments and all three transaction-level steps are skipped.
        /// </summary>
        internal virtual void reportTransaction(ServerTransaction txn, IList<LocalSegmentContext> segmentsToReport)
        {
            reportSegments(segmentsToReport);
            reportAsyncProcessingTime(txn);
            reportETELatency(txn);
            reportServiceEndpoint(txn);
        }

        private void reportSegments(IList<LocalSegmentContext> segments)
        {
            foreach (LocalSegmentContext segment in segments)
            {
                segment.reportLocalSegment();
            }
        }

        private void reportAsyncProcessingTime(ServerTransaction txn)
        {
            // Service-wide switch, checked on every call; when it is off, no async processing time
            // is recorded at any level.
            if (!TransactionMonitoringService.shouldReportAsyncProcessingTime)
            {
                return;
            }

            // Holds the transaction's latency, which is reported as the async processing time in
            // milliseconds.
            long endTime = txn.getLatency();
            AgentBusinessTransaction btOfServerTxn = txn.getBusinessTransaction();
            if (btOfServerTxn != null)
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace($"Reporting {endTime}ms for async processing time for BT [{btOfServerTxn.getId()}]");
                }
                // Credited to this agent's component ID with the transaction's caller chain,
                // unlike the end-to-end counters, which use the originating component and an empty
                // chain.
                BTPerformanceCounter btPerformanceCounter = new BTPerformanceCounter(configManager.getIConfigChannel().getComponentID(), BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME, txn.getCallerChain());
                transactionMetricReporter.reportTimeTaken(btOfServerTxn, btPerformanceCounter, endTime);

                // The component-level figure is skipped together with the BT-level one when the
                // transaction has no BT.
                componentMetricReporter.reportAsyncProcessingTime(endTime);
            }
        }

        private bool shouldReportBTLatencyFor(long btId)
        {
            return eteLatencyCorrelationDelegator.isDefinedAsAsync2Transaction(btId);
        }

        private void reportETELatency(ServerTransaction txn)
        {
            AgentBusinessTransaction btOfServerTxn = txn.getBusinessTransaction();
            // Returns early without touching any aggregator for transactions without a BT or whose
            // BT is not defined as an Async2 transaction.
            if (btOfServerTxn == null || !shouldReportBTLatencyFor(btOfServerTxn.getId()))
            {
                return;
            }

            // Uses the BT latency, not the plain latency used for async processing time.
            long latency = txn.getBTLatency();
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Reporting {latency}ms for end to end latency time for BT [{btOfServerTxn.getId()}]");
            }

            long reportingComponentID = this.originatingComponentIdForBT(txn);

            BTPerformanceDataHolder btPerformanceDataHolder = btOfServerTxn.getPerformanceDataHolder();
            try
            {
                // Uses the holder's ready-made aggregator if there is one; otherwise one is
                // fetched or created for a counter keyed by the originating component.
                IMetricAggregator eteLatencyAgg = btPerformanceDataHolder.getETELatencyTimeAggregator();
                if (eteLatencyAgg == null)
                {
                    BTPerformanceCounter btPerformanceCounter = new BTPerformanceCounter(reportingComponentID, BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME, EMPTY_CALLER_CHAIN);
                    eteLatencyAgg = btPerformanceDataHolder.safeGetMetricAggregator(btPerformanceCounter);

                }
                eteLatencyAgg.report(latency);
                IMetricAggregator eteTransactionNumberAgg = btPerformanceDataHolder.getNumETETransactionsAggregator();
                if (eteTransactionNumberAgg == null)
                {
                    BTPerformanceCounter btPerformanceCounter =  new BTPerformanceCounter(reportingComponentID, BTPerformanceCounterType.NUM_END_TO_END_COUNT, EMPTY_CALLER_CHAIN);
                    eteTransactionNumberAgg = btPerformanceDataHolder.safeGetMetricAggregator(btPerformanceCounter);
                }
                // Adds one to the end-to-end transaction count on each reported transaction, so
                // average latency and volume stay paired.
                eteTransactionNumberAgg.report(1);
                applicationMetricReporter.reportEndToEndMessageTime(latency);
                //report to bt->component level: avg time for ETE
                componentMetricReporter.reportEndToEndMessageTime(latency);



                //determine if the E2E latency caused the transaction to be classified as slow, very slow or stalled
                reportEndToEndUserExperience(btPerformanceDataHolder, reportingComponentID, txn, latency);

            }
            catch (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricReporterTypeMismatchException e)
            {
                // Steps that ran before the exception stay recorded; for example, if the count
                // aggregator throws, the latency already reported is not undone. Exceptions of
                // other types are not caught here.
                logger.Error(e, "Failure in reporting ETE Latency");
            }
            catch (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricOverflowException e)
            {
                logger.Warn(e, "Overflow while reporting ETE Latency");
            }
        }

        internal virtual ThresholdCompareResult checkETELatencyThreshold(LocalSegmentContext segment, int timeTaken)
        {
            // A stalled segment is classified as STALL straight away, without asking the
            // calculator, whatever its time.
            if (segment.isStalledRequest())
            {
                return new ThresholdCompareResult(ThresholdCompareResult.Result.STALL, segment.getStallEventMsg(), null);
            }

            // Otherwise the time is compared with the thresholds of the BT of the segment's
            // transaction.
            return thresholdCalculator.evaluateETELatencyThreshold(segment.txn().getBusinessTransaction(), timeTaken);
        }

        internal virtual long timestampAdjustedForSkew(long unadjustedTimestamp)
        {
            // Uses the skew handler from the current config channel on each call.
            return configManager.getIConfigChannel().getSkewHandler().adjustWithSkew(unadjustedTimestamp);
        }

        /// <summary>
        /// Example: if the first caller link's from-ID converts to 42, the metrics are credited to
        /// component 42. A null or empty chain, or a failed conversion, falls back to this agent's
        /// component ID.
        /// </summary>
        private long originatingComponentIdForBT(ServerTransaction txn)
        {
            IList<ComponentLink> callerChain = txn.getCallerChain();
            if (callerChain != null && callerChain.Count > 0)
            {
                ComponentLink firstLink = callerChain[0];
                try
                {
                    // Only the first link is read, which is taken as the origin of the
                    // transaction.
                    return Convert.ToInt64(firstLink.getFromComponentID());
                }
                catch (System.Exception e)
                {
                    // Logs the exception and continues to the fallback instead of rethrowing, so a
                    // bad ID never stops end-to-end reporting.
                    logger.Error(e, $"{e} caught trying to convert component id {firstLink.getFromComponentID()}");
                }
            }
            return this.configManager.getIConfigChannel().getComponentID();
        }

        private void reportEndToEndUserExperience(BTPerformanceDataHolder btPerformanceDataHolder, long reportingComponentID, ServerTransaction txn, long timeTaken)
        {
            ThresholdCompareResult compareResult;
            // Mirrors checkETELatencyThreshold but works on the whole transaction: being stalled
            // outranks any latency comparison.
            if (txn.isStalled())
            {
                compareResult = new ThresholdCompareResult(ThresholdCompareResult.Result.STALL, txn.getStallEventMsg(), null);
            }
            else
            {
                // The long latency is cast to int for the calculator.
                compareResult = this.thresholdCalculator.evaluateETELatencyThreshold(txn.getBusinessTransaction(), (int)timeTaken);
            }
            // Stays null for any result other than the three handled below, so a normal result
            // adds to no counter.
            BTPerformanceCounterType? counterType = null;

            if (compareResult.getResult() == ThresholdCompareResult.Result.SLOW)
            {
                counterType = BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT;
            }
            else if (compareResult.getResult() == ThresholdCompareResult.Result.EXTREMELY_SLOW)
            {
                counterType = BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT;
            }
            else if (compareResult.getResult() == ThresholdCompareResult.Result.STALL)
            {
                counterType = BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT;
            }

            if (counterType.HasValue)
            {
                // Keyed by the originating component with an empty caller chain, like the other
                // end-to-end counters.
                BTPerformanceCounter btPerformanceCounter = new BTPerformanceCounter(reportingComponentID, counterType, EMPTY_CALLER_CHAIN);
                // Each classified transaction adds exactly one to its bucket. A stalled
                // transaction counts only as a stall, never as slow.
                btPerformanceDataHolder.safeGetMetricAggregator(btPerformanceCounter).report(1);
            }
        }

        private void reportServiceEndpoint(ServerTransaction txn)
        {
            // Transactions without a service endpoint report nothing here.
            ServiceEndPointADD endPointADD = txn.getServiceEndpoint();
            if (endPointADD != null)
            {
                try
                {
                    // The error flag is set whenever the transaction carries an error object,
                    // whatever its type.
                    endPointADD.reportServiceEndpoint(txn.getResponseTime(), txn.getError() != null);
                }
                catch (System.Exception e)
                {
                    // Every exception is caught and logged, so a failure at the service endpoint
                    // never reaches reportTransaction's caller.
                    logger.Error(e, "Exception while reporting Service Endpoint");
                }
            }
        }
    }

}
