/*
 * Holds the per-thread state of one business transaction on this node: identity, propagation and
 * snapshot flags, errors, socket and resource statistics, and exit-call metric holders. The
 * constructor reads dev-mode configuration, the cross-app breadcrumb and thread-pool wait data
 * from the transaction monitor's BT context, then registers the instance with the object monitor
 * for leak logging. Request GUID lookups go through a TransactionIdentificationContext or a plain
 * string field, depending on a global correlation switch. Errors and snapshot clusters are
 * forwarded to an original context when this one is a later segment of another. At the end,
 * prepareToFinishSnapshot marks the transaction ended, endSegment runs once, and only then may the
 * segment be reported.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using com.alvirel.ee.agent.appagent.kernel;
	using com.alvirel.ee.agent.appagent.kernel.spi;
	using com.alvirel.ee.agent.appagent.services.resources.spi;
	using com.alvirel.ee.agent.appagent.services.snapshot;
	using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
	using com.alvirel.ee.agent.appagent.services.snapshot.policy;
	using com.alvirel.ee.agent.appagent.services.snapshot.spi;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.async;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
	using com.alvirel.ee.agent.util;
	using com.alvirel.ee.agent.util.collection;
	using com.alvirel.ee.agent.util.collection.hppc;
	using com.alvirel.ee.agent.util.javalang;
	using com.alvirel.ee.agent.util.thread;
	using com.alvirel.ee.controller.api.dto.transactionmonitor;
	using com.alvirel.ee.util.clock;
	using com.alvirel.ee.util.collections;
	using com.alvirel.ee.util.csspecific.atomic;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.enums;
	using com.alvirel.ee.util.spi;
	using com.alvirel.ee.util.stringop;
	using com.alvirel.ee.util.thread;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Threading;
	using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;


	/// <summary>
	/// Each thread handling a business transaction is associated with this object. This object holds all the breadcrumbs for
	/// a transaction as it moves from node to node. This object is associated with the <seealso cref="Thread"/> using a
	/// <seealso cref="ThreadLocal"/> object. Note that we do not hold reference to the Tomcat's request or response objects here
	/// as these objects may get re-used for making another business transaction.
	/// </summary>
	public class CurrentTransactionContext : RequestDataStoreDelegate, ICurrentTransactionContext, com.alvirel.ee.agent.util.IMonitoredObject
	{

		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.CurrentTransactionContext");
		/// <summary>
		/// Shared by all instances; each new context takes the next value from it as its own
		/// hashCode field, which Equals and GetHashCode then use.
		/// </summary>
		private static readonly IntegerHashCodeGenerator integerHashCodeGenerator = new IntegerHashCodeGenerator();

		private AgentBusinessTransaction parentBusinessTransaction;
		 /// <summary>
		 /// Set through setDataHandler, not in the constructor. Error queries, start and total
		 /// time, and segment ending and reporting all dereference it directly, so it must be
		 /// assigned before any of them run.
		 /// </summary>
		 private TransactionDataHandler transactionDataHandler;
		//When this is false and the transaction is reported as a flow map it will count as a backend
		private bool continuingTransaction = false;
		/// <summary>
		/// Gates the snapshot work in prepareToFinishSnapshot and the resource-delay recording in
		/// notifyWaitingForResource.
		/// </summary>
		private bool snapshotEnabled = false;
		private bool devModeEnabled = false;
		private RequestUserExperience? requestExperience = null;
		/// <summary>
		/// Seeded from the business transaction in the constructor; it can later be overwritten
		/// through setDoNotPropagate.
		/// </summary>
		private bool doNotPropagate = false;
		/// <summary>
		/// Holds the request GUID when the new async correlation mode is off, and is what ToString
		/// prints in either mode.
		/// </summary>
		private string transactionIdentifier = null;
		private bool multiThreadedTransaction = false;
		/// <summary>
		/// Volatile because other threads read it; setUpSnapshotCluster refuses to build a cluster
		/// once this is false.
		/// </summary>
		private volatile bool activeTransaction = true;
		/// <summary>
		/// Set only through the obsolete setter, which prepareToFinishSnapshot also uses. While it
		/// stays false, the object monitor keeps logging this context as still alive.
		/// </summary>
		private volatile bool transactionEnded = false;
		/// <summary>
		/// indicates whether we have already reported the combined segment for this transaction
		/// </summary>
		protected internal bool segmentEnded = false;
		private string activityName = null;
		/// <summary>
		/// A non-null message is itself the "slow in-flight" flag; isSlowInflightRequest tests only
		/// for null.
		/// </summary>
		private string slowInflightRequestMessage = null;
		private ThresholdCompareResult thresholdCompareResult = null;
		private bool reportBTMetrics = true;
		private HeaderChain headerChain;
		private string skewAdjustedBeginTimestamp;
		/// <summary>
		/// Like the slow in-flight message, a non-null value is the stall flag that
		/// isStalledRequest reports.
		/// </summary>
		private string stallEventMsg;
		private bool markedSlowByInflightChecker = false;
		private bool backgroundTask = false;
		private string glueOperationName;
		/// <summary>
		/// Starts as an empty list rather than null. Its last element decides isAsync and the
		/// continuation check in isAsyncContinuationTransaction.
		/// </summary>
		private IList<ComponentLink> callerComponentList = AgentCollectionHelper.emptyList<ComponentLink>();
		private IMatchPointPayload payload;
		/// <summary>
		/// One holder per aggregator, created eagerly; the turbo exit map below, by contrast, is
		/// only created on first use.
		/// </summary>
		private ADMap<GeneralPerformanceDataHolder, MetricDataHolder> metricMap = new ADHashMap<GeneralPerformanceDataHolder, MetricDataHolder>();
		private bool eueHeaderAddedToResponse = false;
		private bool errorCodeSet = false;
		private string correlationHeader;
		private bool doNotResolve = false;
		private IMatchPointPayload ownerMatchPointPayload;
		/// <summary>
		/// Running total that grows by each incrementContentLength call; it is an int and is never
		/// reset here.
		/// </summary>
		private int contentLength = 0;
		/// <summary>
		/// Fixed at construction from the shared generator. Equality and hashing rest on this
		/// number, not on any mutable field, so a context keeps the same hash while its state
		/// changes.
		/// </summary>
		private readonly int hashCode = integerHashCodeGenerator.getNextHashCode();
		/// <summary>
		/// Transaction-wide totals per resource and metric name. These totals are pushed into the
		/// BT performance data by incrementResourceAggregatorsAtEndOfTran.
		/// </summary>
		private readonly ResourceUsageHolder resourceUsageHolder = new ResourceUsageHolder();
		/// <summary>
		/// Only written and read when the agent reports it runs on .NET; on other platforms
		/// isInvalidated always returns false.
		/// </summary>
		private volatile bool invalidated;
		private Snapshot snapshot;
		private SnapshotCluster snapshotCluster;
		private TransactionIdentificationContext transactionIdentificationContext;
		private long snapshotCacheId = 0;
		/// <summary>
		/// When null, the root-node getters fall back to RootNode.ROOT_NODE.
		/// </summary>
		private RootNode rootNode;

		// This reference is volatile because the transaction context object can be accessed across multiple threads.
		// It is present in the transaction context because BT's can be lost as they're propagated across component boundaries.
		// When we create a snapshot we need to be able to determine if a user experience header had come earlier during the transaction.
		// This cannot be determined from the snapshot object, since it is attached to a single thread.
		private volatile EUMContext eumContext;

		// Entry/exit IDs detected by the DB vendor. Entry IDs can be detected before the exit call is
		// reported, exit IDs can only be detected after the exit call.
		// There will only ever be one exit ID, since the agent does not support firing multiple exit calls in parallel.
		// We also haven't seen any examples of a single exit call that would result in multiple detected entry IDs anywhere,
		// but we will make this an array list just in case- it neither harms nor hurts to use an array list even if 
		// the user just calls a single DB.
		private LongArrayList serviceEndPointIds;

		//Socket metrics
		//We differentiate for CallGraphs purposes
		private long timeSpentInSocketReadWithinExit = 0;
		/// <summary>
		/// Within-exit counters are bumped only while an exit call is current. The outside-of-exit
		/// set below takes all other socket activity, and each public getter adds the two buckets
		/// together.
		/// </summary>
		private long timeSpentInSocketWriteWithinExit = 0;
		private long bytesReadFromSocketWithinExit = 0;
		private long bytesWrittenToSocketWithinExit = 0;
		private int numSocketReadsWithinExit = 0;
		private int numSocketWritesWithinExit = 0;
		private long timeSpentInSocketReadOutsideOfExit = 0;
		private long timeSpentInSocketWriteOutsideOfExit = 0;
		private long bytesReadFromSocketOutsideOfExit = 0;
		private long bytesWrittenToSocketOutsideOfExit = 0;
		private int numSocketReadsOutsideOfExit = 0;
		private int numSocketWritesOutsideOfExit = 0;
		/// <summary>
		/// Nesting depth of socket read and write methods currently on the stack, changed by the
		/// start and end methods and returned to the caller after each change.
		/// </summary>
		private int currentSocketReadMethodsActive = 0;
		private int currentSocketWriteMethodsActive = 0;
		private bool requiresAsyncRootNodeInCallGraph = false;
		/// <summary>
		/// These two anchors and the flag above are plain settings stored for the call graph;
		/// nothing in this class reads them.
		/// </summary>
		private string classNameAnchorForCustomRootNodeInCallGraph;
		private string methodNameAnchorForCustomRootNodeInCallGraph;
		private long numberOfHeapAllocations = 0;

		// Contains the TurboMetricHolder objects which maintain the metrics for each method exit call interceptor
		private ADMap<long?, TurboMetricDataHolder> turboExitMap = null;
		private bool eteLatencyDefinedTransaction = false;
		/// <summary>
		/// When true, isAsyncContinuationTransaction returns true without inspecting the caller
		/// list.
		/// </summary>
		private bool isAsync2ContinuingTransaction = false;

		/// <summary>
		/// Captured only when the snapshot service has leak monitoring on; otherwise null, and the
		/// still-alive log line then omits the creation stack.
		/// </summary>
		private StackTraceElement[] stackTraceAtStart;
		/// <summary>
		/// Taken from the BT context at construction and may be null. All cross-app lookups below
		/// check for that before using it.
		/// </summary>
		private readonly CrossAppBreadCrumb crossAppBreadCrumb;
		private bool componentIdCorrected = false;
		/// <summary>
		/// Clock reading taken at construction, so it marks when this context was built on this
		/// node.
		/// </summary>
		private readonly long nodeBeginTimestamp;
		private readonly AgentBusinessTransaction businessTransaction;
		protected internal readonly ITransactionMonitor txMonitor;
		private readonly IAgentProperties agentProperties;
		/// <summary>
		/// Begins as a fresh counter at zero. setInProcessSegmentsCounter can swap in a counter
		/// object held elsewhere, after which increments here change that counter.
		/// </summary>
		private IAgentAtomicInteger inProcessSegmentsCount;
		private IThreadPoolResource threadPoolCurrentlyRunningOn;
		/// <summary>
		/// Copied from the BT context only when a thread pool was found; otherwise it stays 0.
		/// </summary>
		private long timeWaitingForThreadPool = 0;
		private volatile IResource resourceWaitingFor;
		/// <summary>
		/// A new holder is made each time a wait starts; notifyWaitingForResource reads it when the
		/// wait ends.
		/// </summary>
		private IAgentAtomicLong timeWaitStarted;
		private bool asyncTransaction = false;
		private bool startOfAsync = false;
		private bool dispatched = false;
		private bool socketEventNotified = false;
		private TraceContext traceContext;
		private bool isSegmentSentValue = false;
		private bool insideVertxMessageReply;

		/// <summary>
		/// These three constructors fill in the current thread, the global transaction monitor and
		/// the global agent properties for any argument not given, then chain to the four-argument
		/// form.
		/// </summary>
		public CurrentTransactionContext(AgentBusinessTransaction bt) : this(bt, ThreadUtil.getCurrentThread(), (ITransactionMonitor) TransactionMonitoringService.getTransactionMonitor(), (IAgentProperties) AgentProperties.getInstance())
		{

		}

		public CurrentTransactionContext(AgentBusinessTransaction bt, ITransactionMonitor txMonitor) : this(bt, ThreadUtil.getCurrentThread(), txMonitor, (IAgentProperties) AgentProperties.getInstance())
		{

		}

		public CurrentTransactionContext(AgentBusinessTransaction bt, Thread targetThread) : this(bt, targetThread, (ITransactionMonitor) TransactionMonitoringService.getTransactionMonitor(), (IAgentProperties) AgentProperties.getInstance())
		{

		}

		/// <summary>
		/// The base class receives the target thread and the monitor's thread-local manager before
		/// any field here is set.
		/// </summary>
		public CurrentTransactionContext(AgentBusinessTransaction bt, Thread targetThread, ITransactionMonitor txMonitor, IAgentProperties agentProperties) : base(targetThread, txMonitor.getThreadLocalManager())
		{
			this.businessTransaction = bt;
			this.txMonitor = txMonitor;
			this.agentProperties = agentProperties;

			// A null business transaction is allowed; it skips the propagation and dev-mode setup
			// but leaves the rest of construction unchanged.
			if (bt != null)
			{
				setDoNotPropagate(bt.isDoNotPropagate());

				long btId = businessTransaction.getId();
				// Dev mode is enabled from configuration for this BT id, node id and the monitor's
				// global dev-mode state; otherwise it keeps its false default.
				if (txMonitor.getDevModeConfigHandler().isOriginatingBTConfiguredForDevMode(btId, txMonitor.getNodeID(), txMonitor.isDevMode()))
				{
					setDevModeEnabled(true);
				}
			}
			if (txMonitor.getSnapshotService().isShouldMonitorLeak())
			{
				// Stack of the thread running the constructor, which may differ from targetThread;
				// kept only for the still-alive log.
				stackTraceAtStart = ThreadUtil.getStackTrace(Thread.CurrentThread);
			}

			// Registration makes the object monitor call shouldLogIfStillAlive and
			// getLogStringIfStillAlive on this instance.
			com.alvirel.ee.agent.util.ObjectMonitor.getInstance().register(this);
			nodeBeginTimestamp = ClockUtils.getCurrentTime();

			// Breadcrumb and thread-pool data come from the BT context of the monitor at
			// construction time, not from the business transaction.
			IBTContext iBTContext = txMonitor.getBTContext();
			this.crossAppBreadCrumb = iBTContext.getCrossAppBreadCrumb();
			threadPoolCurrentlyRunningOn = iBTContext.getThreadPoolResourceRunningOnThread();
			if (threadPoolCurrentlyRunningOn != null)
			{
				timeWaitingForThreadPool = iBTContext.getTimeWaitingForThreadPool();
			}
			// A fresh counter at zero, so the first incrementAndGetInProcessSegmentsCount returns
			// 1 unless another counter is installed first.
			inProcessSegmentsCount = new AgentAtomicIntegerImpl(0);
		}

		public virtual void setReportBTMetrics(bool reportBTMetrics)
		{
			this.reportBTMetrics = reportBTMetrics;
		}

		public virtual bool isReportBTMetrics()
		{
			return reportBTMetrics;
		}

		/// <summary>
		/// On any platform where isDotNet is false, this call does nothing.
		/// </summary>
		public virtual void setInvalidated()
		{
			if (agentProperties.isDotNet())
			{
				this.invalidated = true;
			}
		}

		public virtual bool isInvalidated()
		{
			return agentProperties.isDotNet() && invalidated;
		}

		public virtual AgentBusinessTransaction getTransaction()
		{
			return businessTransaction;
		}

		/// <summary>
		/// Returns null both when there is no identification context and when this context is
		/// itself the original. A non-null result therefore always means another context is the
		/// original of this one.
		/// </summary>
		public virtual ICurrentTransactionContext getOriginalCTC()
		{
			ICurrentTransactionContext ctc = getTrueOriginalCTC();
			if (ctc != this)
			{
				return ctc;
			}
			return null;
		}

		/// <summary>
		/// Unlike getOriginalCTC, this may return this context itself; it returns null only when
		/// there is no identification context.
		/// </summary>
		private ICurrentTransactionContext getTrueOriginalCTC()
		{
			if (getTransactionIdentificationContext() != null)
			{
				return getTransactionIdentificationContext().getOriginalCTC();
			}
			return null;
		}

		public virtual string getTransactionName()
		{
			if (businessTransaction != null)
			{
				return businessTransaction.getDisplayName();

			}
			return null;
		}

		public virtual TransactionDataHandler getDataHandler()
		{
			return transactionDataHandler;
		}

		public virtual void setDataHandler(TransactionDataHandler transactionDataHandler)
		{
			this.transactionDataHandler = transactionDataHandler;
		}

		public virtual void setCallerComponentList(IList<ComponentLink> callerComponentList)
		{
			this.callerComponentList = callerComponentList;
		}

		public virtual bool isContinuingTransaction()
		{
			return continuingTransaction;
		}

		public virtual void setContinuingTransaction(bool continuingTransaction)
		{
			this.continuingTransaction = continuingTransaction;
		}

		/// <seealso cref="#createSnapshot(String, String, SnapshotPolicyHandler)"/>
		public virtual ISnapshot getISnapshot()
		{
			// Returns the snapshot stored with setSnapshot, which may be null.
			return getSnapshot();
		}

		public virtual bool isSnapshotEnabled()
		{
			return snapshotEnabled;
		}

		public virtual void setSnapshotEnabled(bool snapshotEnabled)
		{
			this.snapshotEnabled = snapshotEnabled;
		}

		public virtual void setDevModeEnabled(bool devModeEnabled)
		{
			this.devModeEnabled = devModeEnabled;
		}

		public virtual bool isDevModeEnabled()
		{
			return devModeEnabled;
		}

		/// <summary>
		/// Creates a snapshot for this transaction.
		/// </summary>
		/// <param name="policyName"> the name of the policy that matched this business transaction, and should be used to create the snapshot </param>
		/// <param name="reason"> reason for why the snapshot was triggered
		/// </param>
		/// <returns> the snapshot created
		/// </returns>

		public virtual Snapshot createSnapshot(string policyName, string reason, SnapshotPolicyHandler snapshotPolicyHandler)
		{
			return createSnapshot(policyName, reason, snapshotPolicyHandler, null);
		}

		/// <summary>
		/// The EUM client GUID is used only when an EUM context is attached. The cross-app parent
		/// IDs are read only when the breadcrumb exists and allows cross-app snapshots. The new
		/// snapshot is returned but not stored in this context; callers attach it with setSnapshot.
		/// </summary>
		public virtual Snapshot createSnapshot(string policyName, string reason, SnapshotPolicyHandler snapshotPolicyHandler, SnapshotExitCallSummary exitCallSummary)
		{
			string guid = eumContext != null ? eumContext.getClientRequestGUID() : null;

			String crossAppParentRequestGUID = null;
			String crossAppSnapshotExitGUID = null;
			String crossAppParentSnapshotApplicationId = null;
			// if cross-app BT, try to read the parent request GUID for continuity.
			if (crossAppBreadCrumb != null && crossAppBreadCrumb.isSnapshotEnabledForCrossAppBT())
			{
				crossAppParentRequestGUID = crossAppBreadCrumb.getParentTranGUID();
				crossAppSnapshotExitGUID = crossAppBreadCrumb.getParentExitGUID();
				crossAppParentSnapshotApplicationId = crossAppBreadCrumb.getFromAppId();
			}

			Snapshot snapshot = new Snapshot(this, txMonitor.getSnapshotService(), policyName, reason, snapshotPolicyHandler, exitCallSummary, guid, crossAppParentRequestGUID);
			// The parent exit GUID and parent application id are applied only when the breadcrumb
			// supplied them; otherwise the snapshot keeps its own defaults.
			if (crossAppSnapshotExitGUID != null)
				snapshot.setParentSnapshotExitGUID(crossAppSnapshotExitGUID);
			if (crossAppParentSnapshotApplicationId != null)
				snapshot.setParentSnapshotApplicationId(crossAppParentSnapshotApplicationId);

			if (logger.IsDebugEnabled)
				logger.Debug($"Snapshot [{getTransaction().getDisplayName()}] with GUID [{getRequestGUID()}] set with EUM GUID [{guid}]");
			// The EUM context is told a snapshot was taken under this policy, with the flag passed
			// as false.
			if (eumContext != null)
			{
				eumContext.notifySnapshotTaken(policyName, false);
			}
			return snapshot;
		}

		public virtual Snapshot getSnapshot()
		{
            return this.snapshot;
		}

		public virtual void setSnapshot(Snapshot snapshot)
		{
            this.snapshot = snapshot;
		}

		/// <summary>
		/// Three cases, chosen by the original context. If this is the original, it builds its
		/// cluster once and returns it. If another context is the original, the call is delegated
		/// there, so segment B of original A gets A's cluster and both share it. With no
		/// identification context, the result is null.
		/// </summary>
		public virtual SnapshotCluster provideSnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler)
		{
			ICurrentTransactionContext originalCtc = getTrueOriginalCTC();
			if (originalCtc == this)
			{
				// The unlocked null check skips locking once the cluster exists;
				// setUpSnapshotCluster checks again under the lock.
				if (snapshotCluster == null)
				{
					setUpSnapshotCluster(snapshotPolicyHandler);
					// Still null here means the transaction was inactive, so no cluster was built
					// and null is returned.
					if (snapshotCluster == null)
					{
						SnapshotCluster.logger().Debug($"Too late to create SnapshotCluster, transaction context inactive for GUID {getRequestGUID()}");
					}
				}
				return snapshotCluster;
			}
			else if (originalCtc != null)
			{
				// Return this same snapshot cluster when performing cross-app BT, so that they can share the same snapshot
				return originalCtc.provideSnapshotCluster(snapshotPolicyHandler);
			}
			return null;
		}

		private void setUpSnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler)
		{

			// Locks on this, the same monitor that prepareToFinishSnapshot uses. The inner null
			// check makes concurrent first callers create at most one cluster.
			lock (this)
			{
				if (isActiveTransaction() && snapshotCluster == null)
				{
					snapshotCluster = new SnapshotCluster(snapshotPolicyHandler, this);
				}
			}

		}

		public virtual void shutDownSnapshotCluster()
		{
			// Reads the field once into a local so the null check and the unpin act on the same
			// object.
			SnapshotCluster sc = snapshotCluster;
			if (sc != null)
			{
				sc.unpin();
			}
		}

		public virtual IList<ComponentLink> getCallerComponentList()
		{
			return callerComponentList;
		}

		public virtual bool isErrorInTransaction()
		{
			// Delegates to the data handler, so it requires setDataHandler to have been called.
			return transactionDataHandler.hasError();
		}

		public virtual string getErrorDetail()
		{
			if (transactionDataHandler.hasError())
			{
				return transactionDataHandler.getErrorHandler().getErrorDescription();
			}
			return null;
		}

		public virtual void setDoNotPropagate(bool doNotPropagate)
		{
			this.doNotPropagate = doNotPropagate;
		}

		/// <summary>
		/// This is used for *internal* agent health type BTs where we don't want to propagate both caller context and
		/// transaction id info and possibly UE header also when calling other services
		/// </summary>
		public virtual bool isDoNotPropagate()
		{
			return doNotPropagate;
		}

		/// <summary>
		/// Returns false and records nothing when the error is not a transaction error, there is no
		/// business transaction, or its id is 0. Only the listed concrete error types get a
		/// registered-BT key here. A continuing transaction with a caller list keys on the BT id
		/// plus that caller chain; any other case keys on the BT id alone.
		/// </summary>
		public virtual bool reportError(IErrorObject error)
		{
			AgentBusinessTransaction bt = getTransaction();
			if (!error.isTransactionError() || bt == null || bt.getId() == 0)
			{
				return false;
			}
			if (error is ProxyErrorObject || error is ThrowableErrorObject || error is LoggerMessageErrorObject || error is ErrorPageObject || error is StringErrorWrapper || error is SimpleStringError || error is HttpErrorCodeObject)
			{
				if (continuingTransaction && callerComponentList != null)
				{
					RegisteredBTKeyWrapper wrap = new RegisteredBTKeyWrapper(new RegisteredBTInfo(bt.getId(), callerComponentList));
					error.setRegisteredBTKey(wrap);
				}
				else
				{
					RegisteredBTKeyWrapper wrap = new RegisteredBTKeyWrapper((long?) bt.getId());
					error.setRegisteredBTKey(wrap);
				}
			}

			return reportErrorForTransaction(error);
		}

		protected internal virtual bool reportErrorForTransaction(IErrorObject error)
		{
		   // getOriginalCTC is non-null only when this context is a secondary segment, so copies
		   // go to a different context and never back to this one.
		   ICurrentTransactionContext originalCtc = getOriginalCTC();
		   bool enableAllRSD = txMonitor.isEnableAllRSDErrorProp() == TransactionSnapshotProperty.Config3WayValue.ENABLED;
		   bool partialDisabled = txMonitor.isEnableAllRSDErrorProp() == TransactionSnapshotProperty.Config3WayValue.PARTIAL_DISABLE;
			if (originalCtc != null)
			{
				// With the setting ENABLED, every error is copied to the original. With
				// PARTIAL_DISABLE, errors are copied only when the original is async. With any
				// other value, nothing is copied.
				if (enableAllRSD || (partialDisabled && originalCtc.isAsyncTransaction()))
				{
					IErrorObject asyncError;
					// Only throwable and string errors can be copied; each is wrapped with the
					// "Caused by Async Segment: " prefix before it goes to the original's handler.
					if (error is IThrowableErrorObject)
					{
						asyncError = new ExtraDetailThrowableErrorWrapper((IThrowableErrorObject) error, "Caused by Async Segment: ");
						originalCtc.getDataHandler().getErrorHandler().reportError(asyncError);
					}
					else if (error is StringError)
					{
						asyncError = new StringErrorWrapper(error, "Caused by Async Segment: ");
						originalCtc.getDataHandler().getErrorHandler().reportError(asyncError);
					}
					else if (logger.IsDebugEnabled)
					{
						logger.Debug("The error object type cannot be recognized.Error is not propagated to original CTC");
					}
				}
			}
			// The unwrapped error always reaches this context's own handler, and that handler's
			// result is what the method returns.
			return getDataHandler().getErrorHandler().reportError(error);
		}

		public virtual ICollection<IErrorObject> getErrors()
		{
			// Returns null rather than an empty collection when no error has been recorded.
			if (getDataHandler().hasError())
			{
				return getDataHandler().getErrorHandler().getErrors();
			}
			return null;
		}

		public virtual string getTransactionIdentifier()
		{
			return transactionIdentifier;
		}

		public virtual void setTransactionIdentifier(string transactionIdentifier)
		{
			this.transactionIdentifier = transactionIdentifier;
		}

		public virtual bool isActiveTransaction()
		{
			return activeTransaction;
		}

		public virtual void setActiveTransaction(bool activeTransaction)
		{
			this.activeTransaction = activeTransaction;
		}

		/// <summary>
		/// Obsolete, yet prepareToFinishSnapshot and shouldLogIfStillAlive still depend on the flag
		/// behind it.
		/// </summary>
		[Obsolete]
		public virtual bool isTransactionEnded()
		{
			return transactionEnded;
		}

		[Obsolete]
		public virtual void setTransactionEnded(bool transactionEnded)
		{
			this.transactionEnded = transactionEnded;
		}

		/// <summary>
		/// The object monitor logs a context that outlives its transaction, with the stack that
		/// created it when leak monitoring captured one.
		/// </summary>
		public virtual bool shouldLogIfStillAlive()
		{
			return !transactionEnded;
		}

		public virtual string getLogStringIfStillAlive()
		{
			// The identity part comes from ToString; the creation stack summary is added only when
			// leak monitoring captured one.
			return "Transaction context still alive: " + ToString()
				+ (stackTraceAtStart == null ? "" : ", created at " + ThreadUtil.getStackSummary(stackTraceAtStart));
		}

		public virtual string getActivityName()
		{
			return activityName;
		}

		public virtual void setActivityName(string activityName)
		{
			this.activityName = activityName;
		}

		public virtual string getSlowInflightRequestMessage()
		{
			return slowInflightRequestMessage;
		}

		public virtual bool isSlowInflightRequest()
		{
			return slowInflightRequestMessage != null;
		}

		public virtual void setSlowInflightRequestMessage(string slowCheckerSnapshotMessage)
		{
			slowInflightRequestMessage = slowCheckerSnapshotMessage;
		}

		public virtual ThresholdCompareResult getThresholdCompareResult()
		{
			return thresholdCompareResult;
		}

		public virtual void setThresholdCompareResult(ThresholdCompareResult thresholdCompareResult)
		{
			this.thresholdCompareResult = thresholdCompareResult;
		}

		public virtual HeaderChain getHeaderChain()
		{
			return headerChain;
		}

		public virtual void setHeaderChain(HeaderChain headerChain)
		{
			this.headerChain = headerChain;
			// Logs the new chain at debug level so header changes can be traced per context.
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Header chain for CTC {ToString()} has been set to {(headerChain != null ? headerChain.ToString() : "null")}");
			}
		}

		/// <summary>
		/// With new correlation on, the GUID comes from the identification context, and this
		/// returns null until one exists because it never creates one. With it off, this returns
		/// the same field as getTransactionIdentifier.
		/// </summary>
		public virtual string getRequestGUID()
		{
			if (TransactionMonitoringService.useNewAsyncCorrelation)
			{
				if (transactionIdentificationContext == null)
				{
					return null;
				}
				return transactionIdentificationContext.getRequestGuid();
			}
			else
			{
				return transactionIdentifier;
			}
		}

		/// <summary>
		/// Same as getRequestGUID, except that in new-correlation mode a missing identification
		/// context is first created by the id manager and stored here.
		/// </summary>
		public virtual string getRequestGUIDAndCreateTicIfNotExist()
		{
			if (TransactionMonitoringService.useNewAsyncCorrelation)
			{
				if (transactionIdentificationContext == null)
				{
					transactionIdentificationContext = txMonitor.getIdManager().initializeTransactionIdentificationContext(this);
				}
				return transactionIdentificationContext.getRequestGuid();
			}
			else
			{
				return transactionIdentifier;
			}
		}

		/// <summary>
		/// In new-correlation mode the GUID is handed to the id manager together with the current
		/// identification context, which may still be null. In the old mode it simply overwrites
		/// transactionIdentifier.
		/// </summary>
		public virtual void setRequestGUID(string requestGUID)
		{
			if (TransactionMonitoringService.useNewAsyncCorrelation)
			{
				txMonitor.getIdManager().resetTransactionIdentificationContext(transactionIdentificationContext, requestGUID, this);
			}
			else
			{
				this.transactionIdentifier = requestGUID;
			}
		}

		/// <summary>
		/// Only the last caller link matters. For callers [A, B], the result is true if B captured
		/// a thread fork; for a null or empty list it is false.
		/// </summary>
		public virtual bool isAsync()
		{
			bool ret = false;
			if (callerComponentList != null)
			{
				int size = callerComponentList.Count;
				ret = callerComponentList.Count == 0 ? false : callerComponentList[size - 1].isCapturingThreadFork();
			}
			return ret;
		}

		public virtual RequestUserExperience? getRequestExperience()
		{
			return requestExperience;
		}

		public virtual void setRequestExperience(RequestUserExperience? requestExperience)
		{
			this.requestExperience = requestExperience;
		}

		public virtual bool isStalledRequest()
		{
			return stallEventMsg != null;
		}

		public virtual void setStallEventMsg(string stallEventMsg)
		{
			this.stallEventMsg = stallEventMsg;
		}

		public virtual string getStallEventMsg()
		{
			return stallEventMsg;
		}

		public virtual bool isMarkedSlowByInflightChecker()
		{
			return markedSlowByInflightChecker;
		}

		public virtual string getSkewAdjustedBeginTimestamp()
		{
			return skewAdjustedBeginTimestamp;
		}

		public virtual void setSkewAdjustedBeginTimestamp(string skewAdjustedBeginTimestamp)
		{
			if (logger.IsDebugEnabled)
			{
				if (!StringOperations.isNotEmpty(skewAdjustedBeginTimestamp) || skewAdjustedBeginTimestamp.Equals("null"))
				{
					logger.Debug($"Setting the skewAdjustedBeginTimestamp = [{skewAdjustedBeginTimestamp}]");
				}
			}
			this.skewAdjustedBeginTimestamp = skewAdjustedBeginTimestamp;
		}


		/// <summary>
		/// Set once in the constructor and never changed.
		/// </summary>
		public virtual long getNodeBeginTimestamp()
		{
			return nodeBeginTimestamp;
		}

		public virtual void setMarkedSlowByInflightChecker(bool markedSlowByInflightChecker)
		{
			this.markedSlowByInflightChecker = markedSlowByInflightChecker;
		}


		public virtual bool isMultiThreadedTransaction()
		{
			return multiThreadedTransaction;
		}

		public virtual void setMultiThreadedTransaction(bool multiThreadedTransaction)
		{
			this.multiThreadedTransaction = multiThreadedTransaction;
		}

		public virtual bool isBackgroundTask()
		{
			return backgroundTask;
		}

		public virtual void setBackgroundTask(bool isBG)
		{
			this.backgroundTask = isBG;
		}

		public virtual string getGlueOperationName()
		{
			return this.glueOperationName;
		}

		public virtual void setGlueOperationName(string glueOperationName)
		{
			this.glueOperationName = glueOperationName;
		}

		public virtual IMatchPointPayload getPayload()
		{
			return payload;
		}

		public virtual void setPayload(IMatchPointPayload payload)
		{
			this.payload = payload;
		}

		public virtual bool isEueHeaderAddedToResponse()
		{
			return eueHeaderAddedToResponse;
		}

		public virtual void setEueHeaderAddedToResponse(bool eueHeaderAddedToResponse)
		{
			this.eueHeaderAddedToResponse = eueHeaderAddedToResponse;
		}

		public virtual bool isErrorCodeSet()
		{
			return errorCodeSet;
		}

		public virtual void setErrorCodeSet(bool errorCodeSet)
		{
			this.errorCodeSet = errorCodeSet;
		}

	//delegates methods
		public override void setDataGatherers(IList<IRequestDataGatherer> dataGatherers)
		{
			requestDataStoreDelegate.setDataGatherers(dataGatherers);
		}

		public override IList<IRequestDataGatherer> getDataGatherers()
		{
			return requestDataStoreDelegate.getDataGatherers();
		}

		/// <summary>
		/// Returns the store inherited from the base class, not this object.
		/// </summary>
		public virtual IRequestDataStore getRequestDataStore()
		{
			return requestDataStoreDelegate;
		}

		public virtual string getCorrelationHeader()
		{
			return correlationHeader;
		}

		public virtual void setCorrelationHeader(string correlationHeader)
		{
			this.correlationHeader = correlationHeader;
		}

		public virtual TraceContext getTraceContext()
		{
			return traceContext;
		}

		public virtual void setTraceContext(TraceContext traceContext)
		{
			this.traceContext = traceContext;
		}

		public virtual IMatchPointPayload getOwnerMatchPointPayload()
		{
			return ownerMatchPointPayload;
		}

		public virtual void setOwnerMatchPointPayload(IMatchPointPayload ownerMatchPointPayload)
		{
			this.ownerMatchPointPayload = ownerMatchPointPayload;
		}

		public virtual bool isDoNotResolve()
		{
			return doNotResolve;
		}

		public virtual void setDoNotResolve(bool doNotResolve)
		{
			this.doNotResolve = doNotResolve;
		}

		/// <summary>
		/// Adds to the running total, so repeated calls of 100 and 250 give 350; nothing caps or
		/// resets it.
		/// </summary>
		public virtual void incrementContentLength(int contentLength)
		{
			this.contentLength += contentLength;
		}

		public virtual int getContentLength()
		{
			return contentLength;
		}

		/// <summary>
		/// Two contexts are equal only if their runtime types match and their generated numbers
		/// match. An instance of a subclass therefore never equals a plain instance.
		/// </summary>
		public override bool Equals (object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}

			CurrentTransactionContext that = (CurrentTransactionContext) o;
			return hashCode == that.hashCode;
		}


		public virtual TransactionIdentificationContext getTransactionIdentificationContext()
		{
			return transactionIdentificationContext;
		}

		public virtual void setTransactionIdentificationContext(TransactionIdentificationContext transactionIdentificationContext)
		{
			this.transactionIdentificationContext = transactionIdentificationContext;
		}

		public virtual long getSnapshotCacheId()
		{
			return snapshotCacheId;
		}

		public virtual void setSnapshotCacheId(long snapshotCacheId)
		{
			this.snapshotCacheId = snapshotCacheId;
		}

		public virtual string getRootNodeEntryClass()
		{
            // Without a root node, both entry getters return the defaults of RootNode.ROOT_NODE.
            if (rootNode != null)
            {
                return rootNode.getEntryClass();
            }
            return RootNode.ROOT_NODE.getEntryClass();
		}

		public virtual string getRootNodeEntryMethod()
		{
            if (rootNode != null)
            {
                return rootNode.getEntryMethod();
            }
            return RootNode.ROOT_NODE.getEntryMethod();
		}

		public virtual void setRootNode(RootNode rootNode)
		{
			this.rootNode = rootNode;
		}

		public virtual bool mustTakeSnapshot()
		{
			bool mustTakeSnapshot = false;
			// The header is looked up only on a servlet request in the BT context's current
			// request context. With no request context, no servlet request or no header, the
			// result is false.
			ICurrentRequestContext requestContext = txMonitor.getBTContext().getCurrentRequestContext();
			string btSnapshotEnabled;
			if (requestContext != null && requestContext.getServletRequest() != null)
			{
				btSnapshotEnabled = requestContext.getServletRequest().getHeader("alvirelsnapshotenabled");
				// if the request header asked for a snapshot, take the snapshot and stitch it up to the particular transaction.
				if (btSnapshotEnabled != null)
				{
					// safeParseBoolean accepts only "true" or "false", case-insensitive and
					// trimmed, and yields false for any other header text. A header
					// present with "false" returns false without looking further.
					return StringOperations.safeParseBoolean(btSnapshotEnabled, false);
				}
			}
			return mustTakeSnapshot;
		}

		public override int GetHashCode()
		{
			return hashCode;
		}

		public virtual AgentBusinessTransaction getParentBusinessTransaction()
		{
			return parentBusinessTransaction;
		}

		public virtual void setParentBusinessTransaction(AgentBusinessTransaction parentBusinessTransaction)
		{
			this.parentBusinessTransaction = parentBusinessTransaction;
		}

		//Called internally
		public virtual void setEUMContext(EUMContext eumContext)
		{
			this.eumContext = eumContext;
		}

		//Called internally
		public virtual EUMContext getEUMContext()
		{
			return eumContext;
		}

		/// <summary>
		/// Prints transactionIdentifier directly, so in new-correlation mode the GUID held by the
		/// identification context does not appear.
		/// </summary>
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			string entryPointTypeString;
			if (businessTransaction != null)
			{
				entryPointTypeString = ", entryPointType=" + businessTransaction.getEntryPointType();
			}
			else
			{
				entryPointTypeString = "";
			}
			sb.Append("CurrentTransactionContext[").Append("businessTransactions=" + businessTransaction?.ToString()).Append(entryPointTypeString);

			if (transactionIdentifier != null)
			{
				sb.Append(", Transaction / Request GUID=" + transactionIdentifier);
			}

			if (getCurrentExitCall() != null)
			{
				sb.Append(", currentExitCall=" + getCurrentExitCall()?.ToString());
			}
			else
			{
				sb.Append(", currentExitCall=[NULL]");
			}

			if (continuingTransaction)
			{
				sb.Append(", continuingTransaction=" + continuingTransaction.ToString());
			}

			if (snapshotEnabled)
			{
				sb.Append(", snapshotEnabled=" + snapshotEnabled.ToString());
			}
			if (markedSlowByInflightChecker)
			{
				sb.Append(", markedSlowByInflightChecker=" + markedSlowByInflightChecker.ToString());
			}
			if (correlationHeader != null)
			{
				sb.Append(", correlationHeader=" + correlationHeader);
			}
			// Uses the runtime identity hash, not the generated number that Equals and GetHashCode
			// rely on.
			sb.Append(", hashcode=" + RuntimeHelpers.GetHashCode(this).ToString());
			sb.Append(']');
			return sb.ToString();
		}

		public virtual LongArrayList getServiceEndPointIds()
		{
			// Returns null until the first addServiceEndPointId call.
			return serviceEndPointIds;
		}

		public virtual void addServiceEndPointId(long serviceEndPointId)
		{
			// The list is created lazily on first add; ids are appended in call order and
			// duplicates are kept.
			if (serviceEndPointIds == null)
			{
				serviceEndPointIds = new LongArrayList();
			}
			serviceEndPointIds.add(serviceEndPointId);
		}

		/// <summary>
		/// Resource monitoring.  This call increments the socket read stats
		/// </summary>
		/// <param name="readTime"> </param>
		/// <param name="bytesRead"> </param>
		public virtual void socketBytesRead(long readTime, long bytesRead)
		{
			// Does nothing unless socket collection is globally enabled.
			if (TransactionMonitoringService.isSocketCollectionEnabled())
			{
				//Differentiate for CallGraph stats.
				CurrentExitCall currentExitCall = getCurrentExitCall();
				// Reads during an exit call are credited both to that exit call and to the
				// within-exit bucket. For example, a 5-unit read of 200 bytes inside an exit adds
				// 5, 200 and 1 to the within-exit time, bytes and count; the same read outside an
				// exit goes only to the outside-of-exit bucket.
				if (currentExitCall != null)
				{
					currentExitCall.socketBytesRead(readTime, bytesRead);
					timeSpentInSocketReadWithinExit += readTime;
					bytesReadFromSocketWithinExit += bytesRead;
					numSocketReadsWithinExit++;
				}
				else
				{
					timeSpentInSocketReadOutsideOfExit += readTime;
					bytesReadFromSocketOutsideOfExit += bytesRead;
					numSocketReadsOutsideOfExit++;
				}
			}
		}


		/// <summary>
		/// Resource monitoring.  This call increments the socket write stats
		/// </summary>
		/// <param name="writeTime"> </param>
		/// <param name="bytesWritten"> </param>
		public virtual void socketBytesWritten(long writeTime, long bytesWritten)
		{
			if (TransactionMonitoringService.isSocketCollectionEnabled())
			{
				//Differentiate for CallGraph stats.
				CurrentExitCall currentExitCall = getCurrentExitCall();
				// Same split as for reads: the exit call and the within-exit bucket get the write
				// when an exit is current, and the outside-of-exit bucket gets it otherwise.
				if (currentExitCall != null)
				{
					currentExitCall.socketBytesWritten(writeTime, bytesWritten);
					timeSpentInSocketWriteWithinExit += writeTime;
					bytesWrittenToSocketWithinExit += bytesWritten;
					numSocketWritesWithinExit++;
				}
				else
				{
					timeSpentInSocketWriteOutsideOfExit += writeTime;
					bytesWrittenToSocketOutsideOfExit += bytesWritten;
					numSocketWritesOutsideOfExit++;
				}
			}
		}

		/// <summary>
		/// Each of these getters sums the within-exit and outside-of-exit buckets; callers get
		/// totals, not the split.
		/// </summary>
		public virtual int getNumSocketReads()
		{
			return numSocketReadsWithinExit + numSocketReadsOutsideOfExit;
		}

		public virtual long getSocketReadTime()
		{
			return timeSpentInSocketReadWithinExit + timeSpentInSocketReadOutsideOfExit;
		}

		public virtual long getSocketReadBytes()
		{
			return bytesReadFromSocketWithinExit + bytesReadFromSocketOutsideOfExit;
		}

		public virtual int getNumSocketWrites()
		{
			return numSocketWritesWithinExit + numSocketWritesOutsideOfExit;
		}

		public virtual long getSocketWriteTime()
		{
			return timeSpentInSocketWriteWithinExit + timeSpentInSocketWriteOutsideOfExit;
		}

		public virtual long getSocketWriteBytes()
		{
			return bytesWrittenToSocketWithinExit + bytesWrittenToSocketOutsideOfExit;
		}

		public virtual int startOfSocketRead()
		{
			// Pre-increment returns the new depth: the first start returns 1, a nested start
			// returns 2, and the matching end returns 1. A return of 1 on start or 0 on end thus
			// marks the outermost call.
			return ++currentSocketReadMethodsActive;
		}

		public virtual int endOfSocketRead()
		{
			return --currentSocketReadMethodsActive;
		}

		public virtual int startOfSocketWrite()
		{
			return ++currentSocketWriteMethodsActive;
		}

		public virtual int endOfSocketWrite()
		{
			return --currentSocketWriteMethodsActive;
		}

		public virtual bool areStatsAvailable()
		{
			// True as soon as any read or write is counted in either bucket; time or byte totals
			// alone do not matter.
			return numSocketReadsWithinExit + numSocketReadsOutsideOfExit + numSocketWritesWithinExit + numSocketWritesOutsideOfExit > 0 ? true : false;
		}

		/// <summary>
		/// gathers a specified metric name-value pair for an exit point 
		/// </summary>
		/// <param name="metricAggregator"> basic info of the metric including name, clusterrollup and timerollup </param>
		/// <param name="value"> the value of the metric we want to report - if its an average, we'll keep track of occurences too </param>
		/// <param name="isElapsedTimeInNanos"> </param>
		/// <param name="isError"> indicates whether the metric value should be considered 'bad' </param>
		public virtual void reportMetrics(bool isElapsedTimeInNanos, bool isError, GeneralPerformanceDataHolder metricAggregator, long value)
		{
			// Holders are keyed by aggregator, and each keeps one unit mode. If the mode changes,
			// the old holder is flushed and replaced. For example, a nanosecond report creates
			// holder H1; a later non-nano report for the same aggregator flushes H1, stores H2 in
			// its place, and reports the value into H2.
			MetricDataHolder metricDataHolder = metricMap.get(metricAggregator);

			if (metricDataHolder != null && metricDataHolder.isElapsedTimeNanos() != isElapsedTimeInNanos)
			{
				metricDataHolder.flushMetrics();
				metricDataHolder = null; //flush the existing metrics and create new holder with new mode
			}

			if (metricDataHolder == null)
			{
				metricDataHolder = new MetricDataHolder(metricAggregator, isElapsedTimeInNanos);
				metricMap.put(metricAggregator, metricDataHolder);
			}

			metricDataHolder.report(value, isError);
		}

		// Overloaded version of the reportMetrics() method that tracks method exit latency via
		// lightweight objects known as Turbo Agent MetricHolders
		public virtual void reportTurboMetrics(bool isElapsedTimeInNanos, TurboMetricDataHolder metricDataHolder, long value, bool isError)
		{
			// Reports straight into the holder passed in; the map lookup happens earlier, in
			// getTurboMetricHolder.
			metricDataHolder.report(value, isError);
		}

		/// <summary>
		/// This method should ensure that the correct TurboMetricHolder object is going to be
		/// used for this method exit call. If there's a preexisting object for this particular
		/// method exit call, return it so that it can report its metric; else, create a new
		/// metric holder.
		/// </summary>
		/// <param name="customExitPointId">  </param>
		public virtual TurboMetricDataHolder getTurboMetricHolder(long customExitPointId, bool timeElapsedInNanos)
		{
			// The map is created on first use, so contexts that never use turbo exit points carry
			// no map.
			if (turboExitMap == null)
			{
				this.turboExitMap = new ADHashMap<long?, TurboMetricDataHolder>();
			}

			// Repeated calls with the same exit point id return the same holder, so reports for
			// that exit accumulate in one place.
			TurboMetricDataHolder turboMetricHolder = turboExitMap.get((long?) customExitPointId);

			if (turboMetricHolder == null)
			{
				turboMetricHolder = new TurboMetricDataHolder();
				turboExitMap.put((long?) customExitPointId, turboMetricHolder);
			}

			return turboMetricHolder;
		}

		public virtual void flushMetrics()
		{
			// Flushes every holder in both maps but leaves the maps populated, so the same holders
			// remain in use afterwards.
			flushMetrics(metricMap.values());
			if (turboExitMap != null)
			{
				flushMetrics(turboExitMap.values());
			}

		}

		/// <summary>
		/// The generic constraint lets one loop serve both maps, which requires
		/// TurboMetricDataHolder to derive from MetricDataHolder.
		/// </summary>
		private void flushMetrics<T1>(ICollection<T1> metricDataHolders) where T1 : MetricDataHolder
		{
			foreach (T1 metricDataHolder in metricDataHolders)
			{
				metricDataHolder.flushMetrics();
			}
		}

		public virtual bool isRequiresAsyncRootNodeInCallGraph()
		{
			return requiresAsyncRootNodeInCallGraph;
		}

		public virtual void setRequiresAsyncRootNodeInCallGraph(bool requiresAsyncRootNodeInCallGraph)
		{
			this.requiresAsyncRootNodeInCallGraph = requiresAsyncRootNodeInCallGraph;
		}

		public virtual string getClassNameAnchorForCustomRootNodeInCallGraph()
		{
			return classNameAnchorForCustomRootNodeInCallGraph;
		}

		public virtual void setClassNameAnchorForCustomRootNodeInCallGraph(string className)
		{
			this.classNameAnchorForCustomRootNodeInCallGraph = className;
		}


		public virtual string getMethodNameAnchorForCustomRootNodeInCallGraph()
		{
			return methodNameAnchorForCustomRootNodeInCallGraph;
		}

		public virtual void setMethodNameAnchorForCustomRootNodeInCallGraph(string methodName)
		{
			this.methodNameAnchorForCustomRootNodeInCallGraph = methodName;
		}



		public virtual bool isEteLatencyDefinedTransaction()
		{
			return eteLatencyDefinedTransaction;
		}

		public virtual void setEteLatencyDefinedTransaction(bool eteLatencyDefinedTransaction)
		{
			this.eteLatencyDefinedTransaction = eteLatencyDefinedTransaction;
		}

		public virtual bool isAsyncContinuationTransaction()
		{
			// If the explicit async flag is off, a continuing transaction is judged by the exit
			// point type of its last caller link. A non-synchronous type makes it a continuation;
			// a null link or a missing type leaves the result false.
			bool isAsyncContinuationTx = isAsync2ContinuingTransaction;
			if (!isAsyncContinuationTx && continuingTransaction && callerComponentList.Count >= 1)
			{
				ComponentLink lastCallerComponentLink = callerComponentList[callerComponentList.Count - 1];
				if (lastCallerComponentLink != null)
				{
					if (lastCallerComponentLink.getExitPointType().HasValue)
					{
						isAsyncContinuationTx = !TransactionExitPointTypeHelper.isSynchronous(EnumHelper.getName<TransactionExitPointType>((int) lastCallerComponentLink.getExitPointType().Value, lastCallerComponentLink.getExitPointType()));
					}
				}
			}
			return isAsyncContinuationTx;
		}

		public virtual bool hasETELatencyLatencyTimeBeenReported()
		{
			bool isReported = false;
			// Requires an identification context that holds an end-to-end latency timestamp
			// already marked as reported; anything missing yields false.
			if (transactionIdentificationContext != null)
			{
				ETELatencyTimestamp eteLatencyTimestamp = transactionIdentificationContext.getETELatencyTimestamp();
				isReported = eteLatencyTimestamp != null && eteLatencyTimestamp.isMetricHasBeenReported();
			}
			return isReported;
		}

		public virtual void setIsAsync2ContinuingTransaction(bool isAsync2ContinuingTransaction)
		{
			this.isAsync2ContinuingTransaction = isAsync2ContinuingTransaction;
		}

		public virtual string getParentTransactionGUID()
		{
			// Without a breadcrumb there is no cross-app parent, so this returns null.
			if (crossAppBreadCrumb == null)
			{
				return null;
			}
			return crossAppBreadCrumb.getParentTranGUID();
		}

		public virtual bool isSnapshotEnabledForCrossAppBT()
		{
			return crossAppBreadCrumb != null && crossAppBreadCrumb.isSnapshotEnabledForCrossAppBT();
		}

		public virtual void setNumberOfHeapAllocations(long numHeapAllocations)
		{
			numberOfHeapAllocations = numHeapAllocations;
		}

		public virtual long getNumberOfHeapAllocations()
		{
			return numberOfHeapAllocations;
		}

		public virtual int incrementAndGetInProcessSegmentsCount()
		{
			// Increments whichever counter is installed at the time, so when the counter object is
			// held elsewhere as well, every holder sees the new value.
			return inProcessSegmentsCount.incrementAndGet();
		}

		public virtual void setInProcessSegmentsCounter(IAgentAtomicInteger asyncSegmentCounter)
		{
			this.inProcessSegmentsCount = asyncSegmentCounter;
		}

		public virtual IAgentAtomicInteger getInProcessSegmentsCounter()
		{
			return inProcessSegmentsCount;
		}

		public virtual bool isComponentIdCorrected()
		{
			return componentIdCorrected;
		}

		public virtual void setComponentIdCorrected(bool isCorrected)
		{
			componentIdCorrected = isCorrected;
		}
		public virtual IThreadPoolResource getAssociatedThreadPool()
		{
			return threadPoolCurrentlyRunningOn;
		}

		public virtual void notifyResourceOwned(IResource resource, object realResource)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"notifyResourceOwned() called for resource=\"{((resource != null) ? resource.ToString() : "null")}\" ctc=\"{ToString()}\"");
			}

			// Ownership changes are recorded only on the current exit call; outside an exit call
			// nothing is recorded at this level.
			CurrentExitCall currentEc = getCurrentExitCall();
			if (currentEc != null)
			{
				currentEc.notifyResourceOwned(resource, realResource);
			}
		}      
		public virtual void notifyResourceNotOwned(IResource resource, object realResource)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"notifyResourceNotOwned() called for resource=\"{((resource != null) ? resource.ToString() : "null")}\" ctc=\"{ToString()}\"");
			}
			CurrentExitCall currentEc = getCurrentExitCall();
			if (currentEc != null)
			{
				currentEc.notifyResourceNotOwned(resource, realResource);
			}
		}   
		public virtual void incrementResourceTime(IResource resource, string metricName, long time)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"incrementResourceTime() called for resource=\"{((resource != null) ? resource.ToString() : "null")}\" ctc=\"{ToString()}\" type=\"{((metricName != null) ? metricName : "null")}\"");
			}
			// Time is always added to the transaction-wide holder, and also to the current exit
			// call when there is one, so exit-call time is a share of the transaction total.
			this.resourceUsageHolder.incrementResourceTime(resource, metricName, time);

			CurrentExitCall currentEc = getCurrentExitCall();
			if (currentEc != null)
			{
				currentEc.incrementResourceTime(resource, metricName, time);
			}
		}  

		/// <summary>
		/// Called when the remainder of the transaction is being sent.  This means any lazy stuff will be computed,
		/// avoiding the instantiation of lots of objects.
		/// </summary>
		public virtual void incrementResourceAggregatorsAtEndOfTran()
		{
			AgentBusinessTransaction transaction = getTransaction();
			// Runs only for a transaction with an id above 0; the transaction itself must not be
			// null, since getId is called on it directly.
			if (transaction.getId() > 0)
			{
				BTPerformanceDataHolder btPerformanceDataHolder = transaction.getPerformanceDataHolder();
				ADMap<IResource, ADMap<string, ADLong>> mapOfResourceUsage = this.resourceUsageHolder.getMapOfResourceUsage();
				// A null usage map means no resource time was recorded, so nothing is reported.
				if (mapOfResourceUsage == null)
				{
					return;
				}
				// One report per resource and metric name pair. Two resources with two metric
				// names each give four reportResourceData calls, each carrying this node's
				// component id and the caller component list.
				foreach (IResource resource in mapOfResourceUsage.Keys)
				{
					ADMap<string, ADLong> metricNameToLongMap = mapOfResourceUsage.get(resource);
					foreach (string metricName in metricNameToLongMap.Keys)
					{
						ADLong timeForMetric = metricNameToLongMap.get(metricName);
						btPerformanceDataHolder.reportResourceData(TransactionMonitoringService.getComponentIDString(), resource, metricName, getCallerComponentList(), timeForMetric.get().Value, this);
					}
				}
			}
		}

		public virtual ResourceUsageHolder getResourceUsageHolder()
		{
			return resourceUsageHolder;
		}

		public virtual void notifyWaitingForResource(IResource resource)
		{
			// A non-null resource starts a wait and records the current time as its start. A null
			// argument ends the previous wait.
			if (resource != null)
			{
				timeWaitStarted = new AgentAtomicLongImpl(ClockUtils.getCurrentTime());
			}
			else if (resourceWaitingFor != null && isSnapshotEnabled() && timeWaitStarted.get() > 0)
			{
				Snapshot snapshot = getSnapshot();
				if (snapshot != null)
				{
					long time = ClockUtils.getCurrentTime() - timeWaitStarted.get();
					snapshot.addDelayForResource(resourceWaitingFor, timeWaitStarted.get(), time);
				}
			}
			// Stored in both branches, so a call with null also clears the resource being waited
			// for.
			resourceWaitingFor = resource;
		}

		public virtual IResource getWaitingForResource()
		{
			return resourceWaitingFor;
		}
		public virtual long getTimeWaitingForThreadPool()
		{
			// Stays 0 unless a thread pool was found at construction.
			return timeWaitingForThreadPool;
		}

		public virtual void setAsyncTransaction(bool asyncTransaction)
		{
			this.asyncTransaction = asyncTransaction;
		}

		public virtual bool isAsyncTransaction()
		{
			return asyncTransaction;
		}

		public virtual void setStartOfAsync(bool startOfAsync)
		{
			this.startOfAsync = startOfAsync;
		}

		public virtual bool isStartOfAsync()
		{
			return startOfAsync;
		}

		public virtual void setDispatched(bool dispatched)
		{
			this.dispatched = dispatched;
		}

		/// <summary>
		/// Set to true when an async invocation started, and sets the CTC to active. </summary>
		/// <returns> true when an async event is used to continue a transaction. </returns>
		public virtual bool isDispatched()
		{
			return dispatched;
		}

		public virtual bool isRegistered()
		{
			// False whenever there is no business transaction.
			return businessTransaction != null && businessTransaction.isRegistered();
		}

		public virtual bool isSocketEventNotified()
		{
			return socketEventNotified;
		}

		public virtual void setSocketEventNotified(bool isSocketEventNotifiedOnMethodBegin)
		{
			this.socketEventNotified = isSocketEventNotifiedOnMethodBegin;
		}

		public virtual long getStartTime()
		{
			// The start time lives in the data handler, so this and the setter below need it to be
			// set.
			return transactionDataHandler.getStartTime();
		}

		public virtual void setStartTime(long startTime)
		{
			transactionDataHandler.setStartTime(startTime);
		}

		public virtual void endSegment(ICurrentRequestContext currentRequestContext)
		{
			// Only the first call reaches the data handler; later calls do nothing, because
			// segmentEnded stays true.
			if (!segmentEnded)
			{
				transactionDataHandler.endSegment(currentRequestContext);
				segmentEnded = true;
			}
		}

		public virtual void reportSegmentUnlessInExecutorMode()
		{
			// Reporting needs the segment to be ended first; calling it earlier throws
			// InvalidOperationException.
			if (!segmentEnded)
			{
				throw new InvalidOperationException("The segment has not ended, meaning this method was invoked prior to endSegment");
			}
			doReportSegment();
		}

		/// <summary>
		/// Overridable hook for subclasses; the base version hands this context to the data handler
		/// for reporting.
		/// </summary>
		protected internal virtual void doReportSegment()
		{
			transactionDataHandler.reportSegment(this);
		}

		public virtual void setTotalTime(int totalTime)
		{
			transactionDataHandler.setTotalTime(totalTime);
		}

		public virtual int getTotalTime()
		{
			return transactionDataHandler.getTotalTime();
		}

		/// <summary>
		/// Synchronized on this instance, the same monitor setUpSnapshotCluster locks, so the two
		/// cannot interleave. The ended flag is set even when there is no snapshot, which stops the
		/// still-alive logging for this context.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void prepareToFinishSnapshot()
		{
			if (isSnapshotEnabled() && snapshot != null)
			{
				snapshot.prepareFinishSnapshot();
			}

			setTransactionEnded(true);
		}

		public virtual void setSegmentSent()
		{
			// One-way flag: nothing in this class sets it back to false.
			this.isSegmentSentValue = true;
		}

		public virtual bool isSegmentSent()
		{
			return isSegmentSentValue;
		}

		public virtual bool isInsideVertxMessageReply()
		{
			return insideVertxMessageReply;
		}

		public virtual void setInsideVertxMessageReply(bool insideVertxMessageReply)
		{
			this.insideVertxMessageReply = insideVertxMessageReply;
		}

	}
}
