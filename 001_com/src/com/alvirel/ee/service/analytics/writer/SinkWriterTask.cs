namespace com.alvirel.ee.service.analytics.writer
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using com.alvirel.ee.util.csspecific.threads;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Runs one sink: takes batches of up to batchMax queued messages and writes them, until the
	/// stop marker arrives or the task is stopped. A batch the sink could not write is put back
	/// for the next round.
	/// </summary>
	public class SinkWriterTask : IAgentRunnable
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.SinkWriterTask");

		private readonly Sink sink;
		private readonly int batchMax;
		private volatile bool stopped;
		private volatile bool running;

		public SinkWriterTask(Sink sink, int batchMax)
		{
			this.sink = sink;
			this.batchMax = batchMax;
		}

		public virtual Sink getSink()
		{
			return sink;
		}

		public virtual bool isRunning()
		{
			return running;
		}

		/// <summary>
		/// The task ends after its current batch.
		/// </summary>
		public virtual void stop()
		{
			stopped = true;
		}

		public virtual void run()
		{
			running = true;
			var batch = new List<byte[]>(batchMax);
			try
			{
				while (!stopped)
				{
					if (sink.drainTo(batch, batchMax) == 0)
					{
						continue;
					}

					bool stopMarkerSeen = batch.Remove(sink.getStopPoisonInput());
					if (batch.Count > 0 && sink.writeToOutput(batch) == 0)
					{
						sink.pushBack(batch);
					}
					batch.Clear();

					if (stopMarkerSeen)
					{
						break;
					}
				}
			}
			catch (ThreadInterruptedException)
			{
				Log.Debug("Sink writer task interrupted");
			}
			catch (Exception e)
			{
				Log.Warn(e, "Sink writer task stopped by an error");
			}
			finally
			{
				running = false;
				sink.pushBack(batch);
				sink.close();
			}
		}
	}
}
