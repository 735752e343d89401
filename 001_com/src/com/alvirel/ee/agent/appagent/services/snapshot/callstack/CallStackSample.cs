/*
 * Captures one thread sample: its time, its stack frames (also exposed in reverse order through a
 * ReverseArray), an optional exit call, a service end point id, block/wait/cpu timestamps and
 * queued resource delays. Two samples match when their frames are equal and their blocked states
 * agree, and blocked samples must also share lock and owner names. Here the lock accessors return
 * null and isBlocked returns false, so matching reduces to frame equality unless a subclass
 * overrides them. Per-method loop counters keyed by "class:method" are created on first update and
 * removed when closed. Resource delays arrive through offer and leave through
 * drainResourceDelaysTo.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    using System.Collections.Generic;
    using AlviRel.Log;
    using com.alvirel.ee.util.csspecific.collections;
    using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
    using BlockAndWaitTimeSettable = com.alvirel.ee.util.spi.BlockAndWaitTimeSettable;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
    using PrintWriter = AlviRel.Utils.Wrappers.PrintWriter;
    using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

    /// <summary>
    /// This class represents information about a thread which is recorded at some instant in time
    /// </summary>
    public class CallStackSample : BlockAndWaitTimeSettable
    {
        /// <summary>
        /// long.MinValue marks "no service end point". The two shorter constructors pass it, and
        /// hasServiceEndPointId compares against it.
        /// </summary>
        public const long INVALID_SERVICE_END_POINT_ID = long.MinValue;

        private long timestampInMilliSecs;
        private readonly StackTraceElement[] stackTrace;
        /// <summary>
        /// Built from stackTrace in the constructor and never reassigned.
        /// </summary>
        private readonly ReverseArray<StackTraceElement> reverseStackTrace;
        private readonly long serviceEndPointId;
        private SnapshotExitCall exitCall;
        /// <summary>
        /// Starts empty for each sample, is filled by offer, and is emptied by
        /// drainResourceDelaysTo.
        /// </summary>
        private readonly ADBlockingQueue<SnapshotResourceDelay> resourceDelayList = new ADLinkedBlockingQueue<SnapshotResourceDelay>();
        /// <summary>
        /// Stays null until the first updateLoopTracker call. The read methods treat null as
        /// meaning there are no trackers.
        /// </summary>
        private ADMap<string, int?> loopTrackers;

        private long cpuTimestamp;
        private long blockTimestamp;
        private long waitTimestamp;

        public CallStackSample(long timestampInMilliSecs, StackTraceElement[] stackTrace) : this(timestampInMilliSecs, stackTrace, null, INVALID_SERVICE_END_POINT_ID)
        {
        }

        public CallStackSample(long timestampInMilliSecs, StackTraceElement[] stackTrace, SnapshotExitCall exitCall) : this(timestampInMilliSecs, stackTrace, exitCall, INVALID_SERVICE_END_POINT_ID)
        {
        }

        public CallStackSample(long timestampInMilliSecs, StackTraceElement[] stackTrace, SnapshotExitCall exitCall, long serviceEndPointId)
        {
            this.timestampInMilliSecs = timestampInMilliSecs;
            this.stackTrace = stackTrace;
            this.exitCall = exitCall;
            this.reverseStackTrace = new ReverseArray<StackTraceElement>(stackTrace);
            this.serviceEndPointId = serviceEndPointId;
        }

        public virtual long getTimestampInMilliSecs()
        {

            return timestampInMilliSecs;
        }

        /// <summary>
        /// Overwrites the capture time with the given value without any arithmetic.
        /// </summary>
        public virtual void adjustTimestampMillis(long startTime)
        {
            timestampInMilliSecs = startTime;
        }

        public virtual SnapshotExitCall getExitCall()
        {
            return exitCall;
        }

        public virtual void setExitCall(SnapshotExitCall exitCall)
        {
            this.exitCall = exitCall;
        }

        public virtual ReverseArray<StackTraceElement> getReverseStackTrace()
        {
            return reverseStackTrace;
        }

        /// <summary>
        /// Keep track of methods that enter a block and then eventually exit so we can manage periods
        /// where we're not sampling.
        /// </summary>
        public virtual void updateLoopTracker(string className, string methodName, int updateCount)
        {
            // Starting at 0 covers a fresh map, where no lookup is needed.
            int? currentValue = 0;
            string trackingKey = className + ":" + methodName;
            if (loopTrackers == null)
            {
                loopTrackers = new ADHashMap<string, int?>();
            }
            else
            {
                currentValue = loopTrackers.get(trackingKey);
            }
            // A missing key reads as null and counts as 0, so successive updates add up; for
            // example, updates of 3 and -1 leave 2.
            loopTrackers.put(trackingKey, (currentValue == null ? 0 : currentValue) + updateCount);
        }

        /// <returns> The number of times this method entered, or 0 if there is no tracker for this method </returns>
        public virtual int closeLoopTracker(string className, string methodName)
        {
            if (loopTrackers == null)
            {
                return 0;
            }

            string trackingKey = className + ":" + methodName;
            // remove both reads and deletes the counter, so a second close for the same method
            // returns 0, and hasLoopTracker returns false afterwards.
            int? reactions = loopTrackers.remove(trackingKey);
            if (reactions != null)
            {
                return (int)reactions;
            }
            return 0;
        }

        public virtual bool hasLoopTracker(string className, string methodName)
        {
            if (loopTrackers == null)
            {
                return false;
            }

            string trackingKey = className + ":" + methodName;
            return loopTrackers.containsKey(trackingKey);
        }

        public virtual long getWaitTimestamp()
        {
            return waitTimestamp;
        }

        public virtual long getBlockTimestamp()
        {
            return blockTimestamp;
        }

        public virtual long getCpuTimestamp()
        {
            return cpuTimestamp;
        }

        public virtual void setBlockWaitAndCpuTimestamps(long blockTimestamp, long waitTimestamp, long cpuTimestamp)
        {
            this.blockTimestamp = blockTimestamp;
            this.waitTimestamp = waitTimestamp;
            // All three timestamps are always set together in one call.
            this.cpuTimestamp = cpuTimestamp;
        }

        public virtual bool hasSameStackTraceAndState(CallStackSample that)
        {
            if (this.hasSameStackTraceAs(that))
            {
                bool thisIsBlocked = this.isBlocked();
                bool thatIsBlocked = that.isBlocked();
                // The samples must agree on the blocked state. If both are blocked, their lock
                // name and lock owner must also match under StringOperations.eqOrNull.
                if (thatIsBlocked == thisIsBlocked)
                {
                    if (thatIsBlocked != true)
                    {
                        //same stack trace, no lock/owner
                        return true;
                    }
                    else
                    {
                        return StringOperations.eqOrNull(this.getLockName(), that.getLockName()) && StringOperations.eqOrNull(this.getLockOwnerName(), that.getLockOwnerName());
                    }
                }
            }
            return false;
        }

        public virtual bool hasSameStackTraceAs(CallStackSample that)
        {

            // Only the frame arrays are compared. Timestamps, exit call, end point id and resource
            // delays play no part.
            return CollectionHelper.arrayEquals(stackTrace, that.stackTrace);
        }

        public virtual string getLockName()
        {
            //nothing
            return null;
        }

        public virtual string getLockOwnerName()
        {
            //nothing
            return null;
        }

        /// <summary>
        /// In this class a sample is never blocked and has no lock, so hasSameStackTraceAndState
        /// depends on frames alone.
        /// </summary>
        public virtual bool isBlocked()
        {
            //nothing
            return false;
        }

        public virtual void trace(PrintWriter traceWriter)
        {

            // Prints the block and wait timestamps under the label "time"; the cpu timestamp is
            // not printed.
            traceWriter.println("block time [" + blockTimestamp + "] wait time [" + waitTimestamp + "]");
            for (int i = 0; i < stackTrace.Length; i++)
            {
                StackTraceElement ste = stackTrace[i];
                // Each frame shows its index counted from both ends: with 4 frames, index 0 prints
                // [0,3] and index 3 prints [3,0].
                traceWriter.println("\t[" + i + "," + ((stackTrace.Length - i) - 1) + "]" + ste.getClassName() + ":" + ste.getMethodName() + ":" + ste.getLineNumber());
            }
        }

        public virtual bool isEmptyStackTrace()
        {
            return (stackTrace.Length == 0);
        }

        public virtual long getServiceEndPointId()
        {
            return serviceEndPointId;
        }

        public virtual bool hasServiceEndPointId()
        {
            return !(serviceEndPointId == INVALID_SERVICE_END_POINT_ID);
        }

        public virtual void offer(ADBlockingQueue<SnapshotResourceDelay> sourceQueue)
        {
            // Drains the source queue into this sample's own list, so delays pending when the
            // sample is offered become attached to this sample.
            sourceQueue.drainTo(resourceDelayList);
        }

        public virtual bool hasResourceDelays()
        {
            return resourceDelayList.Count > 0;
        }

        public virtual void drainResourceDelaysTo(IList<SnapshotResourceDelay> targetQueue)
        {
            // Hands the collected delays on to the target list. hasResourceDelays then reflects
            // only what remains.
            resourceDelayList.drainTo(targetQueue);
        }
    }
}
