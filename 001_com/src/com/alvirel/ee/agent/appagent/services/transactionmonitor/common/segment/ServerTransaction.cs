using System;
using System.Collections.Generic;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{
    /// <summary>
    /// One business transaction on this node, made of the originating segment and the segments
    /// its announced async tasks start. It counts the tasks still pending, completes when the
    /// originating segment and every task have ended and then hands its ended segments to the
    /// reporter.
    /// </summary>
    public class ServerTransaction
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.segment.ServerTransaction");

        private readonly ServerTransactionReporter reporter;
        private readonly AgentBusinessTransaction businessTransaction;
        private readonly SegmentCountTracker segmentCountTracker;
        private readonly TxnTracer tracer;
        private readonly long startTime;
        private readonly List<LocalSegmentContext> endedSegments = new List<LocalSegmentContext>();

        private LocalSegmentContext originSegment;
        private bool originCompleted;
        private int asyncTasksCount;
        private bool completed;
        private long completionTime;
        private long originEndTime;
        private long responseEndTime;
        private bool asyncResponse;
        private volatile bool aborted;
        private volatile string abortReason;
        private IErrorObject error;
        private ServiceEndPointADD serviceEndpoint;
        private SnapshotCluster snapshotCluster;
        private string requestUrl;
        private string requestUri;

        public ServerTransaction(ServerTransactionReporter reporter, AgentBusinessTransaction businessTransaction, SegmentCountTracker segmentCountTracker)
        {
            this.reporter = reporter;
            this.businessTransaction = businessTransaction;
            this.segmentCountTracker = segmentCountTracker;
            startTime = ClockUtils.getCurrentTime();
            // Tracing the segment lifecycle costs a stack capture per operation, so it is only
            // done while its logger is at debug level.
            tracer = TxnTracer.logger.IsDebugEnabled ? new TxnTracer(this) : null;
        }

        public virtual AgentBusinessTransaction getBusinessTransaction()
        {
            return businessTransaction;
        }

        internal virtual void bindOriginSegment(LocalSegmentContext segment)
        {
            originSegment = segment;
        }

        internal virtual bool isOriginatingSegment(LocalSegmentContext segment)
        {
            return segment != null && segment == originSegment;
        }

        internal virtual void track(TxnTracer.Action? operation, SegmentOriginInfo soi, LocalSegmentContext lsc)
        {
            if (tracer != null)
            {
                tracer.onTransition(operation, soi, lsc);
            }
        }

        /// <summary>
        /// The number of unfinished tasks and segments the tracer knows of; 0 when not tracing.
        /// </summary>
        public virtual int diagnose()
        {
            if (tracer == null)
            {
                logger.Info($"Segment tracing is off, no diagnosis for {this}");
                return 0;
            }
            return tracer.diagnose();
        }

        internal virtual bool hasRoomForFutureSegmentAnnouncements()
        {
            lock (this)
            {
                return segmentCountTracker.hasRoomForAnnouncements(asyncTasksCount);
            }
        }

        internal virtual bool obtainPermitForNewSegment()
        {
            return segmentCountTracker.obtainPermitForNewSegment();
        }

        internal virtual void returnPermitForNewSegment()
        {
            segmentCountTracker.returnPermitForNewSegment();
        }

        /// <summary>
        /// Throws InvalidOperationException once the transaction has completed.
        /// </summary>
        internal virtual void incrementAsyncTasksCount()
        {
            lock (this)
            {
                if (completed)
                {
                    throw new InvalidOperationException("ServerTransaction has already completed");
                }
                asyncTasksCount++;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when no task is pending. The last pending task of a
        /// transaction whose originating segment has ended completes it.
        /// </summary>
        internal virtual void decrementAsyncTasksCount()
        {
            bool report;
            lock (this)
            {
                if (asyncTasksCount <= 0)
                {
                    throw new InvalidOperationException("No pending async task to release");
                }
                asyncTasksCount--;
                report = completeIfDone();
            }
            if (report)
            {
                reportCompletion();
            }
        }

        internal virtual void onSegmentComplete(LocalSegmentContext segment)
        {
            bool report;
            lock (this)
            {
                endedSegments.Add(segment);
                if (segment == originSegment)
                {
                    originCompleted = true;
                    originEndTime = ClockUtils.getCurrentTime();
                }
                else if (asyncTasksCount > 0)
                {
                    // A started segment holds the task count its check-in (or clone) took.
                    asyncTasksCount--;
                }
                report = completeIfDone();
            }
            if (report)
            {
                reportCompletion();
            }
        }

        private bool completeIfDone()
        {
            if (!completed && originCompleted && asyncTasksCount == 0)
            {
                completed = true;
                completionTime = ClockUtils.getCurrentTime();
                return true;
            }
            return false;
        }

        private void reportCompletion()
        {
            logger.Trace($"Completed {this}");
            List<LocalSegmentContext> segments;
            SnapshotCluster cluster;
            lock (this)
            {
                segments = new List<LocalSegmentContext>(endedSegments);
                endedSegments.Clear();
                cluster = snapshotCluster;
            }
            try
            {
                reporter.reportTransaction(this, segments);
            }
            finally
            {
                if (cluster != null)
                {
                    cluster.unpin();
                }
            }
        }

        public virtual bool isCompleted()
        {
            lock (this)
            {
                return completed;
            }
        }

        public virtual bool isAborted()
        {
            return aborted;
        }

        /// <summary>
        /// The first reason given is kept; later aborts change nothing.
        /// </summary>
        public virtual void abort(string reason)
        {
            lock (this)
            {
                if (!aborted)
                {
                    abortReason = reason;
                    aborted = true;
                }
            }
        }

        /// <summary>
        /// An aborted transaction was given up on before all of its segments ended.
        /// </summary>
        public virtual bool isStalled()
        {
            return aborted;
        }

        public virtual string getStallEventMsg()
        {
            return abortReason;
        }

        /// <summary>
        /// Milliseconds since the transaction began; -4242 when the given time is before its
        /// start, as for a clock read on another thread just before the transaction was created.
        /// </summary>
        public virtual long timeElapsedUntil(long now)
        {
            return now < startTime ? -4242L : now - startTime;
        }

        /// <summary>
        /// Milliseconds from the transaction's start to the end of its last segment or task.
        /// </summary>
        public virtual long getLatency()
        {
            lock (this)
            {
                return completed ? completionTime - startTime : 0L;
            }
        }

        /// <summary>
        /// The end-to-end latency of the business transaction: from the begin timestamp the
        /// upstream tier sent with it (controller time) to this transaction's completion adjusted
        /// for skew, or from this transaction's start when it did not continue one.
        /// </summary>
        public virtual long getBTLatency()
        {
            long latency = getLatency();
            LocalSegmentContext origin = originSegment;
            string upstreamBegin = origin != null ? origin.getSkewAdjustedBeginTimestamp() : null;
            long upstreamBeginTime;
            if (upstreamBegin != null && long.TryParse(upstreamBegin, out upstreamBeginTime) && upstreamBeginTime > 0)
            {
                long end = reporter.timestampAdjustedForSkew(completionTime);
                if (end >= upstreamBeginTime)
                {
                    return end - upstreamBeginTime;
                }
            }
            return latency;
        }

        /// <summary>
        /// Declared by an entry point that answers its caller from another segment; the response
        /// time is then the one recorded by recordResponseTime.
        /// </summary>
        public virtual void declareAsyncResponse()
        {
            asyncResponse = true;
        }

        public virtual void recordResponseTime(LocalSegmentContext segment, long endTime)
        {
            lock (this)
            {
                responseEndTime = endTime;
            }
        }

        /// <summary>
        /// Milliseconds until the response was sent: the recorded async response when there is
        /// one, else the end of the originating segment.
        /// </summary>
        public virtual long getResponseTime()
        {
            lock (this)
            {
                long end = asyncResponse && responseEndTime > 0 ? responseEndTime : originEndTime;
                if (end == 0)
                {
                    end = responseEndTime > 0 ? responseEndTime : completionTime;
                }
                return end > startTime ? end - startTime : 0L;
            }
        }

        /// <summary>
        /// Reports an error of one of the transaction's segments on that segment. An error of a
        /// later segment is also reported on the originating segment, marked as caused by an async
        /// segment, when all RSD errors are enabled, or partially enabled and the response is
        /// async. The first error of any segment is the transaction's error.
        /// </summary>
        internal virtual bool acceptError(TransactionSnapshotProperty.Config3WayValue? enable, LocalSegmentContext segment, IErrorObject errorObject)
        {
            lock (this)
            {
                if (error == null)
                {
                    error = errorObject;
                }
            }
            LocalSegmentContext origin = originSegment;
            if (origin != null && segment != origin)
            {
                bool copyToOrigin = enable == TransactionSnapshotProperty.Config3WayValue.ENABLED || (enable == TransactionSnapshotProperty.Config3WayValue.PARTIAL_DISABLE && asyncResponse);
                if (copyToOrigin)
                {
                    IErrorObject asyncError = reporter.prepareErrorForAsyncReporting(errorObject);
                    if (asyncError != null)
                    {
                        origin.getDataHandler().getErrorHandler().reportError(asyncError);
                    }
                }
            }
            return segment.getDataHandler().getErrorHandler().reportError(errorObject);
        }

        public virtual IErrorObject getError()
        {
            lock (this)
            {
                return error;
            }
        }

        public virtual void associateServiceEndpoint(ServiceEndPointADD serviceEndpoint)
        {
            this.serviceEndpoint = serviceEndpoint;
        }

        public virtual ServiceEndPointADD getServiceEndpoint()
        {
            return serviceEndpoint;
        }

        /// <summary>
        /// One snapshot cluster for all segments of the transaction, created with the originating
        /// segment as its first segment and released when the transaction completes.
        /// </summary>
        public virtual SnapshotCluster provideSnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler)
        {
            lock (this)
            {
                if (snapshotCluster == null && !completed && originSegment != null)
                {
                    snapshotCluster = new SnapshotCluster(snapshotPolicyHandler, originSegment);
                }
                return snapshotCluster;
            }
        }

        public virtual IList<ComponentLink> getCallerChain()
        {
            LocalSegmentContext origin = originSegment;
            return origin != null ? origin.getCallerComponentList() : null;
        }

        public virtual void storeRequestUri(string url, string uri)
        {
            requestUrl = url;
            requestUri = uri;
        }

        public virtual string getUnscrubbedUrl()
        {
            return requestUrl;
        }

        public virtual string getUnscrubbedUri()
        {
            return requestUri;
        }

        public override string ToString()
        {
            return "ServerTransaction@" + GetHashCode() + "{bt=" + (businessTransaction != null ? businessTransaction.getDisplayName() : null) + (requestUri != null ? ", uri=" + requestUri : "") + ", pendingTasks=" + Volatile.Read(ref asyncTasksCount) + (aborted ? ", aborted: " + abortReason : "") + "}";
        }
    }
}
