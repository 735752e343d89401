/*
 * Collects request segments and process snapshots under one lock and sends them to the controller
 * in a single request per send call. Segments built from snapshots first wait in the pending
 * queue, which completes them during send, while ready-made segments go straight to readySegments;
 * both are sized and counted against the byte limit before being accepted. Process snapshots are
 * never sized or counted. send swaps the lists out under the lock and does the network work
 * outside it, so adds are not held up by a slow request.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Turns finished snapshots into request segments and sends the segments and process
	/// snapshots to the controller (snapshotdata_PB_). The bytes of the segments taken since the
	/// last size reset are counted against max-snapshot-reporter-queue-size-kb; over it, new
	/// snapshots are refused until the next reset. A disabled queue refuses everything.
	/// </summary>
	public class RequestSegmentDataQueue
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.RequestSegmentDataQueue");

		/// <summary>
		/// The default limit is 5120 * 1024 = 5,242,880 bytes per reset interval.
		/// </summary>
		public const int DEFAULT_MAX_SNAPSHOT_REPORTER_QUEUE_SIZE_IN_KB = 5120;

		private readonly IConfigurationChannel configChannel;
		private readonly IConfigManager configManager;
		private readonly IMetricHandler metricHandler;
		private readonly IAgentRESTRequestFactory agentRESTRequestFactory;
		private readonly IAgentDelegate agentDelegate;
		private readonly RSDSizeCalculator sizeCalculator;
		private readonly RequestSegmentDataProcessor rsdProcessor;
		private readonly PendingRSDQueue pendingRSDQueue;
		private readonly TopBackendsProcessor topBackendsProcessor;
		private readonly BusinessTransactionRegistry btRegistry;

		/// <summary>
		/// Guards readySegments, processSnapshots and queueByteSize together; the limit check and
		/// the increment in reserve run under it as one step, so two threads cannot both slip past
		/// a nearly full limit.
		/// </summary>
		private readonly object queueLock = new object();
		private List<RequestSegmentData> readySegments = new List<RequestSegmentData>();
		private List<ProcessSnapshotData> processSnapshots = new List<ProcessSnapshotData>();
		/// <summary>
		/// Bytes accepted since the last resetSize or clear; sending does not lower it, only those
		/// two calls do.
		/// </summary>
		private long queueByteSize;
		private volatile int maxSnapshotReporterQueueSizeInKB = DEFAULT_MAX_SNAPSHOT_REPORTER_QUEUE_SIZE_IN_KB;
		private volatile bool enabled = true;

		public RequestSegmentDataQueue(IConfigurationChannel configChannel, IConfigManager configManager, IMetricHandler metricHandler, IAgentRESTRequestFactory agentRESTRequestFactory, IAgentDelegate agentDelegate, RSDSizeCalculator sizeCalculator, RequestSegmentDataProcessor rsdProcessor, PendingRSDQueue pendingRSDQueue, TopBackendsProcessor topBackendsProcessor, BusinessTransactionRegistry btRegistry)
		{
			this.configChannel = configChannel;
			this.configManager = configManager;
			this.metricHandler = metricHandler;
			this.agentRESTRequestFactory = agentRESTRequestFactory;
			this.agentDelegate = agentDelegate;
			this.sizeCalculator = sizeCalculator;
			this.rsdProcessor = rsdProcessor;
			this.pendingRSDQueue = pendingRSDQueue;
			this.topBackendsProcessor = topBackendsProcessor;
			this.btRegistry = btRegistry;
		}

		/// <summary>
		/// Makes the snapshot's request segment; its gatherer data is added when the queue is
		/// sent. False when the queue is disabled or over its size limit.
		/// </summary>
		public virtual bool add(Snapshot snapshot)
		{
			if (!enabled)
			{
				return false;
			}
			// The segment is built before the size check because its size is measured on the
			// finished segment; a refused segment is simply discarded.
			RequestSegmentData rsd = createRequestSegmentData(snapshot);
			if (!reserve(rsd))
			{
				return false;
			}
			// The segment waits with the snapshot's current segment data, and the pending queue
			// completes it when send calls processAll.
			pendingRSDQueue.add(rsd, snapshot.getCurrentSegmentData());
			return true;
		}

		/// <summary>
		/// Queues a segment that is already complete, such as a stall report.
		/// </summary>
		public virtual bool add(RequestSegmentData rsd)
		{
			// A disabled queue returns before reserve, so refused segments never add to the byte
			// count.
			if (!enabled || !reserve(rsd))
			{
				return false;
			}
			lock (queueLock)
			{
				readySegments.Add(rsd);
			}
			return true;
		}

		/// <summary>
		/// Process snapshots skip reserve, so they are accepted even when the byte limit is
		/// reached.
		/// </summary>
		public virtual bool add(ProcessSnapshotData processSnapshot)
		{
			if (!enabled)
			{
				return false;
			}
			lock (queueLock)
			{
				processSnapshots.Add(processSnapshot);
			}
			return true;
		}

		private bool reserve(RequestSegmentData rsd)
		{
			long size = sizeCalculator.getSize(rsd);
			lock (queueLock)
			{
				// The 1024L keeps the product a long, so a large KB setting cannot overflow int.
				// With the default limit and 5,242,000 bytes counted, a 1,000 byte segment is
				// refused (5,243,000 > 5,242,880) but an 880 byte one is taken, since reaching the
				// limit exactly passes.
				if (queueByteSize + size > maxSnapshotReporterQueueSizeInKB * 1024L)
				{
					// A refusal is counted and logged but leaves queueByteSize unchanged.
					metricHandler.reportSumMetric(AgentDiagnosticMetrics.SNAPSHOT_SNAPSHOTS_EXCEEDING_LIMIT, 1);
					logger.Debug($"Snapshot reporter queue is at its limit [{maxSnapshotReporterQueueSizeInKB} KB], dropping segment [{rsd.getRequestGUID()}]");
					return false;
				}
				queueByteSize += size;
				return true;
			}
		}

		private RequestSegmentData createRequestSegmentData(Snapshot snapshot)
		{
			RequestSegmentData rsd = new RequestSegmentData();
			CurrentSegmentData csd = snapshot.getCurrentSegmentData();
			AgentBusinessTransaction bt = snapshot.getTransaction();
			// The transaction object's id wins, the plain transaction id is the fallback, and with
			// neither the business transaction id is left unset.
			if (bt != null)
			{
				rsd.setBusinessTransactionId(bt.getId());
			}
			else if (snapshot.getTransactionId() != null)
			{
				rsd.setBusinessTransactionId(snapshot.getTransactionId().Value);
			}
			rsd.setApplicationComponentId(configChannel.getComponentID());
			rsd.setApplicationComponentNodeId(configChannel.getNodeID());
			rsd.setLocalStartTime(snapshot.getSnapshotStartTime());
			// The local start time is kept as is and also shifted by the clock skew, so the
			// segment carries both readings.
			rsd.setServerStartTime(configChannel.getSkewHandler().adjustWithSkew(snapshot.getSnapshotStartTime()));
			rsd.setTimeTakenInMilliSecs(snapshot.getTimeTaken());
			rsd.setFirstInChain(snapshot.isOriginatingComponent());
			IList<ComponentLink> callerChain = snapshot.getCallerChain();
			if (callerChain != null && callerChain.Count != 0)
			{
				rsd.setCallChain(ComponentLinkHelper.convertToString(callerChain));
			}
			rsd.setDeepDivePolicy(snapshot.getPolicy());
			rsd.setDiagnosticSessionGUID(snapshot.getDiagnosticSessionGUID());
			rsd.setDelayedDeepDive(snapshot.isDelayedSnapshot());
			rsd.setDelayedDeepDiveOffSet(snapshot.getOffsetFromStart());
			rsd.setErrorOccured(snapshot.isErrorOccurred());
			if (snapshot.getErrorString() != null)
			{
				rsd.setErrorSummary(snapshot.getErrorString());
			}
			rsd.setSnapshotExitSequence(snapshot.getSnapshotSequenceCounter());
			rsd.setEndSegment(snapshot.isEndSegment());
			// Only a latency of zero or more is sent; a negative value leaves both the latency and
			// the end-to-end user experience unset.
			if (snapshot.getEteLatencyTime() >= 0)
			{
				rsd.setEndToEndLatency(snapshot.getEteLatencyTime());
				rsd.setEndToEndUserExperience(snapshot.getEndToEndUserExperience());
			}
			if (csd != null)
			{
				rsd.setRequestGUID(csd.getRequestGUID());
				rsd.setAsync(csd.isAsync());
				rsd.setThreadID(csd.getThreadID());
				rsd.setThreadName(csd.getThreadName());
				// The segment data's own summary wins; without one the snapshot's reason is used,
				// the same value used below when there is no segment data at all.
				rsd.setSummary(csd.getSummary() ?? snapshot.getReason());
				if (csd.getUserExperience() != null)
				{
					rsd.setUserExperience(csd.getUserExperience().Value.ToString());
				}
				// Integer division from nanoseconds, so 2,999,999 ns becomes 2 ms.
				rsd.setCpuTimeTakenInMilliSecs(csd.getCpuTimeTakenNanos() / 1000000L);
				if (csd.getServiceEndPoints() != null)
				{
					rsd.setServiceEndPointIds(csd.getServiceEndPoints().ToArray());
				}
			}
			else
			{
				rsd.setSummary(snapshot.getReason());
			}
			SnapshotExitCallSummary exitCallSummary = snapshot.getExitCallSummary();
			SnapshotExitCall[] exitCalls = exitCallSummary != null ? exitCallSummary.getExitCalls() : null;
			// A missing summary or missing exit calls become an empty array, so the filter is
			// always handed an array.
			rsd.setSnapshotExitCalls(RequestSegmentDataUtils.filterInvalidExitCalls(exitCalls ?? new SnapshotExitCall[0], logger));
			if (exitCallSummary != null && exitCallSummary.isDataTruncated())
			{
				rsd.setExitCallsDataTruncated(true);
				rsd.setExitCallsDataTruncationMessage(exitCallSummary.getDataTruncationMessage());
			}
			addTransactionProperties(rsd, snapshot);
			CallGraph callGraph = snapshot.getCallGraph();
			if (callGraph != null)
			{
				TransactionSnapshotData snapshotData = new TransactionSnapshotData();
				snapshotData.setCallGraph(callGraph);
				rsd.setSnapshotData(snapshotData);
				rsd.setHasDeepDiveData(true);
			}
			RequestSegmentDataUtils.setRSDSummaryMessage(rsd, snapshot.getReason());
			agentDelegate.setDiagSessionGUID(rsd, snapshot);
			return rsd;
		}

		private static void addTransactionProperties(RequestSegmentData rsd, Snapshot snapshot)
		{
			var properties = snapshot.getTransactionProperties();
			if (properties != null && properties.Count > 0)
			{
				rsd.setTransactionProperties(NameValuePair.convertMap(properties));
			}
		}

		/// <summary>
		/// Completes the pending segments and sends everything queued in one request. Segments of
		/// business transactions the registry no longer knows are dropped; the exit calls of the
		/// sent segments go to the top backends summary.
		/// </summary>
		public virtual void send()
		{
			List<RequestSegmentData> completed = new List<RequestSegmentData>();
			// Pending segments are completed before the lock is taken and only then joined to the
			// ready ones under it.
			pendingRSDQueue.processAll(completed);
			List<RequestSegmentData> segments;
			List<ProcessSnapshotData> processes;
			lock (queueLock)
			{
				readySegments.AddRange(completed);
				if (readySegments.Count == 0 && processSnapshots.Count == 0)
				{
					return;
				}
				// The lists are replaced by fresh ones under the lock; from here on the old lists
				// belong to this call alone, so they are filtered and sent without the lock while
				// new adds go to the new lists.
				segments = readySegments;
				processes = processSnapshots;
				readySegments = new List<RequestSegmentData>();
				processSnapshots = new List<ProcessSnapshotData>();
			}
			// Segments whose business transaction id the registry does not know are dropped before
			// sending, which can leave only process snapshots or nothing at all.
			segments.RemoveAll(rsd => btRegistry.getBusinessTransactionForID(rsd.getBusinessTransactionId()) == null);
			if (segments.Count == 0 && processes.Count == 0)
			{
				return;
			}
			// When not registered, disabled or told to stop reporting, the swapped-out batch is
			// dropped, not put back into the queue.
			if (!configChannel.isRegisteredAndAgentEnabled() || configChannel.isStopReportingData())
			{
				logger.Debug($"Not registered or reporting stopped, dropping [{segments.Count}] segments and [{processes.Count}] process snapshots");
				return;
			}
			try
			{
				ISnapshotDataRequest request = agentRESTRequestFactory.getSnapshotDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
				request.setComponentNodeId(configChannel.getNodeIDString());
				// Only non-empty lists are set on the request.
				if (segments.Count > 0)
				{
					request.setRequestSegmentData(segments);
				}
				if (processes.Count > 0)
				{
					request.setProcessSnapshotData(processes);
				}
				IHttpExecutionResponse response = request.sendRequest();
				// A failed request loses the batch, since it was already taken out of the queue;
				// no upload metric or top backends report follows.
				if (response.isExceptionHappened() || response.isStatusNotOk())
				{
					logger.Warn($"Error sending [{segments.Count}] snapshots to the controller: {response.getExceptionMessage()}");
					return;
				}
				metricHandler.reportSumMetric(AgentDiagnosticMetrics.SNAPSHOT_SNAPSHOTS_UPLOADED, segments.Count);
				if (processes.Count > 0)
				{
					metricHandler.reportSumMetric(AgentDiagnosticMetrics.PROCESS_SNAPSHOT_SNAPSHOTS_UPLOADED, processes.Count);
				}
				reportExitCallsToTopBackends(segments);
				logger.Debug($"Sent [{segments.Count}] snapshots and [{processes.Count}] process snapshots to the controller");
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error sending snapshots to the controller");
			}
		}

		private void reportExitCallsToTopBackends(List<RequestSegmentData> segments)
		{
			// A flat argument array: the RSD marker, then a GUID and an exit call array per
			// segment. For 2 segments it holds 1 + 2 * 2 = 5 slots: RSD, guid0, calls0, guid1,
			// calls1.
			object[] exitCalls = new object[1 + segments.Count * 2];
			exitCalls[0] = TopBackendsProcessor.RSD;
			for (int i = 0; i < segments.Count; i++)
			{
				exitCalls[1 + i * 2] = segments[i].getRequestGUID();
				exitCalls[2 + i * 2] = segments[i].getSnapshotExitCalls();
			}
			topBackendsProcessor.process(exitCalls);
		}

		/// <summary>
		/// Called every minute by the reporter: the size limit applies to the bytes queued since.
		/// </summary>
		public virtual void resetSize()
		{
			lock (queueLock)
			{
				queueByteSize = 0;
			}
		}

		public virtual long getQueueByteSize()
		{
			lock (queueLock)
			{
				return queueByteSize;
			}
		}

		public virtual bool isQueueLimitReached()
		{
			// Reached at or above the limit, the same byte bound past which reserve refuses
			// segments.
			return getQueueByteSize() >= maxSnapshotReporterQueueSizeInKB * 1024L;
		}

		public virtual int getMaxSnapshotReporterQueueSizeInKB()
		{
			return maxSnapshotReporterQueueSizeInKB;
		}

		public virtual void setMaxSnapshotReporterQueueSizeInKB(int maxSnapshotReporterQueueSizeInKB)
		{
			// Applies from the next reserve on; bytes already counted are not checked again.
			this.maxSnapshotReporterQueueSizeInKB = maxSnapshotReporterQueueSizeInKB;
		}

		public virtual void enable()
		{
			enabled = true;
		}

		/// <summary>
		/// Drops what is queued and refuses new segments until enabled again.
		/// </summary>
		public virtual void disable()
		{
			// Cleared before the lists are emptied, so adds that start after this point are
			// refused instead of refilling them.
			enabled = false;
			clear();
		}

		/// <summary>
		/// Drops the queued segments and process snapshots.
		/// </summary>
		public virtual void clear()
		{
			// Pending segments are dropped outside the lock, then the ready lists and the byte
			// count together under it.
			pendingRSDQueue.clear();
			lock (queueLock)
			{
				readySegments.Clear();
				processSnapshots.Clear();
				queueByteSize = 0;
			}
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}
	}
}
