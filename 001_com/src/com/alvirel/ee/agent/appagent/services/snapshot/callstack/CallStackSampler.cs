using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.resource;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	/// <summary>
	/// Takes the call stack samples of one snapshot: periodically, at the sampling interval of the
	/// call graph configuration, from the request's owner thread, and inline at exit calls, leaves
	/// and service end points. Samples go to the snapshot's CallGraphGenerator. Sampling pauses
	/// during exit calls (soft) and while the request waits on another thread (hard).
	/// </summary>
	public class CallStackSampler : IAgentRunnable
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.CallStackSampler");

		/// <summary>
		/// Fewer periodic samples than this make a call graph of low quality.
		/// </summary>
		private const int MIN_SAMPLES_FOR_QUALITY = 2;

		private readonly ICurrentTransactionContext context;
		private readonly IAgentScheduledThreadPoolExecutor samplerScheduler;
		private readonly CallGraphFilteringConfig callGraphFilteringConfig;
		private readonly ISnapshotCountTracker snapshotCountTracker;
		private readonly ITransactionSnapshotService snapshotService;
		private readonly CallGraphGenerator callGraphGenerator;
		private readonly int averageResponseTime;
		private readonly bool slowInflightRequest;
		private readonly Snapshot.CpuTimeCapture? cpuTimeCapture;
		private readonly bool coalescedCallStackSampling;
		private readonly int samplingInterval;
		private readonly QualityTracker qualityTracker = new QualityTracker();
		private readonly ADBlockingQueue<SnapshotResourceDelay> resourceDelays = new ADConcurrentLinkedQueue<SnapshotResourceDelay>();
		private readonly List<KeyValuePair<string, string>> methodsInLoop = new List<KeyValuePair<string, string>>();
		private readonly object sampleLock = new object();

		private volatile bool paused;
		private volatile bool hardPaused;
		private volatile bool stopped;
		private IAgentScheduledFuture samplingFuture;

		public CallStackSampler(ICurrentTransactionContext context, IAgentScheduledThreadPoolExecutor samplerScheduler, CallGraphFilteringConfig callGraphFilteringConfig, ISnapshotCountTracker snapshotCountTracker, ITransactionSnapshotService snapshotService, CallGraphGenerator callGraphGenerator, int averageResponseTime, bool slowInflightRequest, Snapshot.CpuTimeCapture? cpuTimeCapture, bool startAsPaused, bool coalescedCallStackSampling)
		{
			this.context = context;
			this.samplerScheduler = samplerScheduler;
			this.callGraphFilteringConfig = callGraphFilteringConfig;
			this.snapshotCountTracker = snapshotCountTracker;
			this.snapshotService = snapshotService;
			this.callGraphGenerator = callGraphGenerator;
			this.averageResponseTime = averageResponseTime;
			this.slowInflightRequest = slowInflightRequest;
			this.cpuTimeCapture = cpuTimeCapture;
			this.paused = startAsPaused;
			this.coalescedCallStackSampling = coalescedCallStackSampling;
			this.samplingInterval = Math.Max(1, callGraphFilteringConfig.getSamplingInterval(slowInflightRequest));
		}

		/// <summary>
		/// Stamps the sample with the thread's block, wait and CPU times when CPU time is captured.
		/// </summary>
		public virtual void populateCpuTime(CallStackSample sample)
		{
			if (cpuTimeCapture == null || cpuTimeCapture == Snapshot.CpuTimeCapture.NONE)
			{
				return;
			}
			ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider().setBlockAndWaitTime(context.getOwnerThread(), sample);
		}

		/// <summary>
		/// Starts the periodic sampling on the sampler scheduler.
		/// </summary>
		public virtual void startSampleCollection(Snapshot snapshot)
		{
			lock (sampleLock)
			{
				if (stopped)
				{
					return;
				}
				samplingFuture = samplerScheduler.scheduleAtFixedRate(this, samplingInterval, samplingInterval, AgentTimeUnit.MILLISECONDS);
			}
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Started sampling every [{samplingInterval}] ms for {snapshot} (average response time [{averageResponseTime}] ms, slow in-flight [{slowInflightRequest}], coalesced [{coalescedCallStackSampling}])");
			}
		}

		/// <summary>
		/// One periodic sample of the owner thread, unless sampling is paused, stopped or over the
		/// tracker's limits.
		/// </summary>
		public virtual void run()
		{
			if (stopped || paused || hardPaused)
			{
				return;
			}
			if (!snapshotCountTracker.canTakeSample())
			{
				qualityTracker.sampleSkipped();
				return;
			}
			qualityTracker.periodicSampleTaken(addSample(ClockUtils.getCurrentTime(), null, CallStackSample.INVALID_SERVICE_END_POINT_ID));
		}

		public virtual void pauseSampling()
		{
			paused = true;
		}

		public virtual void resumeSampling()
		{
			paused = false;
		}

		/// <summary>
		/// Used while the request's work runs on another thread: the owner thread's stack then
		/// tells nothing about the request.
		/// </summary>
		public virtual void pauseSamplingHard()
		{
			hardPaused = true;
		}

		public virtual void resumeSamplingHard()
		{
			hardPaused = false;
		}

		/// <summary>
		/// Takes the sample that shows where the exit call starts, then pauses the periodic samples
		/// until the exit call ends.
		/// </summary>
		public virtual void pauseSamplingForExitCallBegin()
		{
			if (!stopped && !hardPaused)
			{
				addSample(ClockUtils.getCurrentTime(), null, CallStackSample.INVALID_SERVICE_END_POINT_ID);
			}
			paused = true;
		}

		/// <summary>
		/// Adds the sample that carries the ended exit call and resumes the periodic samples.
		/// </summary>
		public virtual bool collectSampleForExitCallEnd(SnapshotExitCall exitCall, CurrentExitCall currentExitCall)
		{
			paused = false;
			CallStackSample saved = currentExitCall != null ? currentExitCall.getStackTrace() : null;
			if (saved != null)
			{
				saved.setExitCall(exitCall);
				return offer(saved);
			}
			return addSample(ClockUtils.getCurrentTime(), exitCall, CallStackSample.INVALID_SERVICE_END_POINT_ID);
		}

		public virtual bool collectInlineSampleForExitCall(SnapshotExitCall exitCall)
		{
			return addSample(ClockUtils.getCurrentTime(), exitCall, CallStackSample.INVALID_SERVICE_END_POINT_ID);
		}

		public virtual bool collectSampleForCustomActivityHandOffEnd(SnapshotExitCall customActivity)
		{
			return addSample(ClockUtils.getCurrentTime(), customActivity, CallStackSample.INVALID_SERVICE_END_POINT_ID);
		}

		public virtual bool collectInlineSampleForServiceEndPoint(long serviceEndPointId)
		{
			return addSample(ClockUtils.getCurrentTime(), null, serviceEndPointId);
		}

		/// <summary>
		/// An exit call saved before the snapshot started brings the stack taken at its start.
		/// </summary>
		public virtual void collectSavedExitCallSample(SnapshotExitCall exitCall, CallStackSample stackTrace)
		{
			stackTrace.setExitCall(exitCall);
			offer(stackTrace);
		}

		/// <summary>
		/// A leaf method that ended between two samples gets a sample dated at its start.
		/// </summary>
		public virtual void collectSampleForLeaf(long leafStartTime)
		{
			addSample(leafStartTime, null, CallStackSample.INVALID_SERVICE_END_POINT_ID);
		}

		/// <summary>
		/// The loop is recorded on the next sample taken.
		/// </summary>
		public virtual void reportMethodInLoop(string className, string methodName)
		{
			lock (methodsInLoop)
			{
				methodsInLoop.Add(new KeyValuePair<string, string>(className, methodName));
			}
		}

		/// <summary>
		/// The delay travels with the next sample taken.
		/// </summary>
		public virtual void addDelayForResource(IResource resource, long timeWaitStarted, long waitTime)
		{
			resourceDelays.offer(new SnapshotResourceDelay(resource, timeWaitStarted, waitTime));
		}

		/// <summary>
		/// Stops the periodic samples and takes the last one.
		/// </summary>
		public virtual void prepareFinishSampling()
		{
			if (stopped)
			{
				return;
			}
			if (!paused && !hardPaused)
			{
				addSample(ClockUtils.getCurrentTime(), null, CallStackSample.INVALID_SERVICE_END_POINT_ID);
			}
			stopSampling();
		}

		/// <summary>
		/// Hands the snapshot to the generator, which builds the call graph from the samples and
		/// reports it.
		/// </summary>
		public virtual void finishSampling(Snapshot snapshot)
		{
			stopSampling();
			callGraphGenerator.finishProcessing(snapshot);
		}

		public virtual void forceAbort()
		{
			stopSampling();
		}

		public virtual bool isEnoughSamplesTaken()
		{
			return qualityTracker.getPeriodicSamples() >= MIN_SAMPLES_FOR_QUALITY;
		}

		public virtual QualityTracker getQualityTracker()
		{
			return qualityTracker;
		}

		private void stopSampling()
		{
			lock (sampleLock)
			{
				stopped = true;
				if (samplingFuture != null)
				{
					samplingFuture.cancel(false);
					samplingFuture = null;
				}
			}
		}

		private bool addSample(long timestamp, SnapshotExitCall exitCall, long serviceEndPointId)
		{
			StackTraceElement[] stack;
			try
			{
				stack = ThreadUtil.getStackTrace(context, context.isRequiresAsyncRootNodeInCallGraph(), context.getClassNameAnchorForCustomRootNodeInCallGraph(), context.getMethodNameAnchorForCustomRootNodeInCallGraph(), context.getRootNodeEntryClass(), context.getRootNodeEntryMethod());
			}
			catch (Exception e)
			{
				logger.Debug($"Could not sample the request thread: {e.Message}");
				return false;
			}
			if (stack == null || stack.Length == 0)
			{
				return false;
			}
			CallStackSample sample = new CallStackSample(timestamp, stack, exitCall, serviceEndPointId);
			populateCpuTime(sample);
			return offer(sample);
		}

		private bool offer(CallStackSample sample)
		{
			lock (methodsInLoop)
			{
				foreach (KeyValuePair<string, string> method in methodsInLoop)
				{
					sample.updateLoopTracker(method.Key, method.Value, 1);
				}
				methodsInLoop.Clear();
			}
			sample.offer(resourceDelays);
			return callGraphGenerator.addSample(sample);
		}

		public override string ToString()
		{
			return "CallStackSampler[interval=" + samplingInterval + " ms, " + qualityTracker.getQualityString() + "]";
		}

		/// <summary>
		/// Counts the periodic samples taken and skipped, for the snapshot-quality property.
		/// </summary>
		public class QualityTracker
		{
			private int periodicSamples;
			private int droppedSamples;
			private int skippedSamples;

			internal virtual void periodicSampleTaken(bool added)
			{
				if (added)
				{
					periodicSamples++;
				}
				else
				{
					droppedSamples++;
				}
			}

			internal virtual void sampleSkipped()
			{
				skippedSamples++;
			}

			public virtual int getPeriodicSamples()
			{
				return periodicSamples;
			}

			public virtual string getQualityString()
			{
				return "samples [" + periodicSamples + "], dropped [" + droppedSamples + "], skipped over limits [" + skippedSamples + "]";
			}
		}
	}
}
