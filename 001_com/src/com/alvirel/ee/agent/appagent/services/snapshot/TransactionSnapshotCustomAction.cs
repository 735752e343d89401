/*
 * Pauses and resumes transaction snapshot collection when a bounded collection fills up; the
 * raise-barrier log message attributes this to the scheduler's task queue. The base custom action
 * receives the scheduler, the event and config services, and the pause and un-pause descriptions,
 * and it calls raiseBarrier, isSafeToLowerBarrier and lowerBarrier. Those three methods only log
 * and set the snapshot service's capacity-reached flag, so pausing and resuming depend entirely on
 * the snapshot service honouring that flag.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.collections.bounded;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
    public class TransactionSnapshotCustomAction : AAppAgentCustomAction
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.TransactionSnapshotCustomAction");
        private const string RAISE_BARRIER_DESCRIPTION = "Pause Transaction Snapshot";
        private const string LOWER_BARRIER_DESCRIPTION = "Un-pause Transaction Snapshot";
        /// <summary>
        /// The size must fall below this fraction of the upper limit before snapshots resume; with
        /// an upper limit of 1000, the size must drop below 800.
        /// </summary>
        private const double SAFE_PERCENTAGE = 0.8;
        private readonly string name;

        private ITransactionSnapshotService txSnapshotService;

        protected internal override ILogger getLogger()
        {
            return logger;
        }

        public TransactionSnapshotCustomAction(
                string name,
                IAgentScheduledExecutorService scheduler,
                IEventGenerationService eventService,
                IConfigManager configManager,
                ITransactionSnapshotService transactionSnapshotService) : base(
                eventService,
                scheduler,
                configManager,
                RAISE_BARRIER_DESCRIPTION,
                LOWER_BARRIER_DESCRIPTION)
        {
            this.name = name;
            txSnapshotService = transactionSnapshotService;
        }

        protected internal override void raiseBarrier(IBoundedCollection collection)
        {
            getLogger().Debug("Transaction Snapshot will be paused due scheduler's task queue capacity reached.");
            txSnapshotService.setIsCapacityReached(true);
        }

        /// <summary>
        /// Because the comparison is strict, a size of exactly 80 percent of the limit keeps the
        /// barrier up.
        /// </summary>
        protected internal override bool isSafeToLowerBarrier(IBoundedCollection collection)
        {
            return collection.getCurrentSize() < SAFE_PERCENTAGE * collection.getBoundsEnforcer().getUpperLimit();
        }

        protected internal override void lowerBarrier(IBoundedCollection collection)
        {
            // The name passed to the constructor labels the message, and the int cast prints the
            // threshold as 80.
            getLogger().Debug($"{name}'s current size has dropped below {(int)(SAFE_PERCENTAGE * 100)}% of the barrier");
            txSnapshotService.setIsCapacityReached(false);
        }
    }
}
