using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.atomic;

using AlviRel.Log;

using System;

    namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{


	public class LocalSegmentContext : CurrentTransactionContext
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.segment.LocalSegmentContext");

		private readonly LocalSegmentContext parentSegment;

		private readonly ServerTransaction serverTransaction;

		private readonly AgentAtomicBooleanImpl deactivated;

		internal LocalSegmentContext(ServerTransaction serverTransaction) : base(serverTransaction.getBusinessTransaction())
		{
			parentSegment = null;
			this.serverTransaction = serverTransaction;
			deactivated = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);
			// Root segments register themselves as the transaction's origin; child segments do
			// not.
			serverTransaction.bindOriginSegment(this);
		}

		internal LocalSegmentContext(ServerTransaction serverTransaction, System.Threading.Thread targetThread, ITransactionMonitor txMonitor, IAgentProperties agentProperties): base(serverTransaction.getBusinessTransaction(), targetThread, txMonitor, agentProperties)
		{
			parentSegment = null;
			this.serverTransaction = serverTransaction;
			deactivated = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);
			serverTransaction.bindOriginSegment(this);
		}

		internal LocalSegmentContext(LocalSegmentContext parent, AgentBusinessTransaction abt) : base(abt)
		{
			parentSegment = parent;
			// A child shares its parent's server transaction, so errors and snapshots of the whole
			// tree go to one place.
			serverTransaction = parentSegment.serverTransaction;
			deactivated = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);
		}

		internal virtual LocalSegmentContext getParent()
		{
			return parentSegment;
		}

		public override SnapshotCluster provideSnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler)
		{
			return txn().provideSnapshotCluster(snapshotPolicyHandler);
		}

		/// <summary>
		/// Technically we don't have termination until it all ends due to exit/suspend the caller.
		/// However, we do have stop points when no further instrumentation is expected -- when an AT is killed or we report its StoppedEvent.
		/// Use this to probe for the segment undergoing end/kill while another thread is starting a detached segment.
		/// </summary>
		/// <returns> boolean if the segment is alive and you should still try to do stuff with it </returns>
		internal virtual bool obtainPermissionToTerminate()
		{
			// Only the first caller flips the flag from false to true, so exactly one thread wins
			// permission to end or kill this segment; every later call returns false.
			return deactivated.compareAndSet(false, true);
		}

		public ServerTransaction txn()
		{
			return serverTransaction;
		}

		/// <summary>
		/// Deap and diagnose snapshotting above the threshold elapsed time when an asynchronous monitor is stuck. </summary>
		public virtual void diagnoseTxn()
		{
			txn().diagnose();
		}

        public virtual void killSegment(string abortMessage, long elapsedTime, ISegmentManager manager)
        {
            // Reads the flag without claiming it, so a kill racing with
            // obtainPermissionToTerminate can still go ahead; elapsed time is cast to int and
            // truncates past int range.
            if (!deactivated.get())
            {
                setTotalTime((int) elapsedTime);
                // Marks the segment ended so reportLocalSegment will later report it instead of
                // logging an error.
                segmentEnded = true;
                manager.abortSegment(this, abortMessage);
            } else
            {
                logger.Info($"Ignoring an attempt to kill inactive segment for {txn()}");
            }
        }

		protected internal override bool reportErrorForTransaction(IErrorObject error)
		{
			// The all-errors setting is read fresh on each error and may be null when unset.
			TransactionSnapshotProperty.Config3WayValue? enable = txMonitor.isEnableAllRSDErrorProp();
			return txn().acceptError(enable, this, error);
		}

		/// <summary>
		/// Segment reporting does not happen at segment end; it is done through reportLocalSegment() once the segment has ended.
		/// </summary>
		public override void reportSegmentUnlessInExecutorMode()
		{
			logger.Trace("Skipping segment reporting at segment end");
		}

		public virtual void reportLocalSegment()
		{
			// Reporting before the segment has ended is refused and only logged.
			if (segmentEnded)
			{
				doReportSegment();
			}
			else
			{
				logger.Error("Attempting to report a segment before it ended");
			}
		}

		public override string ToString()
		{
			// Reuses the base text and swaps only the type name.
			return base.ToString().Replace("CurrentTransactionContext", "LocalSegmentContext");
		}

	}

}
