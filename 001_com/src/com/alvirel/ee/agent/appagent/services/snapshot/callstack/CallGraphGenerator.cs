using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	/// <summary>
	/// Builds the call graph of one snapshot from its call stack samples: the sampler queues the
	/// samples here, a task on the processor scheduler feeds them to a CallGraphBuilder at the
	/// processing interval, and finishProcessing reports the finished graph to the snapshot. A
	/// graph that grows past the snapshot service's element or hold-time limit aborts the snapshot.
	/// </summary>
	public class CallGraphGenerator : ICallGraphGenerator, IAgentRunnable
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.CallGraphGenerator");

		private readonly ITransactionSnapshotService snapshotService;
		private readonly RootNode rootNode;
		private readonly CallStackSample firstSample;
		private readonly Snapshot snapshot;
		private readonly Snapshot.CpuTimeCapture? cpuTimeCapture;
		private readonly IAgentScheduledThreadPoolExecutor processorScheduler;
		private readonly CallGraphFilteringConfig filteringConfig;
		private readonly ADBlockingQueue<CallStackSample> samples;
		private readonly CallResolver callResolver = new CallResolver();
		private readonly bool coldFusionRequest;
		private readonly bool jRubyRequest;
		private readonly object builderLock = new object();

		private CallGraphBuilder builder;
		private IAgentScheduledFuture processingFuture;
		private volatile bool done;
		private int droppedSamples;
		private int droppedExitCallSamples;

		public CallGraphGenerator(ICurrentTransactionContext context, ITransactionSnapshotService snapshotService, RootNode rootNode, CallStackSample firstSample, Snapshot snapshot, int maxCallSampleQueueLength, Snapshot.CpuTimeCapture? cpuTimeCapture, IAgentScheduledThreadPoolExecutor processorScheduler, CallGraphFilteringConfig filteringConfig)
		{
			this.snapshotService = snapshotService;
			this.rootNode = rootNode;
			this.firstSample = firstSample;
			this.snapshot = snapshot;
			this.cpuTimeCapture = cpuTimeCapture;
			this.processorScheduler = processorScheduler;
			this.filteringConfig = filteringConfig;
			this.samples = new ADArrayBlockingQueue<CallStackSample>(Math.Max(1, maxCallSampleQueueLength));
			this.coldFusionRequest = CallGraphGeneratorHelper.checkIfColdFusionRequest(context.getOwnerMatchPointPayload());
			this.jRubyRequest = CallGraphGeneratorHelper.checkIfJRubyRequest(context.getOwnerMatchPointPayload());
		}

		/// <summary>
		/// Starts processing the queued samples every processingInterval ms; a null trace writer
		/// traces nothing.
		/// </summary>
		public virtual void startSampleProcessing(int processingInterval, ICallGraphTraceWriter traceWriter)
		{
			lock (builderLock)
			{
				builder = new CallGraphBuilder(rootNode, cpuTimeCapture, firstSample, traceWriter ?? NullCallGraphTraceWriter.NULL_WRITER, this);
				if (!done)
				{
					long interval = Math.Max(1, processingInterval);
					processingFuture = processorScheduler.scheduleAtFixedRate(this, interval, interval, AgentTimeUnit.MILLISECONDS);
				}
			}
		}

		/// <summary>
		/// Queues a sample for processing; false when the snapshot is done or the queue is full.
		/// </summary>
		public virtual bool addSample(CallStackSample sample)
		{
			if (done)
			{
				return false;
			}
			if (!samples.offer(sample))
			{
				droppedSamples++;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Dates the first sample at the transaction's real start.
		/// </summary>
		public virtual void setFirstSampleStartTime(long startTime)
		{
			firstSample.adjustTimestampMillis(startTime);
		}

		public virtual void exitCallSampleDropped()
		{
			droppedExitCallSamples++;
		}

		public virtual void forceAbort()
		{
			lock (builderLock)
			{
				done = true;
				cancelProcessing();
				samples.clear();
			}
		}

		public virtual void run()
		{
			lock (builderLock)
			{
				if (!done)
				{
					processQueuedSamples();
				}
			}
		}

		/// <summary>
		/// Builds the graph from the remaining samples on the processor scheduler and reports it to
		/// the snapshot.
		/// </summary>
		public virtual void finishProcessing(Snapshot finishedSnapshot)
		{
			lock (builderLock)
			{
				if (done)
				{
					return;
				}
				done = true;
				cancelProcessing();
			}
			processorScheduler.schedule(new FinishTask(this, finishedSnapshot), 0, AgentTimeUnit.MILLISECONDS);
		}

		private void finish(Snapshot finishedSnapshot)
		{
			CallGraph callGraph = null;
			try
			{
				lock (builderLock)
				{
					if (builder != null)
					{
						processQueuedSamples();
						callGraph = builder.finishCallGraph();
					}
				}
				if (callGraph != null && (droppedSamples > 0 || droppedExitCallSamples > 0) && !callGraph.isDataTruncated())
				{
					callGraph.setDataTruncated(true);
					callGraph.setDataTruncationMessage("Samples dropped: [" + droppedSamples + "] call stack, [" + droppedExitCallSamples + "] exit call");
				}
			}
			catch (Exception e)
			{
				logger.Warn(e, $"Error finishing the call graph of {finishedSnapshot}");
				callGraph = null;
			}
			reportSnapshot(callGraph, finishedSnapshot);
		}

		/// <summary>
		/// Caller holds builderLock.
		/// </summary>
		private void processQueuedSamples()
		{
			if (builder == null)
			{
				return;
			}
			if (builder.isFirstSampleProcessingRequired())
			{
				builder.processFirstSample();
			}
			CallStackSample sample;
			while ((sample = samples.poll()) != null)
			{
				if (builder.processSample(sample))
				{
					builder.processFirstSample();
				}
			}
			checkLimits();
		}

		private void checkLimits()
		{
			CallGraph callGraph = builder.getCallGraph();
			if (callGraph == null || done)
			{
				return;
			}
			int elements = callGraph.getTotalElementCount();
			long timeTaken = ClockUtils.getCurrentTime() - firstSample.getTimestampInMilliSecs();
			if (elements > snapshotService.getMaxCallElementsPerSnapshot() || timeTaken > snapshotService.getMaxSnapshotHoldTimeInMs())
			{
				snapshot.abortBecauseCallGraphLimitExceeded("call graph generation", elements, timeTaken, callGraph, true);
			}
		}

		private void cancelProcessing()
		{
			if (processingFuture != null)
			{
				processingFuture.cancel(false);
				processingFuture = null;
			}
		}

		/// <summary>
		/// A frame is kept unless it is the agent's own or its class is excluded; the always-show
		/// packages and system methods override the exclusion.
		/// </summary>
		public virtual bool isNonFiltered(ResolvedCall resolvedCall, StackTraceElement traceElement, ReverseArray<StackTraceElement> currentCompleteStack, int currentElementIndex, CallStackSample callStackSample)
		{
			string className = traceElement.getClassName();
			if (filteringConfig.isAgentClass(className, currentCompleteStack, currentElementIndex))
			{
				return false;
			}
			return filteringConfig.includeClassAndMethod(className, traceElement.getMethodName()) || filteringConfig.overrideExcludedPackageForClass(className) || !filteringConfig.excludeClass(className);
		}

		public virtual ResolvedCall resolveCall(StackTraceElement traceElement)
		{
			return callResolver.resolveCall(traceElement.getClassName(), traceElement.getMethodName(), traceElement.getFileName(), coldFusionRequest, jRubyRequest);
		}

		public virtual void reportSnapshot(CallGraph callGraph)
		{
			reportSnapshot(callGraph, snapshot);
		}

		private void reportSnapshot(CallGraph callGraph, Snapshot target)
		{
			target.reportSnapshot(callGraph);
		}

		public override string ToString()
		{
			return "CallGraphGenerator[root=" + rootNode + ", queued=" + samples.Count + ", dropped=" + droppedSamples + "]";
		}

		private class FinishTask : IAgentRunnable
		{
			private readonly CallGraphGenerator generator;
			private readonly Snapshot snapshot;

			internal FinishTask(CallGraphGenerator generator, Snapshot snapshot)
			{
				this.generator = generator;
				this.snapshot = snapshot;
			}

			public virtual void run()
			{
				generator.finish(snapshot);
			}
		}
	}
}
