using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Finished snapshots waiting to be turned into request segments. Request threads only queue
	/// them; the reporter's thread moves them to the segment queue. Nothing is queued while the
	/// agent has stopped reporting data.
	/// </summary>
	public class SnapshotQueue
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.SnapshotQueue");

		private readonly IConfigurationChannel configChannel;
		private readonly RequestSegmentDataQueue rsdQueue;
		private readonly ADConcurrentLinkedQueue<Snapshot> snapshots = new ADConcurrentLinkedQueue<Snapshot>();

		public SnapshotQueue(IConfigurationChannel configChannel, RequestSegmentDataQueue rsdQueue)
		{
			this.configChannel = configChannel;
			this.rsdQueue = rsdQueue;
		}

		public virtual bool add(Snapshot snapshot)
		{
			if (configChannel.isStopReportingData())
			{
				return false;
			}
			return snapshots.offer(snapshot);
		}

		/// <summary>
		/// Moves every queued snapshot to the segment queue and returns how many it took.
		/// </summary>
		public virtual int processAll()
		{
			int accepted = 0;
			Snapshot snapshot;
			while ((snapshot = snapshots.poll()) != null)
			{
				if (rsdQueue.add(snapshot))
				{
					accepted++;
				}
				else
				{
					logger.Debug($"Segment queue refused {snapshot}");
				}
			}
			return accepted;
		}

		public virtual int size()
		{
			return snapshots.size();
		}

		public virtual void clear()
		{
			snapshots.clear();
		}
	}
}
