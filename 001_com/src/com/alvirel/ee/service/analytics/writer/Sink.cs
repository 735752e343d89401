namespace com.alvirel.ee.service.analytics.writer
{
	using System;
	using System.Collections.Generic;
	using com.alvirel.ee.service.analytics.common;
	using com.alvirel.ee.util.csspecific.atomic;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.spi;
	using TimeUnit = AlviRel.Utils.TimeUnit;

	/// <summary>
	/// Takes encoded events from the writer master's queue in batches and writes them out. A sink
	/// keeps its send counters, the latency of its last write and its throughput over the
	/// collection interval. The stop marker in the queue tells the sink's task to end.
	/// </summary>
	public abstract class Sink
	{
		private readonly long inputPollMillis;
		private readonly ADBlockingQueue<byte[]> pendingWriteByteBuffers;
		private readonly byte[] asyncTaskStopPoisonInput;
		protected internal readonly Pool<byte[]> pool;
		private readonly long throughputCollectionIntervalMillis;
		private readonly Func<long> throughputCollectionIntervalClock;
		private long throughputIntervalStart;

		protected internal readonly IAgentAtomicLong numSentMessages = new AgentAtomicLongImpl();
		protected internal readonly IAgentAtomicLong numSendErrors = new AgentAtomicLongImpl();
		protected internal readonly IAgentAtomicLong latencyMillis = new AgentAtomicLongImpl();

		/// <summary>
		/// Messages sent since the throughput interval began; only the sink's task writes it.
		/// </summary>
		protected internal long throughputMessageCount;

		private volatile float throughputPerSecond;

		protected internal Sink(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, long throughputCollectionIntervalMillis, Func<long> throughputCollectionIntervalClock)
		{
			this.inputPollMillis = inputPollMillis;
			this.pendingWriteByteBuffers = pendingWriteByteBuffers;
			this.asyncTaskStopPoisonInput = asyncTaskStopPoisonInput;
			this.pool = pool;
			this.throughputCollectionIntervalMillis = throughputCollectionIntervalMillis;
			this.throughputCollectionIntervalClock = throughputCollectionIntervalClock;
			throughputIntervalStart = throughputCollectionIntervalClock();
		}

		/// <summary>
		/// Writes the batch and returns how many messages it held, 0 when the write was abandoned
		/// and -1 when the batch carried the stop marker.
		/// </summary>
		protected internal abstract long writeToOutput(IList<byte[]> sources);

		/// <summary>
		/// Releases what the sink still holds when its task ends.
		/// </summary>
		public virtual void close()
		{
		}

		internal byte[] getStopPoisonInput()
		{
			return asyncTaskStopPoisonInput;
		}

		public virtual long getNumSentMessages() => numSentMessages.get();

		public virtual long getNumSendErrors() => numSendErrors.get();

		public virtual long getLatencyMillis() => latencyMillis.get();

		public virtual float getThroughputPerSecond() => throughputPerSecond;

		/// <summary>
		/// Once the collection interval has passed, the messages counted in it give the throughput
		/// and a new interval starts.
		/// </summary>
		protected internal void computeThroughputAndReset()
		{
			long now = throughputCollectionIntervalClock();
			long elapsed = now - throughputIntervalStart;
			if (elapsed < throughputCollectionIntervalMillis || elapsed <= 0)
			{
				return;
			}

			throughputPerSecond = throughputMessageCount * 1000f / elapsed;
			throughputMessageCount = 0;
			throughputIntervalStart = now;
		}

		/// <summary>
		/// Fills the batch with up to maxCount queued messages, waiting up to the poll interval for
		/// the first when the queue is empty.
		/// </summary>
		internal int drainTo(IList<byte[]> batch, int maxCount)
		{
			int added = pendingWriteByteBuffers.drainTo(batch, maxCount);
			if (added > 0)
			{
				return added;
			}

			byte[] polled = pendingWriteByteBuffers.poll(inputPollMillis, TimeUnit.MILLISECONDS);
			if (polled == null)
			{
				return 0;
			}

			batch.Add(polled);
			return 1 + pendingWriteByteBuffers.drainTo(batch, maxCount - 1);
		}

		/// <summary>
		/// Puts back messages a stopped sink did not send, for another sink to take.
		/// </summary>
		internal void pushBack(IList<byte[]> batch)
		{
			foreach (var message in batch)
			{
				if (message != asyncTaskStopPoisonInput)
				{
					pendingWriteByteBuffers.offer(message);
				}
			}
			batch.Clear();
		}
	}
}
