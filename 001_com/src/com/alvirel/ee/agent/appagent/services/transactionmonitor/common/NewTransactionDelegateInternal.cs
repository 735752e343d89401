/*
 * Runs the lifecycle of API-driven business transactions. It begins originating or continuing
 * transactions, attaches worker threads to them and detaches them, then ends the transactions.
 * Each begin builds a context, registers it with the transaction id manager, starts it in the
 * transaction monitor and adds it to the watchman's watch list. Each end looks the context up,
 * locks it, ends and reports its segment, then removes it from the id manager and the watch list.
 * A begin finds an existing context for the same identifier and ends it first. Identifiers whose
 * correlation was disabled are kept in a bounded map, so later end or add calls return false
 * without warning. Per-thread state lives in thread-locals that a hot disable clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.agent.util.bounded.collections;
	using com.alvirel.ee.agent.util;
	using ILogger = global::AlviRel.Log.ILogger;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using AsyncTransactionConfig = com.alvirel.ee.controller.api.dto.AsyncTransactionConfig;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using RootNode = com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode;
	using Snapshot = com.alvirel.ee.agent.appagent.services.snapshot.Snapshot;
	using AsyncTransactionUtil = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncTransactionUtil;
	using AsyncPayloadContextMap = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap;
	using AsyncCorrelationADDRepository = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository;
	using AsyncMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncMetricReporter;
	using AsyncMessagingType = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.messagetypes.AsyncMessagingType;
	using ITransactionCorrelator = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.ITransactionCorrelator;
	using TransactionCorrelatorInstance = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelatorInstance;
	using ICurrentRequestContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using ITransactionEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionEntryPointInterceptor;
	using IServiceEndpointDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.IServiceEndpointDetector;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using LocalSegmentContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.LocalSegmentContext;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using ReflectionException = com.alvirel.ee.agent.util.reflect.ReflectionException;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using SimpleStringError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.SimpleStringError;
	using ResultSetTracker = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.ResultSetTracker;
	using RMICorelationHolder = com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi.RMICorelationHolder;

	public class NewTransactionDelegateInternal : ITransactionDelegateInternal, IBTDataLifecycleListener, ITransactionCleaner
	{
		/// <summary>
		/// Limit property name handed to the context stash map built in each constructor.
		/// </summary>
		private const string SDK_CTC_STASH_LIMIT = "sdk-ctc-stash-limit";
		private static readonly ILogger logger = new global::AlviRel.Log.LazyLogger("com.alvirel.tm.NewTransactionDelegateInternal");

		/// <summary>
		/// Throttled wrapper around the main logger. Only beginOriginatingTransaction uses it,
		/// where the same message can fire on many calls.
		/// </summary>
		private static readonly ILogger rateLimitLogger = global::AlviRel.Log.LogManager.CreateRateLimitLogger(logger, 8, 300000L);

		/// <summary>
		/// One interceptor shared by every context's initTransaction call in this class.
		/// </summary>
		private static readonly ITransactionEntryPointInterceptor markerInterceptor = NewTransactionDelegateInternalHelper.getClassMethodInterceptor();
		/// <summary>
		/// Static per-thread exit call. setActivityNameForCurrentThread copies the activity name
		/// into it when one is present, and removeCurrentThreadFromTransaction clears it for the
		/// thread.
		/// </summary>
		private static readonly ClearableThreadLocal<SnapshotExitCall> currentThreadSnapshotExitCall = new ClearableThreadLocal<SnapshotExitCall>();
		/// <summary>
		/// Per-thread flag, set to true when addCurrentThreadToTransaction meets a disabled
		/// identifier and back to false after a successful add. The activity and property setters
		/// check it and return false while it is true.
		/// </summary>
		private readonly ClearableThreadLocal<bool?> disabledTx = new TDIClearableThreadLocal();

		internal class TDIClearableThreadLocal : com.alvirel.ee.agent.util.ClearableThreadLocal<bool?>
		{
			/// <summary>
			/// Starting at false means checkIfDisabled can read .Value on a thread that never set
			/// the flag.
			/// </summary>
			protected internal override bool? initialValue()
			{
				return false;
			}
		}

		/// <summary>
		/// Decides, from the correlation header of a continuing begin that produced no context,
		/// whether the identifier is recorded as disabled or only logged as a failure.
		/// </summary>
		private readonly DisablingHeaderReader disablingHeaderReader;

		/// <summary>
		/// Cache for storing txId -> transaction names mapping when we do not know whether the downstream call is a cross app or not in nested cross-app calls
		/// and the latest registerIncomingRequest() is not enough
		/// key = TransactionIdentifier
		/// value = String
		/// </summary>
		private readonly ADConcurrentHashMap<ITransactionIdentifier, string> disabledTransactions;

		/// <summary>
		/// this cache is added to fix the memory leak bug during nested asynchronous transaction map.
		/// key = caller thread object
		/// value = caller tran context object
		/// </summary>
		private readonly BoundedConcurrentWeakKeyIdentityHashMap<object, ICurrentTransactionContext> asyncEndCTCMap;

		/// <summary>
		/// Tracks live transactions and added threads against the API and thread-activity timeouts.
		/// It is built through the overridable factory and receives this delegate.
		/// </summary>
		private readonly NewTransactionWatchman watchman;

		private readonly ITransactionIdManager txIdManager;

		private readonly ITransactionMonitor txMonitor;

		private readonly ITransactionCorrelator txCorrelator;

		private readonly IServiceEndpointDetector serviceEndpointDelegate;

		private readonly AsyncCorrelationADDRepository asyncCorrelationADDRepository;

		/// <summary>
		/// Reads both timeouts from the property map. safeParseInteger falls back to 30 and 300
		/// seconds when a key is missing or does not parse, so an empty map gives watchman timeouts
		/// of 30 and 300.
		/// </summary>
		public NewTransactionDelegateInternal(IConfigManager iConfigManager, IAgentSchedulerManager schedulerManager, ADMap<string, string> props, ITransactionIdManager txIdManager, AsyncCorrelationADDRepository asyncCorrelationADDRepository, AsyncPayloadContextMap asyncPayloadContextMap, ThreadLocalManager threadLocalManager, AsyncTransactionUtil asyncTransactionUtil, DisablingHeaderReader disablingHeaderReader, IServiceEndpointDetector serviceEndpointDelegate) : this(iConfigManager, schedulerManager, StringOperations.safeParseInteger(props.get("api-transaction-timeout-in-seconds"), 30), StringOperations.safeParseInteger(props.get("api-thread-activity-timeout-in-seconds"), 300), txIdManager, asyncCorrelationADDRepository, asyncPayloadContextMap, threadLocalManager, asyncTransactionUtil, disablingHeaderReader, serviceEndpointDelegate)
		{
		}

		public NewTransactionDelegateInternal(IConfigManager iConfigManager, IAgentSchedulerManager schedulerManager, int apiTimeout, int threadActivityTimeout, ITransactionIdManager txIdManager, AsyncCorrelationADDRepository asyncCorrelationADDRepository, AsyncPayloadContextMap asyncPayloadContextMap, ThreadLocalManager threadLocalManager, AsyncTransactionUtil asyncTransactionUtil, DisablingHeaderReader disablingHeaderReader, IServiceEndpointDetector serviceEndpointDelegate)
		{
			watchman = createNewTransactionWatchman(iConfigManager, schedulerManager.getAgentGlobalScheduler(), apiTimeout, threadActivityTimeout);
			// Capacity is bounded at 2000 identifiers under the named limit property, so disabled
			// identifiers that never see a matching end cannot grow the map without limit.
			disabledTransactions = new BoundedConcurrentHashMap<ITransactionIdentifier, string>(4, 2000, "TransactionMonitoringService", "NewTransactionDelegateInternal-disabledTransactions-limit");
			asyncEndCTCMap = new BoundedConcurrentWeakKeyIdentityHashMap<object, ICurrentTransactionContext>(schedulerManager, 500, "TransactionMonitoringService", SDK_CTC_STASH_LIMIT, null, logger);
			this.txIdManager = txIdManager;
			// The production constructor takes the monitor from the static service and builds its
			// own correlator. The constructor below takes both as parameters instead.
			txMonitor = TransactionMonitoringService.getTransactionMonitor();
			txCorrelator = new TransactionCorrelatorInstance();
			this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			this.serviceEndpointDelegate = serviceEndpointDelegate;
			this.disablingHeaderReader = disablingHeaderReader;
		}

		/// <summary>
		/// used only for unit tests.
		/// </summary>
		protected internal NewTransactionDelegateInternal(IConfigManager iConfigManager, IAgentSchedulerManager schedulerManager, int apiTimeout, int threadActivityTimeout, ITransactionMonitor txMonitor, ITransactionIdManager txIdManager, ITransactionCorrelator txCorrelator, AsyncCorrelationADDRepository asyncCorrelationADDRepository, AsyncPayloadContextMap asyncPayloadContextMap, ThreadLocalManager threadLocalManager, AsyncTransactionUtil asyncTransactionUtil, DisablingHeaderReader disablingHeaderReader, IServiceEndpointDetector serviceEndpointDelegate)
		{
			// Same setup as the public constructor, except that the monitor and correlator come in
			// as arguments.
			watchman = createNewTransactionWatchman(iConfigManager, schedulerManager.getAgentGlobalScheduler(), apiTimeout, threadActivityTimeout);
			disabledTransactions = new BoundedConcurrentHashMap<ITransactionIdentifier, string>(4, 2000, "TransactionMonitoringService", "NewTransactionDelegateInternal-disabledTransactions-limit");
			asyncEndCTCMap = new BoundedConcurrentWeakKeyIdentityHashMap<object, ICurrentTransactionContext>(schedulerManager, 500, "TransactionMonitoringService", SDK_CTC_STASH_LIMIT, null, logger);
			this.txIdManager = txIdManager;
			this.txMonitor = txMonitor;
			this.txCorrelator = txCorrelator;
			this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			this.serviceEndpointDelegate = serviceEndpointDelegate;
			this.disablingHeaderReader = disablingHeaderReader;
		}

		/// <summary>
		/// Overridable so a different watchman can be substituted. The watchman receives this
		/// delegate as well as the scheduler and the two timeouts.
		/// </summary>
		protected internal virtual NewTransactionWatchman createNewTransactionWatchman(IConfigManager iConfigManager, IAgentScheduledExecutorService scheduler, int apiTimeout, int threadActivityTimeout)
		{
			return new NewTransactionWatchman(this, iConfigManager, scheduler, apiTimeout, threadActivityTimeout);
		}

		/// <summary>
		/// Moves the watch-list entry to the new id, so timeout tracking follows the renamed
		/// transaction.
		/// </summary>
		public virtual void onResetTransactionId(string oldTransactionId, string newTransactionId)
		{
			watchman.resetTransactionFromWatchList(oldTransactionId, newTransactionId);
		}

		/// <summary>
		/// Uses the calling thread's BT context. The finally step of the full overload therefore
		/// clears the holder of the thread that makes the call.
		/// </summary>
		public virtual bool endContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread)
		{
			return endContinuingTransaction(transactionIdentifier, multithread, txMonitor.getBTContext());
		}

		/// <summary>
		/// Diagnoses the context before ending it the same way as a normal end.
		/// </summary>
		public virtual bool killContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread, IBTContext btContext)
		{
			troubleshoot(transactionIdentifier);
			return endContinuingTransaction(transactionIdentifier, multithread, btContext);
		}

		/// <summary>
		/// Only LocalSegmentContext offers diagnostics. Any other context type, or no context at
		/// all, is skipped.
		/// </summary>
		private void troubleshoot(ITransactionIdentifier transactionIdentifier)
		{
			ICurrentTransactionContext context = txIdManager.getTransactionContext(transactionIdentifier);
			if (context is LocalSegmentContext)
			{
				((LocalSegmentContext) context).diagnoseTxn();
			}
		}

		/// <summary>
		/// Returns false only when no context is registered for the identifier. It returns true
		/// even when the context was already inactive, so callers cannot use the result to learn
		/// whether this call did the ending.
		/// </summary>
		public virtual bool endContinuingTransaction(ITransactionIdentifier transactionIdentifier, bool multithread, IBTContext btContext)
		{
			ICurrentTransactionContext currentTransactionContext = txIdManager.getTransactionContext(transactionIdentifier);

			// With no context, thread-local caches are still flushed. An identifier recorded as
			// disabled is taken out and answered with a quiet false. Any other identifier logs a
			// hint that the begin call is missing.
			if (currentTransactionContext == null)
			{
				cleanupThreadLocalData();
				// remove both checks and deletes the entry, so a second end for the same disabled
				// identifier falls through to the info message.
				if (disabledTransactions.remove(transactionIdentifier) != null)
				{
					return false;
				}
				logger.Info($"endContinuingTransaction :: NO transaction associated with this identifier[{transactionIdentifier}]. Please make sure beginContinuingTransaction api is invoked before calling this api ");

				return false;
			}
			// Serializes the end with other code that locks the same context. The inactive branch
			// below handles a context that was already ended, which the log attributes to the
			// timer thread.
			lock (currentTransactionContext)
			{
				try
				{
					if (currentTransactionContext.isActiveTransaction())
					{
						if (multithread)
						{
							// Multithreaded begins pause the snapshot, and it is resumed here so
							// the end is recorded into it.
							txMonitor.resumeSnapshot(currentTransactionContext);
						}
						ICurrentRequestContext requestData = txMonitor.getCurrentRequestContext();
						currentTransactionContext.endSegment(requestData);
						int actualTime = currentTransactionContext.getTotalTime();
						currentTransactionContext.reportSegmentUnlessInExecutorMode();
						// Errors on a context without an active snapshot start one for the sampled
						// error before the snapshot is filled on the next step.
						if (currentTransactionContext.getErrors() != null && !currentTransactionContext.isSnapshotEnabled())
						{
							txMonitor.startSnapshotForSampledError(currentTransactionContext, currentTransactionContext.getTransaction().getId());
						}
						txMonitor.fillSnapshotWithCSD(currentTransactionContext, requestData);

						txMonitor.onTransactionEnd(currentTransactionContext);

						IList<ComponentLink> callerChain = currentTransactionContext.getCallerComponentList();
						// Only the last caller link matters. An incoming-call occurrence is added
						// when the context is marked do-not-resolve, or when the caller id holds
						// the unresolved marker and the link is JMS or a custom async messaging
						// service.
						if (callerChain != null && callerChain.Count > 0)
						{
							ComponentLink lastLinkInChain = callerChain[callerChain.Count - 1];
							string fromComponentId = lastLinkInChain.getFromComponentID();
							TransactionExitPointType? exitPointType = lastLinkInChain.getExitPointType();
							string exitPointSubType = lastLinkInChain.getExitPointSubType();
							if (currentTransactionContext.isDoNotResolve() || (fromComponentId.Contains("{[UNRESOLVED][") && (exitPointType == TransactionExitPointType.JMS || AsyncMessagingType.isCustomAsyncMessagingService(exitPointSubType))))
							{
								txMonitor.getComponentMetricReporter().addToIncomingCallOccurrence(fromComponentId, callerChain, exitPointType, exitPointSubType);
							}
						}
						// Unregistering before the context is marked inactive and removed from the
						// watch list means later lookups for the identifier return null, and a new
						// begin does not force another end.
						txIdManager.removeTransaction(currentTransactionContext);

						currentTransactionContext.setActiveTransaction(false);
						// Removing the entry stops the watchman from timing out a transaction that
						// has already ended.
						watchman.removeTransactionFromWatchList(transactionIdentifier);
						txMonitor.getCrossAppMetricReporter().reportDownstreamCallEnded();

						if (logger.IsDebugEnabled)
						{
							logger.Debug($"In endContinuingTransaction for {currentTransactionContext}, time taken {actualTime}");
						}

						//Mark end of e2e latency segment
						if (currentTransactionContext.isAsyncContinuationTransaction())
						{
							TransactionIdentificationContext ctx = currentTransactionContext.getTransactionIdentificationContext();
							if (ctx != null && ctx.isETELatencyLastThreadOnTierConfigPresent())
							{
								AsyncMetricReporter asyncMetricReporter = txMonitor.getAsyncMetricReporter();
								bool reportEteMetrics = asyncMetricReporter.endE2eLatencySegment(ctx);
								if (reportEteMetrics)
								{
									AsyncTransactionConfig asyncTransactionConfigForEndOnThisTier = ctx.getAsyncTransactionConfigForEndOnThisTier();
									if (asyncTransactionConfigForEndOnThisTier != null)
									{
										logger.Debug($"End-to-end latency metric updated for transaction: {currentTransactionContext.getTransaction().getDisplayName()} config used: {asyncTransactionConfigForEndOnThisTier}");
									}
								}
								// Segment metrics are reported whether or not endE2eLatencySegment
								// returned true. The flag is passed along so the reporter can tell
								// the two cases apart.
								asyncMetricReporter.reportEteLatencySegmentMetrics(ctx, reportEteMetrics);
							}
						}
					}
					else
					{
						logger.Info("In endContinuingTransaction : transaction is not active, it was terminated by timer thread.");
					}
				}
				finally
				{
					// Single-threaded contexts were put in this thread's holder at begin, so they
					// are cleared from it even when the end throws. Multithreaded contexts were
					// never put there.
					if (!multithread)
					{
						txMonitor.removeTransaction(btContext, true);
					}
				}
			}
			return true;
		}

		public virtual int getApiTransactionTimeout()
		{
			return watchman.getApiTransactionTimeout();
		}

		public virtual int getThreadActivityTimeout()
		{
			return watchman.getThreadActivityTimeout();
		}

		/// <summary>
		/// Drops every watched transaction, the disabled identifiers and both thread-locals. A
		/// ReflectionException from a thread-local clear is logged only when isCached reports
		/// false, and the rest of the reset still runs.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			watchman.onTransactionMonitorHotDisable();
			disabledTransactions.clear();
			try
			{
				currentThreadSnapshotExitCall.unsafeClear();
			}
			catch (ReflectionException re)
			{
				if (!re.isCached())
				{
					logger.Warn(re, "Cannot clear current thread snapshot exit call threadlocal map");
				}
			}
			TransactionMonitorHelper.clearCachedState();

			try
			{
				disabledTx.unsafeClear();
			}
			catch (ReflectionException re)
			{
				if (!re.isCached())
				{
					logger.Warn(re, "Cannot clear disabled transactions threadlocal map");
				}
			}
		}

		/// <summary>
		/// Nothing is restored here. State is built again by later begin calls.
		/// </summary>
		public virtual void onTransactionMonitorHotEnable()
		{
		}

		/// <summary>
		/// Returns the passed identification context on success. It returns null when downstream
		/// detection is disabled or when the caller chain is too long, and in both cases no context
		/// is registered.
		/// </summary>
		public virtual TransactionIdentificationContext beginContinuingTransaction(TransactionIdentificationContext transactionIdentificationContext, bool multiThread)
		{
			// A context still registered for the identifier means the previous end never ran. It
			// is ended with the same threading mode before the new one starts.
			if (txIdManager.getTransactionContext(transactionIdentificationContext) != null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("beginContinuingTransaction :: End continuing transaction was not invoked, forcing the end call before beginning a new one");
				}
				endContinuingTransaction(transactionIdentificationContext, multiThread);
			}

			// The shared marker is matched by reference, and a context can also carry the disable
			// flag itself. Either way, detection is disabled on this thread and the identifier is
			// recorded, so the matching end returns false quietly.
			if (transactionIdentificationContext == TransactionIdentificationContext.disableDownStreamTxDetectionMarker || transactionIdentificationContext.isDisableDownStreamTxDetection())
			{
				txMonitor.disableDownstreamTransactionDetection();
                //notify the others to disable transaction discovery on this thread
                disabledTransactions.put(transactionIdentificationContext, "");
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Downstream transaction detection is disabled. Continuing transaction cannot be started for the upstream transaction");
				}
				return null;
			}

			// Stops correlation when the correlator judges the caller chain too long. Nothing is
			// recorded as disabled, so the matching end logs the missing-begin message.
			if (txCorrelator.isCallerChainTooLong(transactionIdentificationContext.getCallerChain()))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Stopping correlation here. Component chaining exceeds metric length limit {CollectionHelper.collectionToString(transactionIdentificationContext.getCallerChain())}");
				}
				return null;
			}

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Create a new BT Object. requestGuid = {transactionIdentificationContext.getBtID()}, requestGuidOrCorrelationHeader = {transactionIdentificationContext.getRequestGuidOrCorrelationHeader()} , callerchain = {CollectionHelper.collectionToString(transactionIdentificationContext.getCallerChain())}");
			}

			ICurrentTransactionContext currentTransactionContext = TransactionMonitorHelper.generateContinuingTransactionContext(txMonitor, transactionIdentificationContext);
			currentTransactionContext.setEteLatencyDefinedTransaction(transactionIdentificationContext.isDefinedETELatencyTransaction());
			// A multithreaded context gets its own data handler and stays out of the thread
			// holder, because threads join it through addCurrentThreadToTransaction. A
			// single-threaded context is bound to the current thread and added to the in-flight
			// set.
			if (multiThread)
			{
				currentTransactionContext.setDataHandler(new TransactionDataHandler(currentTransactionContext));
				currentTransactionContext.setMultiThreadedTransaction(true);
			}
			else
			{
				txMonitor.addToTransactionHolder(currentTransactionContext);
				txMonitor.addToInflightTransactions(currentTransactionContext);
			}
			// The data handler is initialised and the mapping registered before
			// onTransactionStart, so listeners reached from the start can already look the context
			// up.
			currentTransactionContext.getDataHandler().initTransaction(markerInterceptor);
			txIdManager.addTransactionIdentificationContextToCurrentTransactionContextMapping(transactionIdentificationContext, currentTransactionContext);


			txMonitor.onTransactionStart(currentTransactionContext, RootNode.ROOT_NODE);

			if (multiThread)
			{
				// This pause is undone by resumeSnapshot in endContinuingTransaction.
				txMonitor.pauseSnapshot(currentTransactionContext);
			}

			// The third argument is true for continuing transactions. beginOriginatingTransaction
			// passes false.
			watchman.addTransactionToWatchList(transactionIdentificationContext, multiThread, true);

			return transactionIdentificationContext;
		}

		/// <summary>
		/// Builds from the transaction already on the current thread instead of parsing the header.
		/// The header is still used for logging and the disabling check, and it is returned on
		/// success.
		/// </summary>
		public virtual string continueTransaction(string alviRelTransactionHeader, bool multiThread, ITransactionIdentifier transactionIdentifier)
		{
			if (txIdManager.getTransactionContext(transactionIdentifier) != null)
			{
				logger.Info("beginContinuingTransaction :: End continuing transaction was not invoked, forcing the end call before begining a new one");
				endContinuingTransaction(transactionIdentifier, multiThread);
			}

			ICurrentTransactionContext context = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
			return updateTransactionContext(transactionIdentifier, context, multiThread, alviRelTransactionHeader);
		}

		public virtual string beginContinuingTransaction(string alviRelTransactionHeader, string uniqueIdentifierForTransaction, bool multiThread)
		{
			// The identifier is built from the header with the flag set to true.
			// endContinuingTransaction(string, bool) builds the same kind of identifier, so
			// passing the same header string to it finds this transaction.
			TransactionIdentifier transactionIdentifier = new TransactionIdentifier(alviRelTransactionHeader, true);
			return beginContinuingTransaction(alviRelTransactionHeader, multiThread, transactionIdentifier);
		}

		public virtual string beginContinuingTransaction(string alviRelTransactionHeader, bool multiThread, ITransactionIdentifier transactionIdentifier)
		{
			if (txIdManager.getTransactionContext(transactionIdentifier) != null)
			{
				logger.Info("beginContinuingTransaction :: End continuing transaction was not invoked, forcing the end call before begining a new one");
				endContinuingTransaction(transactionIdentifier, multiThread);
			}

			// The correlator may return null for a header it cannot use. updateTransactionContext
			// handles that case.
			ICurrentTransactionContext context = txCorrelator.generateContinuingTransactionContext(alviRelTransactionHeader, true);
			return updateTransactionContext(transactionIdentifier, context, multiThread, alviRelTransactionHeader);
		}

		/// <summary>
		/// Shared tail of both header-based begins. It returns the header on success and null when
		/// there is no context, and it mirrors the registration order of the context-based begin
		/// above.
		/// </summary>
		private string updateTransactionContext(ITransactionIdentifier transactionIdentifier, ICurrentTransactionContext context, bool multiThread, string alviRelTransactionHeader)
		{
			if (context == null)
			{
				// When correlation is disabled for the header, the identifier is stored with the
				// header as value and detection is turned off for the thread. Otherwise it is only
				// a warning and nothing is recorded, so the later end logs the missing-begin
				// message.
				if (disablingHeaderReader.shouldDisableCorrelation(new CorrelationHeader(alviRelTransactionHeader)))
				{
					disabledTransactions.put(transactionIdentifier, alviRelTransactionHeader);
					txMonitor.disableDownstreamTransactionDetection();
					logger.Info("beginContinuingTransaction :: Originating businessTransaction not registered yet, multi threaded transaction will not be inititaed for this request thread.");
					return null;
				}
				logger.Warn($"beginContinuingTransaction :: Transaction Context could not be created for alviRelTransactionHeader [{alviRelTransactionHeader}]");
				return null;
			}
			if (multiThread)
			{
				context.setDataHandler(new TransactionDataHandler(context));
				context.setMultiThreadedTransaction(true);
			}
			else
			{
				txMonitor.addToTransactionHolder(context);
				txMonitor.addToInflightTransactions(context);
			}
			context.getDataHandler().initTransaction(markerInterceptor);

			// The context is registered under its own identification context, not the
			// transactionIdentifier argument that the lookups at the top of the header-based
			// begins use.
			txIdManager.addTransactionIdentificationContextToCurrentTransactionContextMapping(context.getTransactionIdentificationContext(), context);
			txMonitor.onTransactionStart(context, RootNode.ROOT_NODE);

			if (multiThread)
			{
				txMonitor.getSnapshotService().pauseSnapshot(context);
			}
			watchman.addTransactionToWatchList(context.getTransactionIdentificationContext(), multiThread, true);
			return alviRelTransactionHeader;
		}

		/// <summary>
		/// Defaults the entry point type to POJO.
		/// </summary>
		public virtual string beginOriginatingTransaction(string transactionName, string uniqueIdentifierForTransaction, bool multiThread)
		{
			return beginOriginatingTransaction(transactionName, uniqueIdentifierForTransaction, multiThread, TransactionEntryPointTypeString.POJO);
		}

		public virtual string beginOriginatingTransaction(string transactionName, string uniqueIdentifierForTransaction, bool multiThread, string entryPointType)
		{
			// Originating identifiers use the false flag. The string overloads of
			// endOriginatingTransaction and addCurrentThreadToTransaction build the same kind, so
			// the same unique id reaches this transaction.
			TransactionIdentifier transactionIdentifier = new TransactionIdentifier(uniqueIdentifierForTransaction, false);
			if (txIdManager.getTransactionContext(transactionIdentifier) != null)
			{
				rateLimitLogger.Info("beginOriginatingTransaction :: End originating transaction was not invoked, forcing the end call before beginning a new one");
				endOriginatingTransaction(uniqueIdentifierForTransaction, multiThread);
			}

			// A null business transaction returns null before any context exists. A later end with
			// this id then finds nothing and logs the missing-begin message.
			AgentBusinessTransaction agentBusinessTransaction = TransactionMonitorHelper.getOrCreateBusinessTransaction(transactionName, entryPointType);

			if (agentBusinessTransaction == null)
			{
				rateLimitLogger.Warn($"beginOriginatingTransaction :: Business Transaction could not be initialized with name [{transactionName}], uniqueIdentifierForTransaction [{transactionIdentifier}] . Multi threaded transaction will not be initiated for this request thread.");
				return null;
			}
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"beginOriginatingTransaction :: Identified Transaction/s  [{agentBusinessTransaction}]");
			}
			// A null context here means the monitor did not accept the transaction, which the
			// error message reports as monitoring disabled.
			ICurrentTransactionContext context = txMonitor.addTransactionToMonitor(agentBusinessTransaction);
			if (context == null)
			{
				rateLimitLogger.Error("Failed to get the current transaction, monitoring is disabled");
				return null;
			}

			context.getDataHandler().initTransaction(markerInterceptor);

			txIdManager.addTransactionIdentificationContextToCurrentTransactionContextMapping(context.getTransactionIdentificationContext(), context);

			txMonitor.onTransactionStart(context, RootNode.ROOT_NODE);

			// Multithreaded originating transactions are detached from the beginning thread, so
			// only threads added later run work under them. Single-threaded ones stay on the
			// thread and are tracked as in flight.
			if (multiThread)
			{
				context.setMultiThreadedTransaction(true);
				txMonitor.getSnapshotService().pauseSnapshot(context);
				txMonitor.removeTransaction(); // important, otherwise the transaction will be tagged multithreaded and will not be cleared from the ThreadLocal
			}
			else
			{
				txMonitor.addToInflightTransactions(context);
			}

			watchman.addTransactionToWatchList(context.getTransactionIdentificationContext(), multiThread, false);

			// Writes the BT id into the breadcrumb of the current thread's BT context when that
			// context has one.
			setBtIdInCrossAppBreadCrumb(txMonitor.getBTContext(), txMonitor.getBTContext().getCurrentTransaction());

			return uniqueIdentifierForTransaction;
		}

		private void setBtIdInCrossAppBreadCrumb(IBTContext btContext, ICurrentTransactionContext transactionContext)
		{
			CrossAppBreadCrumb crossAppBreadCrumb = btContext.getCrossAppBreadCrumb();
			if (crossAppBreadCrumb != null)
			{
				long btId = transactionContext.getTransaction().getId();
				// An id of 0 is treated in this class as a business transaction not yet
				// registered, so it is not written into the breadcrumb.
				if (btId != 0)
				{
					crossAppBreadCrumb.setDownstreamBTid(Convert.ToString(btId));
				}
			}
		}

		/// <summary>
		/// Joins the calling thread to a running transaction as a child segment tagged with the
		/// activity. It returns false when the identifier is unknown or disabled, or when the BT or
		/// activity id is missing.
		/// </summary>
		public virtual bool addCurrentThreadToTransaction(ITransactionIdentifier transactionIdentifier, string activityName, ADMap<string, string> properties)
		{
			ICurrentTransactionContext context = txIdManager.getTransactionContext(transactionIdentifier);

			if (context == null)
			{
				// get leaves the identifier in the map, so every thread added for a disabled
				// transaction hits this branch. Setting the thread flag makes the property and
				// activity setters on this thread return false.
				if (disabledTransactions.get(transactionIdentifier) != null)
				{
					logger.Info("addCurrentThreadToTransaction :: BusinessTransaction not registered yet, multi threaded transaction will not be initiated for this request thread.");
					disabledTx.set(true);
					return false;
				}
				logger.Warn($"addCurrentThreadToTransaction :: In 'addCurrentThreadToTransaction' no transaction is started with the identifier[{transactionIdentifier}]. Please make sure begin...Transaction api is invoked before calling this api ");
				return false;
			}

			ICurrentTransactionContext threadCTC = txMonitor.getCurrentTransaction();
			// This is to handle removeThread/add thread on the same thread. add api is getting invoked before remove api.
			if (threadCTC != null)
			{
				logger.Warn("addCurrentThreadToTransaction ::: Remove current thread was not invoked on this thread, forcing remove call before adding again");
				removeCurrentThreadFromTransaction(null, null);
			}

			long btId = context.getTransaction().getId();
			// The activity id may not be assigned yet. This call can queue the name for
			// registration and return null for now, in which case the add fails below.
			long? addId = asyncCorrelationADDRepository.getRegisteredIdOrQueueForRegistration(activityName);

			//If the dev has messed up the id for the BT or the ADD, then the call will be allowed to continue, but downstream transactions created will not be honored by the controller.
			//To handle this, we disable downstream transaction head detection on this thread.
			if (btId == 0 || addId == null)
			{
				txMonitor.disableDownstreamTransactionDetection();
				logger.Warn("This thread could not be added as the activityName hasn't been registered yet or the BT isn't registered yet.Transaction discovery on this will be disabled");
				return false;
			}

			// The caller chain is cloned so that appending or updating this thread's link leaves
			// the parent transaction's chain unchanged.
			TransactionIdentificationContext transactionIdentificationContext = createTransactionIdentificationContext(context, true);

			updateCallerChainAndSnapshotSequence(context, addId, transactionIdentificationContext);

			// Builds the child segment and copies the correlation state across: continuing mode,
			// snapshot and dev-mode flags, caller chain and skew-adjusted start time.
			threadCTC = txMonitor.addChildSegmentToMonitor(transactionIdentificationContext);

			threadCTC.setTransactionIdentificationContext(transactionIdentificationContext);

			threadCTC.setContinuingTransaction(true);

			threadCTC.setSnapshotEnabled(transactionIdentificationContext.isSnapshotEnabled());
			threadCTC.setDevModeEnabled(transactionIdentificationContext.isDevModeEnabled());

			threadCTC.setCallerComponentList(transactionIdentificationContext.getCallerChain());
			threadCTC.setSkewAdjustedBeginTimestamp(transactionIdentificationContext.getSkewAdjustedOriginTimeStamp());
			// The context is put in the thread holder before the properties step, so
			// getCurrentTransaction there finds this new segment.
			txMonitor.addToTransactionHolder(threadCTC);
			txIdManager.addTransactionIdentificationContextToCurrentTransactionContextMapping(transactionIdentificationContext, threadCTC);
			threadCTC.getDataHandler().initTransaction(markerInterceptor);
			txMonitor.onTransactionStart(threadCTC, RootNode.ROOT_NODE);

			addPropertiesForCurrentThread(properties);

			// Clears any disabled flag left on this pooled thread by an earlier add.
			disabledTx.set(false);
			watchman.addThreadToWatchList(threadCTC);

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Added current thread with activityName [{activityName}], properties [{properties}] to transaction [{context.getTransactionIdentificationContext().getRequestGuidOrCorrelationHeader()}]");
			}
			return true;
		}

		public virtual bool addCurrentThreadToTransaction(string uniqueIdentifierForTransaction, string activityName, ADMap<string, string> properties)
		{
			TransactionIdentifier transactionIdentifier = new TransactionIdentifier(uniqueIdentifierForTransaction, false);
			return addCurrentThreadToTransaction(transactionIdentifier, activityName, properties);
		}

		/// <summary>
		/// Create executor context ( TIContext).
		/// </summary>
		internal virtual TransactionIdentificationContext createTransactionIdentificationContext(ICurrentTransactionContext ctc, bool cloneCallerChain)
		{
			TransactionIdentificationContext downstreamContext = new TransactionIdentificationContext(ctc, false, false, ctc.getRequestGUIDAndCreateTicIfNotExist());
			if (cloneCallerChain)
			{
				// The clone's initial size is the current chain length, with a bound of 500 links
				// under the named limit property.
				BoundedArrayList<ComponentLink> clonedList = new BoundedArrayList<ComponentLink>(ctc.getCallerComponentList().Count, 500, "TransactionMonitoringService", "Tx-NewTransactionDelegateInternal-compLinks-limit");
				foreach (ComponentLink link in ctc.getCallerComponentList())
				{
					// Each link is rebuilt field by field, so setLatestThreadAddId on a clone does
					// not touch the parent's link.
					clonedList.Add(new ComponentLink(link.getFromComponentID(), link.getLatestThreadAddId(), link.getToComponentID(), link.getExitPointType(), link.getExitPointSubType()));
				}
				downstreamContext.setCallerChain(clonedList);
			}
			else
			{
				downstreamContext.setCallerChain(ctc.getCallerComponentList());
			}
			return downstreamContext;
		}

		/// <summary>
		/// Records this thread in the downstream chain. A root context with an empty chain gets one
		/// link from this component. A trailing thread-fork link only has its latest activity id
		/// replaced. Any other chain gets a new link appended.
		/// </summary>
		private void updateCallerChainAndSnapshotSequence(ICurrentTransactionContext ctc, long? addId, TransactionIdentificationContext downStreamTxIdCtx)
		{
			//We need to check if the current Context is the ROOT in which case it wont have a caller chain
			IList<ComponentLink> callerChain = downStreamTxIdCtx.getCallerChain();

			if (callerChain.Count == 0)
			{
				callerChain.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString(), Convert.ToString(addId)));
			}
			else
			{
				// Example: a chain ending in a non-fork link, with addId 7, gains a link of this
				// component id and "7". If the last link captures a thread fork, that link's
				// latest add id becomes "7" and the length stays the same.
				ComponentLink aLink = callerChain[callerChain.Count - 1];
				if (aLink.isCapturingThreadFork())
				{
					aLink.setLatestThreadAddId(Convert.ToString(addId));
				}
				else
				{
					callerChain.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString(), Convert.ToString(addId)));
				}
			}
			// The per-transaction exit call counter increases on every add, so each added thread
			// gets its own snapshot sequence number.
			downStreamTxIdCtx.prepareSnapshotSequenceStringForDownstream(ctc.incrementAndGetExitCallCounter());
		}

		private bool checkIfDisabled()
		{
			// .Value is safe because the thread-local starts at false and this class only ever
			// sets true or false.
			return disabledTx.get().Value;
		}

		/// <summary>
		/// Returns false when the thread is flagged disabled, the name is null or no transaction is
		/// bound to the thread. Otherwise the name goes to the context and to any saved exit call's
		/// detail string.
		/// </summary>
		public virtual bool setActivityNameForCurrentThread(string activityName)
		{
			if (checkIfDisabled())
			{
				return false;
			}
			if (activityName == null)
			{
				return false;
			}

			ICurrentTransactionContext context = txMonitor.getCurrentTransaction();
			if (context == null)
			{
				return false;
			}
			context.setActivityName(activityName);

			SnapshotExitCall savedExitCall = currentThreadSnapshotExitCall.get();
			if (savedExitCall != null)
			{
				savedExitCall.setDetailString(activityName);
			}
			return true;
		}

		/// <summary>
		/// Returns true whenever a transaction is bound to the thread, even when it has no snapshot
		/// and the property is dropped.
		/// </summary>
		public virtual bool addPropertyForCurrentThread(string name, string value)
		{
			if (name == null || checkIfDisabled())
			{
				return false;
			}

			if (txMonitor.getCurrentTransaction() == null)
			{
				return false;
			}

			Snapshot currentSnapshot = getCurrentSnapshot();
			if (currentSnapshot != null)
			{
				currentSnapshot.addToProperty(name, value);
			}

			return true;
		}

		/// <summary>
		/// Same rules as the single-property version. A null or empty map returns false, and each
		/// key is added through its own get.
		/// </summary>
		public virtual bool addPropertiesForCurrentThread(ADMap<string, string> properties)
		{
			if (properties == null || properties.isEmpty() || checkIfDisabled())
			{
				return false;
			}

			if (txMonitor.getCurrentTransaction() == null)
			{
				return false;
			}

			Snapshot currentSnapshot = getCurrentSnapshot();
			if (currentSnapshot != null)
			{
				foreach (string key in properties.Keys)
				{
					currentSnapshot.addToProperty(key, properties.get(key));
				}
			}
			return true;
		}

		private Snapshot getCurrentSnapshot()
		{
			ICurrentTransactionContext context = txMonitor.getCurrentTransaction();

			if (context == null)
			{
				return null;
			}

			return getSnapshot(context);
		}

		private Snapshot getSnapshot(ICurrentTransactionContext context)
		{
			return context.getSnapshot();
		}

		/// <summary>
		/// A throwable is reported to the error monitor and to the thread's own context before the
		/// segment ends. removeThreadFromTransaction can then forward it to the originating
		/// transaction.
		/// </summary>
		public virtual bool removeCurrentThreadFromTransaction(string context, Exception throwable)
		{
			ICurrentTransactionContext currentThreadContext = txMonitor.getCurrentTransaction();

			if (currentThreadContext == null)
			{
				logger.Info("removeCurrentThreadFromTransaction ::: Current thread was not associated with a transaction. Please make sure addCurrentThreadToTransaction api is invoked with a valid transaction id before calling this api");
				return false;
			}

			if (throwable != null)
			{
				IErrorObject errorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorObjectFactory.getErrorObject(throwable, context, new Nullable<long>(-1L));
				txMonitor.getErrorMonitor().reportError(errorObject);
				currentThreadContext.reportError(errorObject);
			}

			try
			{
				removeThreadFromTransaction(currentThreadContext);
				return true;
			}
			finally
			{
				// Runs even when the removal throws, so the thread is freed from the transaction
				// holder and its saved exit call on every path.
				txMonitor.removeTransaction();
				currentThreadSnapshotExitCall.remove();
			}
		}

		/// <summary>
		/// Ends the child segment under the context lock. It is also reached directly by callers
		/// that hold the context rather than running on its thread.
		/// </summary>
		public virtual void removeThreadFromTransaction(ICurrentTransactionContext currentThreadContext)
		{
			lock (currentThreadContext)
			{
				if (currentThreadContext.isActiveTransaction())
				{
					if (currentThreadContext.getDataHandler().hasError())
					{
						// Errors are forwarded only when the originating context can still be
						// found by request GUID. Otherwise they stay on the thread segment alone.
						ICurrentTransactionContext txContext = txIdManager.getOriginatingTransactionContext(currentThreadContext.getRequestGUID());
						if (txContext != null)
						{
							foreach (IErrorObject errorObject in currentThreadContext.getErrors())
							{
								txMonitor.getErrorMonitor().reportError(errorObject);
								string prefixMsg = getErrorMsgPrefix(currentThreadContext);
								txContext.getDataHandler().getErrorHandler().reportThreadError(errorObject, prefixMsg);
							}
						}
					}

					ICurrentRequestContext requestData = txMonitor.getCurrentRequestContext();
					currentThreadContext.endSegment(requestData);
					int actualTime = currentThreadContext.getTotalTime();
					currentThreadContext.reportSegmentUnlessInExecutorMode();

					txMonitor.fillSnapshotWithCSD(currentThreadContext, requestData);

					txMonitor.onTransactionEnd(currentThreadContext);
					txIdManager.removeTransaction(currentThreadContext);

					currentThreadContext.setActiveTransaction(false);
					// Removing the thread from the watch list stops the thread-activity timeout
					// from ending it a second time.
					watchman.removeThreadFromWatchList(currentThreadContext);

					if (logger.IsDebugEnabled)
					{
						logger.Debug($"In removeThreadFromTransaction for name={currentThreadContext.getActivityName()}, thread={Thread.CurrentThread}, time taken={actualTime}");
					}
				}
				else
				{
					logger.Info($"Transaction {currentThreadContext.getActivityName()} is not active, it was terminated by timer thread.");
				}
			}
		}

		/// <summary>
		/// Example: activity "fetch" gives "Occurred in async activity fetch". A null activity
		/// leaves the text with its trailing space.
		/// </summary>
		private string getErrorMsgPrefix(ICurrentTransactionContext currentThreadContext)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Occurred in async activity ");
			if (currentThreadContext.getActivityName() != null)
			{
				sb.Append(currentThreadContext.getActivityName());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds the continuing-kind identifier (flag true) to match
		/// beginContinuingTransaction(string, string, bool).
		/// </summary>
		public virtual bool endContinuingTransaction(string uniqueIdentifierForTransaction, bool multiThread)
		{
			TransactionIdentifier transactionIdentifier = new TransactionIdentifier(uniqueIdentifierForTransaction, true);
			return endContinuingTransaction(transactionIdentifier, multiThread);
		}

		public virtual bool endOriginatingTransaction(string uniqueIdentifierForTransaction, bool multiThread)
		{
			return endOriginatingTransaction(uniqueIdentifierForTransaction, multiThread, null, null);
		}

		/// <summary>
		/// Does nothing when no transaction is bound to the calling thread.
		/// </summary>
		public virtual void markTransactionAsError(string errorDetails)
		{
			ICurrentTransactionContext transactionContext = txMonitor.getCurrentTransaction();
			if (transactionContext != null)
			{
				SimpleStringError error = new SimpleStringError(errorDetails);
				txMonitor.getErrorMonitor().reportError(error, transactionContext);
			}
		}

		/// <summary>
		/// Diagnoses the context first, then ends it like a normal originating end.
		/// </summary>
		public virtual bool killOriginatingTransaction(ITransactionIdentifier transactionIdentifier, bool multiThread, string context, Exception throwable, IBTContext btContext)
		{
			troubleshoot(transactionIdentifier);
			return endOriginatingTransaction(transactionIdentifier, multiThread, context, throwable, btContext);
		}

		public virtual bool endOriginatingTransaction(string uniqueIdentifierForTransaction, bool multiThread, string context, Exception throwable)
		{
			return endOriginatingTransaction(new TransactionIdentifier(uniqueIdentifierForTransaction, false), multiThread, context, throwable, txMonitor.getBTContext());
		}

		/// <summary>
		/// Same lookup and return rules as endContinuingTransaction. A throwable is reported to the
		/// error monitor before the lock is taken.
		/// </summary>
		public virtual bool endOriginatingTransaction(ITransactionIdentifier transactionIdentifier, bool multiThread, string context, Exception throwable, IBTContext btContext)
		{
			ICurrentTransactionContext currentTransactionContext = txIdManager.getTransactionContext(transactionIdentifier);

			if (currentTransactionContext == null)
			{
				cleanupThreadLocalData();

				if (disabledTransactions.get(transactionIdentifier) != null)
				{
					logger.Info("endOriginatingTransaction :: BusinessTransaction not registered yet, multi threaded transaction will not be inititaed for this request thread.");
					// The disabled entry is removed here, so a repeated end with the same
					// identifier gets the missing-begin message.
					disabledTransactions.remove(transactionIdentifier);
					return false;
				}
				logger.Info($"endOriginatingTransaction :: Transaction context not associated with this identifier[{transactionIdentifier}]. Please make sure beginOriginatingTransaction api is invoked before calling this api ");
				return false;
			}

			if (throwable != null)
			{
				IErrorObject errorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorObjectFactory.getErrorObject(throwable, context, new Nullable<long>(-1L));
				txMonitor.getErrorMonitor().reportError(errorObject);
			}

			lock (currentTransactionContext)
			{
				try
				{
					if (currentTransactionContext.isActiveTransaction())
					{
						ITransactionMonitor monitor = this.txMonitor;
						if (multiThread)
						{
							this.txMonitor.getSnapshotService().resumeSnapshot(currentTransactionContext);
						}
                        // Here the sampled-error snapshot starts before endSegment, while the
                        // continuing end starts it after reporting the segment.
                        if (currentTransactionContext.getErrors() != null && !currentTransactionContext.isSnapshotEnabled())
                        {
                            this.txMonitor.startSnapshotForSampledError(currentTransactionContext, currentTransactionContext.getTransaction().getId());
                        }
						ICurrentRequestContext requestData = this.txMonitor.getCurrentRequestContext();
						currentTransactionContext.endSegment(requestData);
						int actualTime = currentTransactionContext.getTotalTime();
						currentTransactionContext.reportSegmentUnlessInExecutorMode();
						monitor.fillSnapshotWithCSD(currentTransactionContext, requestData);

						monitor.onTransactionEnd(currentTransactionContext);
						txIdManager.removeTransaction(currentTransactionContext);
						currentTransactionContext.setActiveTransaction(false);
						watchman.removeTransactionFromWatchList(transactionIdentifier);
						monitor.getCrossAppMetricReporter().reportDownstreamCallEnded();

						if (logger.IsDebugEnabled)
						{
							logger.Debug($"In endOriginatingTransaction for {currentTransactionContext}, time taken {actualTime}");
						}
					}
					else
					{
						logger.Info("In endOriginatingTransaction : transaction is not active, it was terminated by timer thread.");
					}
				}
				finally
				{
					// Same holder cleanup as the continuing end. Only single-threaded transactions
					// were left on the thread.
					if (!multiThread)
					{
						txMonitor.removeTransaction(btContext, true);
					}
				}
			}
			return true;
		}

		// For Unit test
		public virtual void removeFromTransactionWatchList(ICurrentTransactionContext context)
		{
			// Takes the entry off the watch list by the context's own identification context,
			// leaving the transaction registered.
			watchman.removeTransactionFromWatchList(context.getTransactionIdentificationContext());
		}

		/// <summary>
		/// Currently calling it not on webconainer where it comes only on webcontainer and then again at some async point
		/// So in that case it will not work. so we need to create some threadpools for each webcontainer.
		/// 
		/// Have put the method up in the hierarchy chain so that it can be overrided.
		/// </summary>
		protected internal virtual void cleanupThreadLocalData()
		{
			// Flushes the result-set tracker, the SQL cache and the RMI correlation holder for the
			// current thread. Both end paths call it when no context is found, so a failed end
			// does not leave this thread carrying cached data.
			ResultSetTracker.clearCacheForCurrentThread();
			LifeCycleManager.getInjector().getSqlCacheHolder().flushCacheForCurrentThread();
			RMICorelationHolder.getRMICorelationHolder().clear();
		}
	}
}
