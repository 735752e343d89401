namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
	using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;

	/// <summary>
	/// Lock-free ring buffer of metric values and their aggregators
	/// </summary>
	internal class BackgroundTransactionDataReporterQueue
	{
		/// <summary>
		/// Log the debug in queue implementation
		/// </summary>
		internal static ILogger logger = new LazyLogger("com.alvirel.tm.BackgroundTransactionDataReporterQueue");

		/// <summary>
		/// Contains the data items
		/// </summary>
		private readonly QueueEntry[] queue;

		/// <summary>
		/// The size of the queue in entries
		/// </summary>
		private int size;

		/// <summary>
		/// Used for giving the next write slot
		/// </summary>
		private readonly IAgentAtomicLong nextWrite = new AgentAtomicLongImpl(-1);

		/// <summary>
		/// Evaluates the next slot to read
		/// </summary>
		private IAgentAtomicLong nextRead = new AgentAtomicLongImpl(-1);

		/// <summary>
		/// Shortcut mask to determine the append slot for the array
		/// </summary>
		private readonly long mask;

		/// <summary>
		/// Number of writers currently waiting for a free slot
		/// </summary>
		private int numWaiting = 0;

		/// <summary>
		/// The size is constructed in powers of two
		/// </summary>
		/// <param name="size"> </param>
		internal BackgroundTransactionDataReporterQueue(int size)
		{
			// Rounds the requested size up to a power of two, never below 8, so that masking can
			// replace a modulo; for example, a request of 20 gives 32 and a mask of 31.
			this.size = 8; // minimum size
			while (this.size < size)
			{
				this.size = this.size << 1;
			}
			this.mask = this.size - 1;
			queue = new QueueEntry[this.size];
			for (int i = 0; i < this.size; i++)
			{
				queue[i] = new QueueEntry();
			}
		}

		/// <summary>
		/// Sets a value on the queue
		/// </summary>
		/// <param name="value"> the value to set </param>
		/// <returns> true if the writer had to wait for a free slot </returns>
		internal virtual bool set(long value, IMetricAggregator metricAggregator)
		{
			bool blocked = false;
			try
			{
				long nextSlot = getNextWriteSlot();
				long readMarker = nextRead.get();
				int diff = determineWriteAheadOfRead(nextSlot, readMarker);
				// The writer has already claimed its sequence number, so while it is more than one
				// full lap ahead of the reader it waits and re-reads the reader position instead
				// of overwriting an undrained slot.
				while (diff > size)
				{
					blocked = true;
					waitForFreeSlots();
					readMarker = nextRead.get();
					diff = determineWriteAheadOfRead(nextSlot, readMarker);
				}
				int idx = getArraySlot(nextSlot);
				queue[idx].metricValue = value;
				queue[idx].aggregator = metricAggregator;
				// The sequence is published after the value and aggregator are written, because
				// the reader checks it to decide that the entry is complete.
				queue[idx].sequence.set(nextSlot);
			}
			catch (Exception e)
			{
				logger.Error(e, "Unable to add metric data to background queue");
			}
			return blocked;
		}

		private int determineWriteAheadOfRead(long writeCount, long readCount)
		{
			// Both counters start at -1 and wrap from long.MaxValue to 0, not to a negative
			// number, so a non-positive difference is treated as a wrap; for example, a write at 2
			// and a read at long.MaxValue give 3.
			int diff = (int)(writeCount - readCount);
			if (diff <= 0)
			{
				diff = (int)((long.MaxValue - readCount) + writeCount + 1);
			}
			return diff;
		}

		private long getNextWriteSlot()
		{
			long nextSlot;
			long current;
			do
			{
				current = nextWrite.get();
				// Wraps to 0 instead of overflowing into negative numbers, which keeps the
				// counters non-negative once they are in use.
				if (current == long.MaxValue)
				{
					nextSlot = 0;
				}
				else
				{
					nextSlot = current + 1;
				}
			} while (!nextWrite.compareAndSet(current, nextSlot));
			return nextSlot;
		}

		private int getArraySlot(long writeSeqNum)
		{
			return (int)(writeSeqNum & mask);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void waitForFreeSlots()
		{
			try
			{
				++numWaiting;
				// Waits with a 100 ms timeout, so a writer re-checks the reader position even if
				// it misses a pulse.
				Monitor.Wait(this, 100);
			}
			finally
			{
				--numWaiting;
			}
		}

		internal virtual void drainInto(long[] drainMetricValuesArray, IMetricAggregator[] drainMetricAggregatorArray)
		{
			long readMarker = nextRead.get();
			for (int i = 0; i < drainMetricValuesArray.Length; ++i)
			{
				// When the reader has caught up with the last claimed write, the queue is empty.
				if (nextWrite.get() == readMarker)
				{
					break;
				}
				if (readMarker == long.MaxValue)
				{
					readMarker = 0;
				}
				else
				{
					readMarker++;
				}
				int idx = getArraySlot(readMarker);
				// The slot has been claimed but not yet published, so the drain stops here to keep
				// entries in order; whatever remains is picked up on a later drain.
				if (queue[idx].sequence.get() != readMarker)
				{
					break;
				}
				drainMetricValuesArray[i] = queue[idx].metricValue;
				drainMetricAggregatorArray[i] = queue[idx].aggregator;
				// The read position advances one entry at a time, so blocked writers can see the
				// freed slot right away.
				nextRead.set(readMarker);
				wakeUpWaiters();
			}
		}

		internal virtual int getQueueSize()
		{
			return size;
		}

		/// <summary>
		/// Number of events aside from read count
		/// </summary>
		/// <returns> Returns the current number of elements in the queue </returns>
		internal virtual int getNumUsed()
		{
			long writeCount = nextWrite.get();
			return determineWriteAheadOfRead(writeCount, nextRead.get());
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void wakeUpWaiters()
		{
			if (numWaiting > 0)
			{
				Monitor.PulseAll(this);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal virtual void purgeData()
		{
			// Reset only when no writer is blocked, because a blocked writer holds a sequence
			// number that is based on the old counters.
			if (numWaiting == 0)
			{
				nextWrite.set(-1);
				nextRead.set(-1);
			}
		}

		private class QueueEntry
		{
			internal long metricValue;
			internal IMetricAggregator aggregator;
			internal IAgentAtomicLong sequence;
			internal QueueEntry()
			{
				sequence = new AgentAtomicLongImpl(-1);
			}
		}
	}
}
