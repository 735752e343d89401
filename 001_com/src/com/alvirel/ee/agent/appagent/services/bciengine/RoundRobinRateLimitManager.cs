using AlviRel.Log;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using Queue = AlviRel.Utils.Collections.Queue<int?>;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    /// <summary>
    /// Counts invocations per transformation id and suppresses once the threshold is reached. A
    /// scheduled reaper evicts one id per run in first-seen order, which lets its count start over.
    /// </summary>
    public class RoundRobinRateLimitManager : IRateLimitManager
    {
        public const string LOGGER_NAME = "com.alvirel.bci.RoundRobinRateLimitManager";
        private static readonly ILogger logger = new LazyLogger(LOGGER_NAME);

        /// <summary>
        /// int? keys keep the map and queue types aligned. Callers box the int id.
        /// </summary>
        private readonly ADConcurrentHashMap<int?, IAgentAtomicInteger> transformationIdToInvocation;
        private readonly Queue idQueue;
        private IAgentScheduledExecutorService scheduler;
        protected internal IAgentScheduledFuture future;

        private int reapingIntervalInSeconds;
        private int numberOfInvocationsTillSuppression;

        public RoundRobinRateLimitManager(int reapingIntervalInSeconds,
            int numberOfInvocationsTillSuppression) : this(
            new ADConcurrentHashMap<int?, IAgentAtomicInteger>(),
            (Queue)new ADConcurrentLinkedQueue<int?>(), reapingIntervalInSeconds,
            numberOfInvocationsTillSuppression)
        {
        }

        protected internal RoundRobinRateLimitManager(
            ADConcurrentHashMap<int?, IAgentAtomicInteger> transformationIdToInvocation,
            Queue idQueue, int reapingIntervalInSeconds, int numberOfInvocationsTillSuppression)
        {
            this.transformationIdToInvocation = transformationIdToInvocation;
            this.idQueue = idQueue;
            this.reapingIntervalInSeconds = reapingIntervalInSeconds;
            this.numberOfInvocationsTillSuppression = numberOfInvocationsTillSuppression;
        }


        /// <summary>
        /// Check whether the transformationId is rate-limited or not.
        /// <para/>
        /// Update the counter and decide whether the method call should be suppressed: i.e
        /// setting eventType and calling the actual execute method.
        /// </summary>
        /// <para/>
        /// The counter should be updated regardless of whether the config has been updated.
        /// Otherwise if the config is updated the counter update can be skipped,
        /// which can lead to continuous suppression.
        /// <param name="transformationId">the id for the transformation that represents a host method and a specific ContentCapturePoint</param>
        public virtual bool isRateLimited(int transformationId)
        {
            // Fast path is a plain get, and putIfAbsent is reached only on a miss.
            var invocation = transformationIdToInvocation.get(transformationId);
            if (invocation == null)
            {
                // putIfAbsent returns null only to the thread whose entry was stored. A racing
                // thread gets the winner's counter and falls through to increment it.
                invocation =
                    transformationIdToInvocation.putIfAbsent(transformationId,
                        new AgentAtomicIntegerImpl(0));

                if (invocation == null)
                {
                    //this is the first time the transformation id is being put into the invocation map
                    idQueue.add(transformationId);

                    if (getLogger().IsDebugEnabled)
                        getLogger().Debug(
                            $"Transformation id {transformationId} is not yet in the invocation map, put new entry into map, and will not rate limit");
                    // The first call is never limited and is not counted, since the counter starts
                    // at 0. With a threshold of 3, calls 1 to 3 pass and call 4 onward is
                    // suppressed.
                    return false;
                }
            }

            // A threshold of 0 or 1 still lets the first two calls through, because the first call
            // skips the increment.
            if (invocation.incrementAndGet() < numberOfInvocationsTillSuppression)
            {
                if (getLogger().IsDebugEnabled)
                    getLogger().Debug(
                        $"Number of times for transformation id {transformationId} is less than to threshold of {numberOfInvocationsTillSuppression}, so will not rate limit");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancel the previous scheduled task, clear both hash map and queue, and reset the schedule.
        /// </summary>
        public virtual void reset()
        {
            if (scheduler == null)
            {
                getLogger().Error(
                    "Scheduler has not been set, so cannot reset scheduled reaper task.");
                return;
            }

            if (future != null)
            {
                // Passing true may interrupt a reaper run in progress, before the map and queue
                // are cleared.
                future.cancel(true);
            }

            transformationIdToInvocation.clear();
            idQueue.clear();
            // Uses the current interval, so a setReapingIntervalInSeconds change takes effect only
            // on the next reset.
            future = scheduler.scheduleWithFixedDelay(
                new MapReaperTask(this, idQueue, transformationIdToInvocation),
                reapingIntervalInSeconds, reapingIntervalInSeconds, AgentTimeUnit.SECONDS);

            getLogger()
                .Info(
                    $"Rescheduled reaper task instrumentation with delay {reapingIntervalInSeconds}");
        }

        /// <summary>
        /// Attempt to stop the future task from running if it hasn't run yet.
        /// </summary>
        public virtual void stop()
        {
            if (future != null)
            {
                // Passing false lets a run in progress finish. The map is left as it is.
                future.cancel(false);
                getLogger().Info("Cancelled reaper scheduled task.");
            }
            else
            {
                getLogger().Info("Cannot stop reaper scheduled task because it has not started.");
            }
        }

        /// <summary>
        /// Must be set before reset method is called.
        /// </summary>
        public virtual void setScheduler(IAgentScheduledExecutorService scheduler)
        {
            this.scheduler = scheduler;
        }

        /// <summary>
        /// Setter to update reapingIntervalInSeconds on the object based on new config
        /// </summary>
        public virtual void setReapingIntervalInSeconds(int reapingIntervalInSeconds)
        {
            // Read only in reset. The running schedule keeps its old interval.
            this.reapingIntervalInSeconds = reapingIntervalInSeconds;
        }

        /// <summary>
        /// Setter to update numberOfInvocationsTillSuppression on the object based on new config
        /// </summary>
        public virtual void setNumberOfInvocationsTillSuppression(
            int numberOfInvocationsTillSuppression)
        {
            // Read on every isRateLimited call, so the change applies immediately to counters that
            // already exist.
            this.numberOfInvocationsTillSuppression = numberOfInvocationsTillSuppression;
        }

        public virtual ILogger getLogger()
        {
            return logger;
        }

        /// <summary>
        /// The MapReaper task removes the oldest transformation id from the map on each run.
        /// This prevents the Map from growing indefinitely.
        /// </summary>
        protected internal class MapReaperTask : IAgentRunnable
        {
            private readonly ADConcurrentHashMap<int?, IAgentAtomicInteger>
                transformationIdToInvocation;
            private readonly Queue idQueue;
            private RoundRobinRateLimitManager parent;

            public MapReaperTask(RoundRobinRateLimitManager parent, Queue idQueue,
                ADConcurrentHashMap<int?, IAgentAtomicInteger> transformationIdToInvocation)
            {
                this.parent = parent;
                this.idQueue = idQueue;
                this.transformationIdToInvocation = transformationIdToInvocation;
            }

            public virtual void run()
            {
                // Removes the oldest id. An id seen again after removal is re-added to both map
                // and queue as new.
                var removeId = idQueue.poll();
                if (removeId == null)
                {
                    parent.getLogger().Trace("Queue is empty, nothing to remove.");
                    return;
                }

                // A reset between the poll and this remove can drop a freshly recreated entry.
                // That only restarts its count.
                transformationIdToInvocation.remove(removeId);

                if (parent.getLogger().IsDebugEnabled)
                {
                    parent.getLogger().Debug(
                        $"Removed transformation id {removeId} from the transformation id to invocation map");
                }
            }
        }
    }
}
