/*
 * Declares how transactions and their segments are created, handed between threads and ended. A
 * transaction starts through createAndStartNewTransaction or through createContextForThread for a
 * named thread. Work handed off is tracked by checking in a fulcrum object with a
 * SegmentOriginInfo, then checking it out, locating it, cancelling it or disposing of it. Segments
 * open from a parent TransactionIdentificationContext and are either ended or aborted. The manager
 * is also an IBTDataLifecycleListener.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{

	using AgentProperties = com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties;
	using LocalSegmentContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.LocalSegmentContext;
	using StallRequestMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.StallRequestMonitor;
	using TransactionIdentificationContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext;

	public interface ISegmentManager : IBTDataLifecycleListener
	{
	/// *************************  Lifetime Methods ********************** ///

	  ICurrentTransactionContext createAndStartNewTransaction(AgentBusinessTransaction abt, ITransactionMonitor txMonitor);

	  /// <summary>
	  /// Unlike createAndStartNewTransaction, this takes a target thread and agent properties, so
	  /// the context is built for the thread passed in.
	  /// </summary>
	  ICurrentTransactionContext createContextForThread(AgentBusinessTransaction abt, System.Threading.Thread targetThread, ITransactionMonitor txMonitor, AgentProperties agentProperties);
	/// *************************  Task Tracking Methods ***************** ///

	  bool checkInFutureTask(object fulcrum, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo soi);

	  void cancelFutureTask(object fulcrum);

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo checkOutFutureTask(object fulcrum);

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo checkOutClonedTask(object fulcrum);

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo locateFutureTask(object fulcrum);

	  void disposeTask(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo soi);
	/// *************************  Segment Lifetime Methods ************** ///

	  ICurrentTransactionContext beginSegment(TransactionIdentificationContext parent, AgentBusinessTransaction abt);

	  void endSegment(ICurrentTransactionContext segment);

	  /// <summary>
	  /// Aborting takes the concrete LocalSegmentContext plus a reason string, whereas endSegment
	  /// accepts any ICurrentTransactionContext.
	  /// </summary>
	  void abortSegment(LocalSegmentContext segment, string reason);
	/// <summary>
	/// 
	/// Diagnostic sessions
	/// </summary>
	/// <param name="mon"> </param>

	  void setStallRequestMonitor(StallRequestMonitor mon);
	}

}
