using System;
using System.Collections.Generic;

namespace com.alvirel.ee.service.analytics.writer
{
	using com.alvirel.ee.service.analytics.common;
	using com.alvirel.ee.util.csspecific.collections;
	using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
	using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
	using TimeUnit = AlviRel.Utils.TimeUnit;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// One output of the writer master: takes the serialized events from the shared queue in
	/// batches and writes them out. Counts sent messages and send errors, keeps the latency of the
	/// last successful write and the throughput of the last collection interval.
	/// </summary>
	public abstract class Sink : SinkMBean
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.Sink");

		internal readonly long inputPollMillis;
		internal readonly ADBlockingQueue<byte[]> pendingWriteByteBuffers;

		/// <summary>
		/// Marker that stops the sending task when it is taken from the queue; compared by
		/// reference.
		/// </summary>
		internal readonly byte[] asyncTaskStopPoisonInput;

		internal readonly Pool<byte[]> pool;
		internal readonly IAgentAtomicLong numSentMessages = new AgentAtomicLongImpl();
		internal readonly IAgentAtomicLong numSendErrors = new AgentAtomicLongImpl();
		protected internal readonly IAgentAtomicLong latencyMillis = new AgentAtomicLongImpl();

		/// <summary>
		/// Messages written since the current throughput interval began; the subclasses add to it
		/// on each successful write.
		/// </summary>
		protected internal long throughputMessageCount;

		private readonly long throughputCollectionIntervalMillis;
		private readonly Func<long> throughputCollectionIntervalClock;
		private long throughputIntervalStartMillis;
		private double throughputPerSecond;

		protected internal Sink(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, long throughputCollectionIntervalMillis, Func<long> throughputCollectionIntervalClock)
		{
			this.inputPollMillis = inputPollMillis;
			this.pendingWriteByteBuffers = pendingWriteByteBuffers;
			this.asyncTaskStopPoisonInput = asyncTaskStopPoisonInput;
			this.pool = pool;
			this.throughputCollectionIntervalMillis = throughputCollectionIntervalMillis;
			this.throughputCollectionIntervalClock = throughputCollectionIntervalClock;
			this.throughputIntervalStartMillis = throughputCollectionIntervalClock();
		}

		/// <summary>
		/// Writes the batch and returns the number of messages written, -1 when the batch holds
		/// the stop marker, or 0 when the write gave up. Messages that were not sent stay in the
		/// list.
		/// </summary>
		protected internal abstract long writeToOutput(IList<byte[]> sources);

		public virtual void close()
		{
		}

		/// <summary>
		/// Once the collection interval has passed, turns the messages counted in it into a rate
		/// per second and starts a new interval.
		/// </summary>
		protected internal virtual void computeThroughputAndReset()
		{
			long now = throughputCollectionIntervalClock();
			long elapsed = now - throughputIntervalStartMillis;
			if (elapsed < throughputCollectionIntervalMillis || elapsed <= 0)
			{
				return;
			}
			throughputPerSecond = throughputMessageCount * 1000.0 / elapsed;
			throughputMessageCount = 0;
			throughputIntervalStartMillis = now;
			if (Log.IsDebugEnabled)
			{
				Log.Debug($"Sink throughput [{throughputPerSecond}] messages per second over the last [{elapsed}] ms");
			}
		}

		/// <summary>
		/// Fills batch with up to maxCount messages and returns how many were added. Waits at most
		/// one poll of inputPollMillis, and only while the queue is empty.
		/// </summary>
		internal virtual int drainTo(IList<byte[]> batch, int maxCount)
		{
			int added = pendingWriteByteBuffers.drainTo(batch, maxCount);
			if (added == 0)
			{
				byte[] polled = pendingWriteByteBuffers.poll(inputPollMillis, TimeUnit.MILLISECONDS);
				if (polled != null)
				{
					batch.Add(polled);
					added = 1;
				}
			}
			return added;
		}

		/// <summary>
		/// Returns unsent messages to the queue and empties the batch, so they are sent once.
		/// </summary>
		internal virtual void pushBack(IList<byte[]> batch)
		{
			foreach (byte[] msg in batch)
			{
				pendingWriteByteBuffers.offer(msg);
			}
			batch.Clear();
		}

		public virtual long getNumSentMessages()
		{
			return numSentMessages.get();
		}

		public virtual long getNumSendErrors()
		{
			return numSendErrors.get();
		}

		public virtual double getLatencyMillis()
		{
			return latencyMillis.get();
		}
	}
}
