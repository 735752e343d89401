/*
 * Declares the state carried from a parent business transaction into a continuation. This covers
 * the request GUID, a caller chain of ComponentLink entries, snapshot and dev-mode flags, the BT
 * ID, a skew-adjusted origin timestamp, async configs, the trace context and an async segment
 * counter. Most members are get/set pairs. isDisableDownStreamTxDetection has only a getter, and
 * markForMultipleUse has no reader at all.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{

	using System.Collections.Generic;
	using AsyncTransactionConfig = com.alvirel.ee.controller.api.dto.AsyncTransactionConfig;
	using TraceContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContext;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Interface describes the data needed to start another BT from the same txn ID and correlation
	/// chain as the parent BT.
	/// </summary>
	public interface ITransactionContinuationInfo
	{

	  string getRequestGuid();

	  void setRequestGuid(string requestGuid);


	  IList<ComponentLink> getCallerChain();

	  void setCallerChain(IList<ComponentLink> callerChain);


	  bool isSnapshotEnabled();

	  void setSnapshotEnabled(bool snapshotEnabled);


	  bool isDevModeEnabled();

	  void setDevModeEnabled(bool devModeEnabled);


	  void markForMultipleUse();

	  /// <summary>
	  /// Reads the primary snapshot sequence string, while the generator below hands out a new
	  /// string for each child segment.
	  /// </summary>
	  string getPrimarySnapshotSequenceString();

	  // guaranteed to increment after reading
	  string generateChildSegmentSnapshotSequenceString();

	  string getSkewAdjustedOriginTimeStamp();

	  void setSkewAdjustedOriginTimeStamp(string skewAdjustedOriginTimeStamp);


	  long getBtID();

	  void setBtID(long btID);


	  bool isDisableDownStreamTxDetection();

	  bool isDoNotResolve();

	  void setDoNotResolve(bool doNotResolve);


	  void setAsyncTransactionConfigs(ADHashSet<AsyncTransactionConfig> setOfAsyncConfigs);

	  /// <summary>
	  /// The counter is an IAgentAtomicInteger that can be swapped through the setter, so
	  /// continuations given the same instance share a single count.
	  /// </summary>
	  com.alvirel.ee.util.spi.IAgentAtomicInteger getAsyncSegmentCounter();

	  void setAsyncSegmentCounter(com.alvirel.ee.util.spi.IAgentAtomicInteger asyncSegmentCounter);


	  void setFromDispatchHandOff(bool isDispatch);

	  bool isFromDispatchHandOff();


	  TraceContext getTraceContext();

	  void setTraceContext(TraceContext traceContext);

	}
}
