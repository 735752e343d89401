/*
 * Declares the state and operations of one running business transaction: its
 * AgentBusinessTransaction, name, errors, snapshot and snapshot cluster, metrics and turbo
 * metrics, resource and thread pool usage, async and segment flags, and end user monitoring
 * context. It extends IRequestDataStore, IRequestThread, ICurrentTransactionContextBase,
 * IBootTransactionContext and ISocketUsageReporter, so implementations carry all of those
 * contracts too. Several members share names with IBTContext, such as the trace context,
 * do-not-propagate and the custom root node anchors, so a maintainer must check which context a
 * caller reads.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.collection.hppc;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.thread;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface ICurrentTransactionContext : IRequestDataStore, IRequestThread, ICurrentTransactionContextBase, IBootTransactionContext, ISocketUsageReporter
	{

		AgentBusinessTransaction getTransaction();
		ICurrentTransactionContext getOriginalCTC();

		string getTransactionName();

		TransactionDataHandler getDataHandler();

		void setDataHandler(TransactionDataHandler transactionDataHandler);

		void setCallerComponentList(IList<ComponentLink> callerComponentList);
		bool isContinuingTransaction();
		void setContinuingTransaction(bool continuingTransaction);

		void setSnapshotEnabled(bool snapshotEnabled);
		void setDevModeEnabled(bool devModeEnabled);
		bool isDevModeEnabled();

		/// <summary>
		/// The second overload adds a SnapshotExitCallSummary; both take a policy name, a reason
		/// and a SnapshotPolicyHandler, the same handler type provideSnapshotCluster takes.
		/// </summary>
		Snapshot createSnapshot(string policyName, string reason, SnapshotPolicyHandler snapshotPolicyHandler);

		Snapshot createSnapshot(string policyName, string reason, SnapshotPolicyHandler snapshotPolicyHandler, SnapshotExitCallSummary exitCallSummary);

		/// <summary>
		/// can be used to fetch the live snapshot for the current transaction
		/// </summary>
		/// <returns> possibly <code>null</code>, the reference will change during the transaction flow, 
		/// but once the snapshot is attached with this context, it is no longer used for the instrumentation/logic </returns>
		Snapshot getSnapshot();

		void setSnapshot(Snapshot snapshot);

		SnapshotCluster provideSnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler);

		/// <summary>
		/// No handler is passed here, unlike provideSnapshotCluster.
		/// </summary>
		void shutDownSnapshotCluster();

		IList<ComponentLink> getCallerComponentList();

		bool isErrorInTransaction();

		string getErrorDetail();
		/// <summary>
		/// Also declared on IBTContext, so check which context a caller sets and reads.
		/// </summary>
		void setDoNotPropagate(bool doNotPropagate);
		bool isDoNotPropagate();

		/// <summary>
		/// The bool result is the only feedback from reporting; getErrors returns the IErrorObject
		/// collection.
		/// </summary>
		bool reportError(IErrorObject error);

		ICollection<IErrorObject> getErrors();

		string getTransactionIdentifier();

		void setTransactionIdentifier(string transactionIdentifier);

		/// <summary>
		/// Active and ended are separate flags, each with its own setter.
		/// </summary>
		bool isActiveTransaction();

		void setActiveTransaction(bool activeTransaction);

		void setActivityName(string activityName);

		string getSlowInflightRequestMessage();
		bool isSlowInflightRequest();
		void setSlowInflightRequestMessage(string slowCheckerSnapshotMessage);
		ThresholdCompareResult getThresholdCompareResult();
		void setThresholdCompareResult(ThresholdCompareResult thresholdCompareResult);
		/// <summary>
		/// Takes no argument, so through this interface the invalidated state can only be turned
		/// on, never cleared.
		/// </summary>
		void setInvalidated();
		bool isInvalidated();
		HeaderChain getHeaderChain();
		void setHeaderChain(HeaderChain headerChain);
		string getRequestGUID();
		string getRequestGUIDAndCreateTicIfNotExist();
		void setRequestGUID(string requestGUID);
		/// <summary>
		/// isAsync has no setter here, unlike isAsyncTransaction.
		/// </summary>
		bool isAsync();
		/// <summary>
		/// The experience value is a nullable value type, so null is a state callers must handle.
		/// </summary>
		RequestUserExperience? getRequestExperience();
		void setRequestExperience(RequestUserExperience? requestExperience);
		bool isStalledRequest();
		void setStallEventMsg(string stallEventMsg);
		string getStallEventMsg();
		bool isMarkedSlowByInflightChecker();
		/// <summary>
		/// The skew adjusted begin time is held as a string while getNodeBeginTimestamp returns a
		/// long, so the two are not directly comparable.
		/// </summary>
		string getSkewAdjustedBeginTimestamp();
		void setSkewAdjustedBeginTimestamp(string skewAdjustedBeginTimestamp);
		long getNodeBeginTimestamp();
		void setMarkedSlowByInflightChecker(bool markedSlowByInflightChecker);
		bool isMultiThreadedTransaction();
		void setMultiThreadedTransaction(bool multiThreadedTransaction);
		bool isTransactionEnded();
		void setTransactionEnded(bool segmentEnded);
		bool isBackgroundTask();
		void setBackgroundTask(bool isBG);
		string getGlueOperationName();
		void setGlueOperationName(string glueOperationName);
		IMatchPointPayload getPayload();
		void setPayload(IMatchPointPayload payload);
		bool isEueHeaderAddedToResponse();
		void setEueHeaderAddedToResponse(bool eueHeaderAddedToResponse);
		bool isErrorCodeSet();
		void setErrorCodeSet(bool errorCodeSet);

		IRequestDataStore getRequestDataStore();

		string getCorrelationHeader();
		void setCorrelationHeader(string correlationHeader);
		/// <summary>
		/// IBTContext declares a trace context under the same getter and setter names.
		/// </summary>
		TraceContext getTraceContext();
		void setTraceContext(TraceContext traceContext);
		bool isDoNotResolve();
		void setDoNotResolve(bool doNotResolve);
		IMatchPointPayload getOwnerMatchPointPayload();
		void setOwnerMatchPointPayload(IMatchPointPayload ownerMatchPointPayload);
		/// <summary>
		/// Content length is changed here only by an int increment and read back as an int; there
		/// is no setter.
		/// </summary>
		void incrementContentLength(int contentLength);
		int getContentLength();

		TransactionIdentificationContext getTransactionIdentificationContext();
		void setTransactionIdentificationContext(TransactionIdentificationContext transactionIdentificationContext);
		long getSnapshotCacheId();
		void setSnapshotCacheId(long id);

		bool mustTakeSnapshot();

		string getRootNodeEntryClass();
		string getRootNodeEntryMethod();

		void setRootNode(RootNode rootNode);

		void setParentBusinessTransaction(AgentBusinessTransaction parentBT);
		AgentBusinessTransaction getParentBusinessTransaction();
		/// <summary>
		/// Takes and returns EUMContext, whereas the EUM accessors on IBTContext use
		/// IEndUserDataContext.
		/// </summary>
		void setEUMContext(EUMContext eumContext);
		EUMContext getEUMContext();

		void addServiceEndPointId(long serviceEndPointId);

		/// <summary>
		/// Ids added one at a time through addServiceEndPointId are read back as a LongArrayList,
		/// not an IList.
		/// </summary>
		LongArrayList getServiceEndPointIds();

		void setReportBTMetrics(bool reportBTMetrics);
		bool isReportBTMetrics();

		void flushMetrics();
		/// <summary>
		/// isError is the second argument here but the last in reportTurboMetrics, so check the
		/// order when switching between them.
		/// </summary>
		void reportMetrics(bool isElapsedTimeInNanos, bool isError, GeneralPerformanceDataHolder metricAggregator, long value);

		void reportTurboMetrics(bool isElapsedTimeInNanos, TurboMetricDataHolder metricDataHolder, long value, bool isError);

		bool isRequiresAsyncRootNodeInCallGraph();

		/// <summary>
		/// The matching setter on IBTContext is named setRequiresCustomRootNodeInCallGraph, though
		/// its getter has the same name as here.
		/// </summary>
		void setRequiresAsyncRootNodeInCallGraph(bool requiresAsyncRootNodeInCallGraph);

		string getClassNameAnchorForCustomRootNodeInCallGraph();

		void setClassNameAnchorForCustomRootNodeInCallGraph(string customRootNodeClassName);

		string getMethodNameAnchorForCustomRootNodeInCallGraph();

		void setMethodNameAnchorForCustomRootNodeInCallGraph(string customRootNodeClassName);

		/// <summary>
		/// Returns the appropriate TurboMetricHolder for the given exit point
		/// Wait/block/CPU time each requires a holder, corresponding to each ExitPointID. 
		/// </summary>
		/// <param name="customExitPointId"> exit point id </param>
		/// <param name="timeElapsedInNanos"> wait/block/CPU time</param>
		/// <returns> TurboMetricDataHolder</returns>
		TurboMetricDataHolder getTurboMetricHolder(long customExitPointId, bool timeElapsedInNanos);
		bool isEteLatencyDefinedTransaction();
		void setEteLatencyDefinedTransaction(bool async2DefinedTransaction);

		/// <summary>
		/// Returns true when currentTransactionContext is active and was registered to be an async2 continuing transaction. </summary>
		/// <returns> true when transaction is Async2ContinuingTransaction </returns>
		bool isAsyncContinuationTransaction();
		/// <summary>
		/// Returns if ETE latency time has been reported for this transaction already
		/// </summary>
		bool hasETELatencyLatencyTimeBeenReported();

		void setIsAsync2ContinuingTransaction(bool isAsync2ContinuingTransaction);

		string getParentTransactionGUID();

		bool isSnapshotEnabledForCrossAppBT();
		void setNumberOfHeapAllocations(long numHeapAllocations);
		long getNumberOfHeapAllocations();

		int incrementAndGetInProcessSegmentsCount();

		/// <summary>
		/// The counter is passed around as an IAgentAtomicInteger object, and
		/// incrementAndGetInProcessSegmentsCount returns an int.
		/// </summary>
		IAgentAtomicInteger getInProcessSegmentsCounter();

		void setInProcessSegmentsCounter(IAgentAtomicInteger asyncSegmentCounter);
		bool isComponentIdCorrected();
		void setComponentIdCorrected(bool isCorrected);

		IThreadPoolResource getAssociatedThreadPool();

		/// <summary>
		/// Ownership notifications take both the IResource and the underlying realResource object;
		/// waiting is reported with the IResource alone and read back through
		/// getWaitingForResource.
		/// </summary>
		void notifyResourceOwned(IResource resource, object realResource);
		void notifyResourceNotOwned(IResource resource, object realResource);
		void notifyWaitingForResource(IResource resource);

		IResource getWaitingForResource();

		long getTimeWaitingForThreadPool();

		/// <summary>
		/// Time is added per resource and metric name; incrementResourceAggregatorsAtEndOfTran
		/// takes no arguments.
		/// </summary>
		void incrementResourceTime(IResource resource, string metricName, long time);
		void incrementResourceAggregatorsAtEndOfTran();
		ResourceUsageHolder getResourceUsageHolder();
		/// <summary>
		/// setAsyncTransaction, setStartOfAsync and setDispatched each set their own boolean; the
		/// interface ties none of them together.
		/// </summary>
		void setAsyncTransaction(bool asyncTransaction);
		bool isAsyncTransaction();
		void setStartOfAsync(bool startOfAsync);
		bool isStartOfAsync();
		void setDispatched(bool dispatched);
		bool isDispatched();
		bool isRegistered();


		bool isSocketEventNotified();
		void setSocketEventNotified(bool isSocketEventNotified);
		/// <summary>
		/// getStartTime returns a long, while setTotalTime and getTotalTime use an int.
		/// </summary>
		long getStartTime();

		/// <summary>
		/// Writes a segment for the current exit node of the call graph, updates the current node pointer to the parent.
		/// </summary>
		/// <param name="currentRequestContext"> the request context to write to the segment data store which will be sent for analytics </param>
		void endSegment(ICurrentRequestContext currentRequestContext);

		void reportSegmentUnlessInExecutorMode();

		void setTotalTime(int totalTime);

		int getTotalTime();

		void prepareToFinishSnapshot();

		/// <summary>
		/// Like setInvalidated, this takes no argument, so the segment sent flag cannot be reset
		/// through this interface.
		/// </summary>
		void setSegmentSent();

		bool isSegmentSent();

		bool isInsideVertxMessageReply();

		void setInsideVertxMessageReply(bool insideVertxMessageReply);
	}
}
