using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Segments made from finished snapshots whose gatherer data is still to be added. The data is
	/// added on the reporter's thread, not on the request thread that finished the snapshot.
	/// </summary>
	public class PendingRSDQueue
	{
		private readonly RequestSegmentDataProcessor rsdProcessor;
		private readonly ADConcurrentLinkedQueue<KeyValuePair<RequestSegmentData, CurrentSegmentData>> pending = new ADConcurrentLinkedQueue<KeyValuePair<RequestSegmentData, CurrentSegmentData>>();

		public PendingRSDQueue(RequestSegmentDataProcessor rsdProcessor)
		{
			this.rsdProcessor = rsdProcessor;
		}

		public virtual void add(RequestSegmentData rsd, CurrentSegmentData csd)
		{
			pending.offer(new KeyValuePair<RequestSegmentData, CurrentSegmentData>(rsd, csd));
		}

		/// <summary>
		/// Completes every pending segment and moves it, in arrival order, to the target.
		/// </summary>
		public virtual int processAll(ICollection<RequestSegmentData> target)
		{
			int count = 0;
			while (true)
			{
				KeyValuePair<RequestSegmentData, CurrentSegmentData> entry = pending.poll();
				if (entry.Key == null)
				{
					return count;
				}
				rsdProcessor.addDataFromGatherers(entry.Key, entry.Value);
				target.Add(entry.Key);
				count++;
			}
		}

		public virtual int size()
		{
			return pending.size();
		}

		public virtual void clear()
		{
			pending.clear();
		}
	}
}
