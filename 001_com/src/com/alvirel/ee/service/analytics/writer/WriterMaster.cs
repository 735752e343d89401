namespace com.alvirel.ee.service.analytics.writer
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Threading;
	using com.alvirel.ee.service.analytics.common;
	using com.alvirel.ee.util.csspecific.atomic;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.spi;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Collects encoded analytics events and has a set of sink writer tasks send them. Workspaces
	/// flush their text here; it is encoded as UTF-8 and queued, or dropped when it is too large
	/// or the queue is full. Each sink writer task runs on a background thread; its reference
	/// tells the collectors whether any sink is running.
	/// </summary>
	public abstract class WriterMaster : WriterMasterMBean
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.WriterMaster");

		private readonly WriterParameters parameters;
		private readonly SinkParameters sinkParameters;
		private readonly ADBlockingQueue<byte[]> pendingWriteByteBuffers;
		private readonly byte[] asyncTaskStopPoisonInput = new byte[0];
		private readonly Pool<byte[]> pool = new ClearingPool();
		private readonly IAgentAtomicLong numDroppedMsgsQueueFull = new AgentAtomicLongImpl();
		private readonly IAgentAtomicLong numDroppedMsgsSizeExceeded = new AgentAtomicLongImpl();
		private readonly IAgentAtomicLong numDroppedMessages = new AgentAtomicLongImpl();
		private readonly List<SinkWriterTask> sinkWriterTasks = new List<SinkWriterTask>();
		private readonly List<IAgentScheduledFuture> sinkWriterTaskRefs = new List<IAgentScheduledFuture>();

		protected WriterMaster(WriterParameters parameters, SinkParameters sinkParameters)
		{
			this.parameters = parameters;
			this.sinkParameters = sinkParameters;
			pendingWriteByteBuffers = new ADArrayBlockingQueue<byte[]>(isAgentlessEnabled()
				? parameters.getAgentlessMaxUnflushedInputsInQ()
				: parameters.getMaxUnflushedInputsInQ());
		}

		protected internal abstract SinkWriterTask getNewSinkWriterTask(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, SinkParameters sinkParameters, IAgentAtomicLong numDroppedMessages);

		/// <summary>
		/// With an events service URL the events go there directly instead of to the analytics
		/// agent.
		/// </summary>
		protected internal virtual bool isAgentlessEnabled()
		{
			return !string.IsNullOrEmpty(sinkParameters.getEventServiceUrl());
		}

		/// <summary>
		/// Starts the sink writer tasks, each on its own background thread.
		/// </summary>
		public virtual void start()
		{
			int count = isAgentlessEnabled() ? parameters.getAgentlessNumOfSinkWriterTasks() : parameters.getNumOfSinkWriterTasks();
			lock (sinkWriterTasks)
			{
				for (int i = 0; i < count; i++)
				{
					var task = getNewSinkWriterTask(parameters.getInputPollMillis(), pendingWriteByteBuffers, asyncTaskStopPoisonInput, pool, sinkParameters, numDroppedMessages);
					var thread = new Thread(task.run) { IsBackground = true, Name = "AlviRel-Analytics-SinkWriter-" + i };
					sinkWriterTasks.Add(task);
					sinkWriterTaskRefs.Add(new TaskRef(task, thread));
					thread.Start();
				}
			}
			Log.Info($"Started [{count}] sink writer tasks using {sinkParameters}");
		}

		/// <summary>
		/// Queues the builder's text as one event and empties the builder. False when the event
		/// was dropped for its size or a full queue.
		/// </summary>
		public virtual bool flush(StringBuilder sb)
		{
			byte[] message = Encoding.UTF8.GetBytes(sb.ToString());
			sb.Length = 0;
			if (message.Length > parameters.getMaxMessageSizeBytes())
			{
				numDroppedMsgsSizeExceeded.incrementAndGet();
				return false;
			}

			if (!pendingWriteByteBuffers.offer(message))
			{
				numDroppedMsgsQueueFull.incrementAndGet();
				return false;
			}
			return true;
		}

		public virtual void discard(StringBuilder sb)
		{
			sb.Length = 0;
		}

		/// <summary>
		/// A graceful stop lets every task send what is queued before the stop marker; otherwise
		/// the tasks stop after their current batch.
		/// </summary>
		public virtual void destroy(bool graceful)
		{
			lock (sinkWriterTasks)
			{
				foreach (var task in sinkWriterTasks)
				{
					if (graceful)
					{
						pendingWriteByteBuffers.put(asyncTaskStopPoisonInput);
					}
					else
					{
						task.stop();
					}
				}
				sinkWriterTasks.Clear();
			}
		}

		public virtual IList<IAgentScheduledFuture> getSinkWriterTaskRefs()
		{
			return sinkWriterTaskRefs;
		}

		public virtual int getNumRunningSinks()
		{
			int running = 0;
			foreach (var reference in sinkWriterTaskRefs)
			{
				if (!reference.isDone())
				{
					running++;
				}
			}
			return running;
		}

		public virtual int getNumPendingMessages()
		{
			return pendingWriteByteBuffers.Count;
		}

		public virtual long getNumSentMessages()
		{
			long sent = 0;
			foreach (var task in Tasks())
			{
				sent += task.getSink().getNumSentMessages();
			}
			return sent;
		}

		public virtual long getNumSendErrors()
		{
			long errors = 0;
			foreach (var task in Tasks())
			{
				errors += task.getSink().getNumSendErrors();
			}
			return errors;
		}

		/// <summary>
		/// The mean of the sinks' last write latencies, in milliseconds.
		/// </summary>
		public virtual long getAvgLatency()
		{
			var tasks = Tasks();
			if (tasks.Count == 0)
			{
				return 0;
			}

			long total = 0;
			foreach (var task in tasks)
			{
				total += task.getSink().getLatencyMillis();
			}
			return total / tasks.Count;
		}

		public virtual long getNumDroppedMsgsQueueFull()
		{
			return numDroppedMsgsQueueFull.get();
		}

		public virtual long getNumDroppedMsgsSizeExceeded()
		{
			return numDroppedMsgsSizeExceeded.get() + numDroppedMessages.get();
		}

		private List<SinkWriterTask> Tasks()
		{
			lock (sinkWriterTasks)
			{
				return new List<SinkWriterTask>(sinkWriterTasks);
			}
		}

		/// <summary>
		/// Events are exact-size arrays, so a returned buffer is cleared and left to the collector.
		/// </summary>
		private sealed class ClearingPool : Pool<byte[]>
		{
			public void resetAndReturn(byte[] item)
			{
				if (item != null)
				{
					Array.Clear(item, 0, item.Length);
				}
			}
		}

		/// <summary>
		/// The reference to a sink writer task running on its thread.
		/// </summary>
		private sealed class TaskRef : IAgentScheduledFuture
		{
			private readonly SinkWriterTask task;
			private readonly Thread thread;
			private volatile bool cancelled;

			public TaskRef(SinkWriterTask task, Thread thread)
			{
				this.task = task;
				this.thread = thread;
			}

			public bool cancel(bool mayInterruptIfRunning)
			{
				cancelled = true;
				task.stop();
				if (mayInterruptIfRunning)
				{
					thread.Interrupt();
				}
				return true;
			}

			public bool cancel(int waitIfRunningTimeout)
			{
				cancelled = true;
				task.stop();
				return thread.Join(waitIfRunningTimeout);
			}

			public bool isCancelled() => cancelled;

			public bool isDone() => !thread.IsAlive;

			public object get(long timeoutInMs)
			{
				thread.Join((int)Math.Min(timeoutInMs, int.MaxValue));
				return null;
			}
		}
	}
}
