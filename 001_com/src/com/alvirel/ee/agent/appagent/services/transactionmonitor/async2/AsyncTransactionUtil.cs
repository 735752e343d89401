/*
 * Manages the lifecycle of a transaction that continues on other threads. The current transaction
 * context is marked as the start of async once, and only when no async context is stashed yet.
 * Later the originating transaction is closed from its stashed AsyncTransactionContext, either by
 * a full end (server span, segment, EUM, snapshot, analytics and in-flight tracking) or by
 * reporting its segment and returning its pooled payloads. The segment that finishes the chain is
 * marked as end segment. All three paths share the lazily resolved TransactionMonitoringService,
 * the thread-local manager and the CSD helper passed to the constructor.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.pool;
using com.alvirel.opentelemetry.api;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async2
{

    public class AsyncTransactionUtil
    {
        private readonly ILogger logger = new LazyLogger("com.alvirel.async.AsyncTransactionUtil");
        /// <summary>
        /// Resolved through get() only when a transaction ends; the result can be null, and then
        /// all monitor and analytics reporting in endOriginatingTransaction is skipped.
        /// </summary>
        private readonly dagger.Lazy<TransactionMonitoringService> tms;
        private readonly ThreadLocalManager threadLocalManager;
        /// <summary>
        /// Builds and runs the request data gatherers that endOriginatingTransaction attaches to
        /// the context before analytics reporting.
        /// </summary>
        private readonly CurrentSegmentDataProcessorHelper csdProcessorHelper;

        public AsyncTransactionUtil( dagger.Lazy<TransactionMonitoringService> tms, ThreadLocalManager threadLocalManager, CurrentSegmentDataProcessorHelper csdProcessorHelper)
        {
            this.tms = tms;
            this.threadLocalManager = threadLocalManager;
            this.csdProcessorHelper = csdProcessorHelper;
        }

        /// <summary>
        /// Mark the start of an async transaction by setting the startOfAsync and creating a new EUM context.
        /// </summary>
        /// <param name="mappedContext"> asyncinfo context</param>
        /// <param name="ctc"> current transactin context</param>
        /// <param name="btContext"> bt context</param>
        public virtual void processCurrentTransactionAsStartOfAsync(AsyncTransactionContext mappedContext,
                ICurrentTransactionContext ctc, IBTContext btContext)
        {
            // A non-null mapped context means an earlier call already stashed this transaction, so
            // marking it again would start the async lifecycle twice.
            if (mappedContext != null)
            {
                logger.Debug($"Already stashed async transaction context with transaction/requestGUID [{ctc.getTransactionIdentifier()}], will not mark current ctc as start of async.");
                return;
            }
            ctc.setStartOfAsync(true);
            logger.Debug($"Current ctc with transaction/requestGUID [{ctc.getTransactionIdentifier()}] is set to start of async transaction");
            // Only local segment contexts expose the owning transaction, so the async response is
            // declared only for them.
            if (ctc is LocalSegmentContext)
            {
                ((LocalSegmentContext)ctc).txn().declareAsyncResponse();
            }

            logger.Trace("Async transaction started, partially resetting BTContext");

            // The collector is released to the caller before a collector is read back and
            // notified, so the notification goes to the collector returned after the release.
            btContext.releaseAnalyticsCollectorToCaller();
            btContext.getAnalyticsCollector().notifyTransactionStart(ctc); // startOfAsync must be set before this is called
            // A fresh EUM context replaces the previous one, so the work that follows on this
            // thread does not add to the one that belongs to the transaction that went async.
            btContext.setEUMContext(new EUMContext());
        }

        /// <summary>
        /// End the originating async transaction.
        /// </summary>
        /// <param name="atc"> asyncInfo context</param>
        public virtual void endOriginatingTransaction(AsyncTransactionContext atc)
        {
            logger.Debug($"Ending original ctc for atc [{atc}]");
            var crc = atc.getCrc();
            var ctc = atc.getCtc();
            var analytics = atc.getAnalytics();
            var eumCtx = atc.getEUMCtx();
            var span = atc.getSpan();

            // A transaction may have no server span, for example when no tracing span was attached
            // to the stashed context, so ending the span is optional.
            if (span != null)
            {
                logger.Debug("Ending server span");
                span.endSpan();
            }
            else
            {
                logger.Trace("No server span to end");
            }

            ctc.endSegment(crc); // make sure it's handled the same as in regular transactions

            // EUM
            int totalTime = ctc.getTotalTime();
            // EUM data is added to analytics and closed only when EUM is enabled globally;
            // otherwise the stashed EUM context is left untouched.
            if (com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration.getInstance().isEnabled())
            {
                analytics.addEumContext(eumCtx);
                eumCtx.notifyBTEnd(totalTime);
            }

            TransactionMonitoringService tms = this.tms.get();

            if (tms != null)
            {
                TransactionMonitor transactionMonitor = tms.getTransactionMonitorInstance();
                if (transactionMonitor != null)
                {
                    // The report check runs here and again after onTransactionEnd, so gatherers
                    // are built only when analytics will also be notified under the same
                    // conditions.
                    if (analytics.isEnabled() && transactionMonitor.shouldReportToAnalytics(ctc))
                    {
                        IList<IRequestDataGatherer> dataGatherers = csdProcessorHelper.createAndRunDataGatherers(ctc, crc, analytics, ctc.getTransaction());
                        ctc.setDataGatherers(dataGatherers);
                    }

                    // Order matters: the snapshot gets its CSD and async flag before
                    // onTransactionEnd, so the end handling sees a complete async snapshot.
                    transactionMonitor.fillSnapshotWithCSD(ctc, crc);
                    markSnapshotAsync(ctc);
                    transactionMonitor.onTransactionEnd(ctc);
                    if (analytics.isEnabled() && transactionMonitor.shouldReportToAnalytics(ctc))
                    {
                        // The first argument is true only for a transaction that is not a
                        // continuation of an upstream one.
                        analytics.notifyTransactionEnd(!ctc.isContinuingTransaction(), totalTime, ctc.isErrorInTransaction(), ctc.getErrors());
                    }

                    var slowAndStallRequestMonitor = transactionMonitor.getSlowAndStallRequestMonitor();
                    if (slowAndStallRequestMonitor != null)
                    {
                        slowAndStallRequestMonitor.removeInflightTransaction(ctc);
                    }

                    logger.Debug($"Ended originating ctc with transaction/requestGUID [{ctc.getTransactionIdentifier()}]");
                    // The collector goes back to the factory only after every use of it above, and
                    // only when a transaction monitor was found.
                    com.alvirel.ee.agent.appagent.services.analytics.AnalyticsCollectorFactory.getInstance().releaseAnalyticsCollector(analytics);
                }
            }
        }

        /// <summary>
        /// End an originating transaction that did not use IEndable to start on another thread. 
        /// </summary>
        /// <param name="atc"> asyncinfo context</param>
	    public virtual void reportOriginatingTransaction(AsyncTransactionContext atc)
        {
            logger.Debug($"Reporting original ctc for atc [{atc}]");
            var ctc = atc.getCtc();
            // The pool is read before reporting so that both payloads can be returned in the
            // finally block.
            var matchPointPayloadPool = atc.getPayloadPool();

            try
            {
                ctc.reportSegmentUnlessInExecutorMode();
            }
            finally
            {
                // This runs in finally, so the payloads go back to the pool even when reporting
                // throws.
                var originatingPayload = ctc.getPayload();
                var requestingPayload = ctc.getOwnerMatchPointPayload();

                // they're not used after we have reported, so we can return them now
                if (matchPointPayloadPool != null)
                {
                    // Each payload is released on its own null check; a context with only an owner
                    // payload still returns that one.
                    if (originatingPayload != null)
                    {
                        matchPointPayloadPool.releasePooledObject(originatingPayload);
                    }

                    if (requestingPayload != null)
                    {
                        matchPointPayloadPool.releasePooledObject(requestingPayload);
                    }
                }
            }
        }

        /// <summary>
        /// Declare snapshot, if present, as end segment.  If segmentCTC passed in is null, get the CTC from the current context.
        /// </summary>
        /// <param name="segmentCTC"> the current transactin context associated with the segment or null, in which case it is retreived from threadlocal</param>
        /// <param name="originatingCTC"> current transactin context associated with the originating transaction</param>
        public virtual void declareEndSegment(ICurrentTransactionContext segmentCTC, ICurrentTransactionContext originatingCTC)
        {
            // A non-empty caller component list means the originating transaction was called from
            // upstream, so another tier owns the end of the chain and no snapshot is marked here.
            if (originatingCTC.getCallerComponentList().Count != 0)
            {
                logger.Debug($"The originating CTC with transaction/requestGUID [{originatingCTC.getTransactionIdentifier()}] is not first in chain, so will not mark snapshot as end segment.");
                return;
            }
            if (segmentCTC == null)
            {
                // With no segment context passed in, the context is taken from the BT context of
                // the current thread, which is created there if missing; a context without a
                // current transaction ends the call.
                segmentCTC = this.threadLocalManager.heavyDutyExtractOrCreateBTContext().getCurrentTransaction();
                if (segmentCTC == null)
                {
                    logger.Debug("Current ctc is null for current bt context. Will not mark snapshot as end segment.");
                    return;
                }
            }
            // Local segments record their response time at the current clock reading before the
            // snapshot is flagged, so the recorded end matches the moment the segment was declared
            // the end.
            if (segmentCTC is LocalSegmentContext)
            {
                LocalSegmentContext localSegmentCTC = (LocalSegmentContext)segmentCTC;
                long endTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
                localSegmentCTC.txn().recordResponseTime(localSegmentCTC, endTime);
            }
            var snapshot = segmentCTC.getSnapshot();
            if (snapshot != null)
            {
                snapshot.setEndSegment(true);
                logger.Debug($"Marking snapshot for ctc with transaction/requestGUID [{segmentCTC.getTransactionIdentifier()}] as end segment, because original ctc with transaction/requestGUID [{originatingCTC.getTransactionIdentifier()}] has has startOfAsync [true].");
            }
        }

        /// <summary>
        /// convenience method to to mark the snaption from the current transactin context as async
        /// </summary>
        /// <param name="originatingCTC"> the current transactin context </param>
        private void markSnapshotAsync(ICurrentTransactionContext originatingCTC)
        {
            // Null-safe, because a context without a snapshot has nothing to flag.
            var snapshot = originatingCTC.getSnapshot();
            if (snapshot != null)
            {
                snapshot.markSnapshotAsync(true);
            }
        }

    }

}
