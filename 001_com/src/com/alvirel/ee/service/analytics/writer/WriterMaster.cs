using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.service.analytics.writer
{
	using com.alvirel.ee.service.analytics.common;
	using com.alvirel.ee.util.csspecific.collections;
	using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
	using AgentSchedulerThreadPoolExecutorFactory = com.alvirel.ee.agent.configuration.impl.AgentSchedulerThreadPoolExecutorFactory;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
	using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Owns the queue of serialized analytics events and the sink writer tasks that send it. The
	/// collectors' workspaces flush their records here; a record that is too large or that finds
	/// the queue full is dropped and counted. Agentless mode (an events service URL is set) uses
	/// the agentless queue length and number of sinks.
	/// </summary>
	public abstract class WriterMaster
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.analytics.WriterMaster");

		/// <summary>
		/// How long a graceful destroy waits for the sink writer tasks to send what is queued.
		/// </summary>
		private const long GRACEFUL_STOP_WAIT_MILLIS = 5000;

		protected internal readonly WriterParameters parameters;
		protected internal readonly SinkParameters sinkParameters;

		private readonly byte[] asyncTaskStopPoisonInput = new byte[0];
		private readonly Pool<byte[]> pool = new ByteArrayPool();
		private readonly IAgentAtomicLong numDroppedMsgsQueueFull = new AgentAtomicLongImpl();
		private readonly IAgentAtomicLong numDroppedMsgsSizeExceeded = new AgentAtomicLongImpl();
		private readonly List<SinkWriterTask> sinkWriterTasks = new List<SinkWriterTask>();
		private readonly List<IAgentScheduledFuture> sinkWriterTaskRefs = new List<IAgentScheduledFuture>();

		private ADBlockingQueue<byte[]> pendingWriteByteBuffers;
		private IAgentScheduledThreadPoolExecutor executor;

		protected WriterMaster(WriterParameters parameters, SinkParameters sinkParameters)
		{
			this.parameters = parameters;
			this.sinkParameters = sinkParameters;
		}

		protected internal abstract SinkWriterTask getNewSinkWriterTask(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, SinkParameters sinkParameters, IAgentAtomicLong numDroppedMessages);

		public virtual bool isAgentlessEnabled()
		{
			return StringOperations.isNotEmpty(sinkParameters.getEventServiceUrl());
		}

		/// <summary>
		/// Creates the queue and starts one scheduled task per sink.
		/// </summary>
		public virtual void start()
		{
			bool agentless = isAgentlessEnabled();
			int queueLength = agentless ? parameters.getAgentlessMaxUnflushedInputsInQ() : parameters.getMaxUnflushedInputsInQ();
			int numOfSinks = agentless ? parameters.getAgentlessNumOfSinkWriterTasks() : parameters.getNumOfSinkWriterTasks();
			pendingWriteByteBuffers = new ADArrayBlockingQueue<byte[]>(queueLength);
			executor = new AgentSchedulerThreadPoolExecutorFactory().createExecutor(numOfSinks, "AnalyticsSinkWriter", null, Log);
			lock (sinkWriterTasks)
			{
				for (int i = 0; i < numOfSinks; i++)
				{
					SinkWriterTask task = getNewSinkWriterTask(parameters.getInputPollMillis(), pendingWriteByteBuffers, asyncTaskStopPoisonInput, pool, sinkParameters, numDroppedMsgsQueueFull);
					sinkWriterTasks.Add(task);
					sinkWriterTaskRefs.Add(executor.schedule(task, 0, AgentTimeUnit.MILLISECONDS));
				}
			}
			Log.Info($"Started [{numOfSinks}] analytics sink writer tasks with writer parameters [{parameters}] and sink parameters [{sinkParameters}]");
		}

		/// <summary>
		/// Graceful: each task gets the stop marker behind what is queued and is given time to
		/// send it. Otherwise the tasks are cancelled at once.
		/// </summary>
		public virtual void destroy(bool graceful)
		{
			lock (sinkWriterTasks)
			{
				if (pendingWriteByteBuffers != null && graceful)
				{
					for (int i = 0; i < sinkWriterTasks.Count; i++)
					{
						pendingWriteByteBuffers.put(asyncTaskStopPoisonInput);
					}
					System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
					while (getNumRunningSinks() > 0 && waited.ElapsedMilliseconds < GRACEFUL_STOP_WAIT_MILLIS)
					{
						System.Threading.Thread.Sleep(10);
					}
				}
				foreach (IAgentScheduledFuture future in sinkWriterTaskRefs)
				{
					if (!future.isDone())
					{
						future.cancel(true);
					}
				}
				if (executor != null)
				{
					executor.shutdownNow();
				}
			}
			Log.Info("Stopped analytics sink writer tasks");
		}

		/// <summary>
		/// The futures of the running sink writer tasks; the collectors stop capturing once none of
		/// them runs.
		/// </summary>
		public virtual IList<IAgentScheduledFuture> getSinkWriterTaskRefs()
		{
			return sinkWriterTaskRefs;
		}

		/// <summary>
		/// Queues the record held in the builder and empties the builder for the next one. Returns
		/// false when the record was dropped, for its size or because the queue is full.
		/// </summary>
		public virtual bool flush(StringBuilder sb)
		{
			byte[] msg = Encoding.UTF8.GetBytes(sb.ToString());
			discard(sb);
			if (parameters.getMaxMessageSizeBytes() > 0 && msg.Length > parameters.getMaxMessageSizeBytes())
			{
				numDroppedMsgsSizeExceeded.incrementAndGet();
				Log.Debug($"Dropped an analytics message of [{msg.Length}] bytes, above the limit of [{parameters.getMaxMessageSizeBytes()}]");
				return false;
			}
			ADBlockingQueue<byte[]> queue = pendingWriteByteBuffers;
			if (queue == null || !queue.offer(msg))
			{
				numDroppedMsgsQueueFull.incrementAndGet();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Empties the builder; a builder grown past the thread-local buffer limit gives its
		/// memory back.
		/// </summary>
		public virtual void discard(StringBuilder sb)
		{
			sb.Length = 0;
			if (sb.Capacity > parameters.getMaxTlsCharBufferLength())
			{
				sb.Capacity = WriterParameters.DEFAULT_SIZE_BUFFER_BYTES;
			}
		}

		public virtual int getNumRunningSinks()
		{
			int running = 0;
			foreach (IAgentScheduledFuture future in sinkWriterTaskRefs.ToArray())
			{
				if (!future.isDone())
				{
					running++;
				}
			}
			return running;
		}

		public virtual int getNumPendingMessages()
		{
			ADBlockingQueue<byte[]> queue = pendingWriteByteBuffers;
			return queue == null ? 0 : queue.Count;
		}

		public virtual long getNumSentMessages()
		{
			long total = 0;
			foreach (SinkWriterTask task in getTasks())
			{
				total += task.getSink().getNumSentMessages();
			}
			return total;
		}

		public virtual long getNumSendErrors()
		{
			long total = 0;
			foreach (SinkWriterTask task in getTasks())
			{
				total += task.getSink().getNumSendErrors();
			}
			return total;
		}

		/// <summary>
		/// The mean of the sinks' last write latencies, 0 without sinks.
		/// </summary>
		public virtual long getAvgLatency()
		{
			SinkWriterTask[] tasks = getTasks();
			if (tasks.Length == 0)
			{
				return 0;
			}
			double total = 0;
			foreach (SinkWriterTask task in tasks)
			{
				total += task.getSink().getLatencyMillis();
			}
			return (long) (total / tasks.Length);
		}

		public virtual long getNumDroppedMsgsQueueFull()
		{
			return numDroppedMsgsQueueFull.get();
		}

		public virtual long getNumDroppedMsgsSizeExceeded()
		{
			return numDroppedMsgsSizeExceeded.get();
		}

		private SinkWriterTask[] getTasks()
		{
			lock (sinkWriterTasks)
			{
				return sinkWriterTasks.ToArray();
			}
		}

		/// <summary>
		/// Messages are byte arrays made per record, so nothing is kept for reuse.
		/// </summary>
		private sealed class ByteArrayPool : Pool<byte[]>
		{
			public void resetAndReturn(byte[] item)
			{
			}
		}
	}
}
