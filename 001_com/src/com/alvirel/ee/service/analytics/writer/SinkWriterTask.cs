using System;
using System.Collections.Generic;
using System.Threading;

namespace com.alvirel.ee.service.analytics.writer
{
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Runs one sink: takes batches of at most sendBatchMax messages from the queue and writes
	/// them until the stop marker is taken. The messages taken with the marker are still written.
	/// </summary>
	public class SinkWriterTask : IAgentRunnable
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.SinkWriterTask");

		private readonly Sink sink;
		private readonly int sendBatchMax;

		public SinkWriterTask(Sink sink, int sendBatchMax)
		{
			this.sink = sink;
			this.sendBatchMax = sendBatchMax < 1 ? 1 : sendBatchMax;
		}

		public virtual Sink getSink()
		{
			return sink;
		}

		public virtual void run()
		{
			IList<byte[]> batch = new List<byte[]>(sendBatchMax);
			bool stop = false;
			try
			{
				while (!stop)
				{
					sink.drainTo(batch, sendBatchMax - batch.Count);
					int poisonIndex = indexOfStopMarker(batch);
					if (poisonIndex >= 0)
					{
						batch.RemoveAt(poisonIndex);
						stop = true;
						// Each task takes one stop marker; the others are left for the other tasks.
						while ((poisonIndex = indexOfStopMarker(batch)) >= 0)
						{
							batch.RemoveAt(poisonIndex);
							sink.pendingWriteByteBuffers.offer(sink.asyncTaskStopPoisonInput);
						}
					}
					if (batch.Count == 0)
					{
						continue;
					}
					long written;
					try
					{
						written = sink.writeToOutput(batch);
					}
					catch (Exception e) when (!(e is ThreadInterruptedException || e is ThreadAbortException))
					{
						Log.Warn(e, "Dropping a batch of analytics messages that could not be sent");
						dropBatch(batch);
						continue;
					}
					// The sink gave up (or was interrupted): what it did not send goes back to the
					// queue for the next round, unless the task is stopping.
					if (written == 0 && batch.Count > 0)
					{
						if (stop)
						{
							dropBatch(batch);
						}
						else
						{
							sink.pushBack(batch);
						}
					}
					batch.Clear();
				}
			}
			catch (ThreadInterruptedException)
			{
				Log.Info("Sink writer task was interrupted");
			}
			finally
			{
				sink.close();
			}
		}

		private int indexOfStopMarker(IList<byte[]> batch)
		{
			for (int i = 0; i < batch.Count; i++)
			{
				if (batch[i] == sink.asyncTaskStopPoisonInput)
				{
					return i;
				}
			}
			return -1;
		}

		private void dropBatch(IList<byte[]> batch)
		{
			foreach (byte[] msg in batch)
			{
				sink.pool.resetAndReturn(msg);
			}
			batch.Clear();
		}
	}
}
