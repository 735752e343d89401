/*
 * Base for writers that take buffer arrays from a shared pending queue and send them through
 * writeToOutput. drainTo fills a caller's batch from the queue, waiting at most once per call and
 * for up to inputPollMillis when nothing is ready. pushBack returns an unsent batch to the queue
 * and empties the list. The sent and error counters are created here and exposed through getters.
 */
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using Mono.Cecil.PE;
using System.Collections.Generic;

namespace com.alvirel.ee.service.analytics.writer
{
	public abstract class Sink
	{
		internal const int NOT_SET = -1;

		internal readonly long inputPollMillis;

		internal readonly na<ByteBuffer[]> pendingWriteByteBuffers;

		internal readonly ByteBuffer[] asyncTaskStopPoisonInput;

		internal readonly Pool<ByteBuffer[]> pool;
		internal readonly cl numSentMessages;
		internal readonly cl numSendErrors;

		protected internal abstract long writeToOutput(IList<ByteBuffer[]> sources);

		protected internal Sink(long inputPollMillis, na<ByteBuffer[]> pendingWriteByteBuffers, ByteBuffer[] asyncTaskStopPoisonInput, Pool<ByteBuffer[]> pool)
		{
			this.inputPollMillis = inputPollMillis;
			this.pendingWriteByteBuffers = pendingWriteByteBuffers;
			this.asyncTaskStopPoisonInput = asyncTaskStopPoisonInput;
			this.pool = pool;

			numSentMessages = new ds();
			numSendErrors = new ds();
		}

		internal ByteBuffer[] getStopPoisonInput() { 
			return asyncTaskStopPoisonInput;
		}

		public virtual cl getNumSentMessages()
		{
			return numSentMessages;
		}

		public virtual cl getNumSendErrors()
		{
			return numSendErrors;
		}

		/// <summary>
		/// Returns how many arrays were appended. Example with maxCount 16: a first bulk take of 5
		/// leaves 11, so the loop runs again. If the next take adds 0, it polls once, adds 0 or 1,
		/// and returns 5 or 6.
		/// </summary>
		internal int drainTo(IList<ByteBuffer[]> batch, int maxCount)
		{
			int remaining = maxCount;
			bool polled = false;
			while (true)
			{
				int added = pendingWriteByteBuffers.l(batch, remaining);
				if (added == 0)
				{
					object polledItem = pendingWriteByteBuffers.q(inputPollMillis, cd.o);
					polled = true;
					// A poll result that is not a buffer array, such as nothing arriving in time,
					// adds nothing and still ends the loop.
					if (polledItem is ByteBuffer[])
					{
						batch.Add((ByteBuffer[])polledItem);
						added = 1;
					}
				}
				remaining -= added;
				if (remaining <= 0 || polled)
				{
					return maxCount - remaining;
				}
			}
		}

		internal virtual void pushBack(IList<ByteBuffer[]> batch)
		{
			pendingWriteByteBuffers.vp<ByteBuffer[]>(batch);
			// Clearing lets the caller reuse the same list for the next drainTo without sending
			// these items twice.
			batch.Clear();
		}

		internal virtual void cleanup()
		{
		}
	}
}
