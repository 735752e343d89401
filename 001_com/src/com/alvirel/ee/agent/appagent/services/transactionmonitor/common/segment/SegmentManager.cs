/*
 * Tracks asynchronous work for server transactions so that a transaction counts as complete only
 * after every task it handed off has run or been given up. In segment mode, new transactions are
 * built as ServerTransaction objects and kept in activeTransactionsRoll; in legacy mode, plain
 * CurrentTransactionContext objects are returned and nothing is tracked. A task announced by
 * check-in is stored against its object's identity in a bounded weak-key map, and the
 * transaction's async-task count goes up; check-out, cloning, cancel, dispose and lost-entry
 * handling move that count in step with the map. Segments started from a checked-out origin end
 * through endSegment or abortSegment, and a completed transaction leaves the roll. A scheduled
 * TimeoutMonitor aborts stalled transactions and purges their leftover map entries.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using AlviRel.Log;
	using AsyncInstrumentationStrategy = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy;
	using InterceptorHealthMediator = com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.InterceptorHealthMediator;
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using ISegmentManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ISegmentManager;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using IAgentProperties = com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using com.alvirel.ee.agent.util.bounded.collections;
	using AgentReflectionUtility = com.alvirel.ee.agent.util.reflect.AgentReflectionUtility;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using IBTDataLifecycleListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using com.alvirel.ee.util.collections;
	using ConcurrentReferenceHashMap = com.alvirel.ee.util.collections.ConcurrentReferenceHashMap;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;

	public class SegmentManager : ISegmentManager, IBTDataLifecycleListener, AsyncInstrumentationStrategy.Listener, ConcurrentReferenceHashMap.StaleEntryListener<SegmentOriginInfo>
	{
		/// <summary>
		/// Plain logger for all messages except lost-entry warnings, which go through
		/// rateLimitLogger so a burst of lost entries is throttled.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.segment.SegmentManager");

		private static readonly ILogger rateLimitLogger = LogManager.CreateRateLimitLogger(logger, 5, 30000);

		private const int DEFAULT_MAP_SIZE = 2000;

		/// <summary>
		/// Maps a task object, compared by identity and held weakly, to the origin of the segment
		/// it will start; holds at most DEFAULT_MAP_SIZE entries, and entries the map drops on its
		/// own come back through removedValue.
		/// </summary>
		private readonly BoundedConcurrentWeakKeyIdentityHashMap<object, SegmentOriginInfo> futureTaskMap;

		private readonly InterceptorHealthMediator interceptorHealthMediator;

		/// <summary>
		/// Every ServerTransaction created in segment mode stays here until checkCompleteness finds
		/// it completed; hot-disable and the timeout monitor walk this set.
		/// </summary>
		private readonly ConcurrentIdentitySet<ServerTransaction> activeTransactionsRoll;

		private readonly ServerTransactionReporter reporter;

		private com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.StallRequestMonitor stallMonitor;

		private bool legacyMode;

		private const int DEFAULT_MIN_STALL_THRESHOLD_IN_SECONDS = 60;

		/// <summary>
		/// Held in milliseconds (60 seconds gives 60000) and volatile, because the config setter
		/// and the scheduled monitor thread both use it.
		/// </summary>
		private volatile int minStallThreshold = DEFAULT_MIN_STALL_THRESHOLD_IN_SECONDS * 1000;

		public SegmentManager(AsyncInstrumentationStrategy strategy, IAgentSchedulerManager schedulerManager, InterceptorHealthMediator healthMediator, ServerTransactionReporter serverTransactionReporter, IConfigManager configManager)
		{
			interceptorHealthMediator = healthMediator;
			reporter = serverTransactionReporter;
			// Passing this registers the manager as the map's stale-entry listener.
			futureTaskMap = new BoundedConcurrentWeakKeyIdentityHashMap<object, SegmentOriginInfo>(schedulerManager, DEFAULT_MAP_SIZE, "TransactionMonitoringService", "SegmentManager-futureTaskMap-limit", this, logger);
			activeTransactionsRoll = new ConcurrentIdentitySet<ServerTransaction>();
			// The mode must be set before any transaction is created, so the strategy's current
			// setting is read first and then changes are followed through the listener.
			determineMode(strategy.shouldUseConstructorInstrumentationForAsync());
			strategy.registerListener(this);
			// The timeout monitor starts 60 seconds after construction and then runs on a
			// 10-second fixed delay.
			schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(createTimeoutMonitor(), 60, 10, AgentTimeUnit.SECONDS);
			configManager.registerConfigPropertyChangeListener(this);
		}

		[Obsolete]
		public virtual void setStallRequestMonitor(com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.StallRequestMonitor mon)
		{
			stallMonitor = mon;
		}

		public virtual ICurrentTransactionContext createAndStartNewTransaction(AgentBusinessTransaction abt, ITransactionMonitor txMonitor)
		{
			ICurrentTransactionContext transaction;
			// Legacy mode creates no ServerTransaction, so a transaction started here is never
			// added to the roll and never seen by the timeout monitor.
			if (legacyMode)
			{
				transaction = new CurrentTransactionContext(abt);
			}
			else
			{
				// The segment tracker is limited by the monitor's maximum in-process correlation,
				// which bounds how many segments this transaction can obtain permits for.
				ServerTransaction serverTransaction = new ServerTransaction(reporter, abt, new SegmentCountTracker(logger, txMonitor.getMaxInProcessCorrelation()));
				transaction = new LocalSegmentContext(serverTransaction);
				activeTransactionsRoll.add(serverTransaction);
				logger.Trace($"Starting continuing ServerTransaction {serverTransaction}");
			}
			return transaction;
		}

		public virtual ICurrentTransactionContext createContextForThread(AgentBusinessTransaction abt, Thread thread, ITransactionMonitor txMonitor, IAgentProperties agentProperties)
		{
			ICurrentTransactionContext transaction;
			if (legacyMode)
			{
				Thread effectiveThread = thread == null ? Thread.CurrentThread : thread;
				transaction = new CurrentTransactionContext(abt, effectiveThread, txMonitor, agentProperties);
			}
			else
			{
				// A segment context belongs to the thread that creates it, so a context for
				// another thread is rejected outright.
				if (thread != null)
				{
					throw new InvalidOperationException("Cross-thread LocalSegmentContext is not supported");
				}
				ServerTransaction serverTransaction = new ServerTransaction(reporter, abt, new SegmentCountTracker(logger, txMonitor.getMaxInProcessCorrelation()));
				transaction = new LocalSegmentContext(serverTransaction, Thread.CurrentThread, txMonitor, agentProperties);
				activeTransactionsRoll.add(serverTransaction);
				logger.Trace($"Starting top-level ServerTransaction {serverTransaction}");
			}
			return transaction;
		}

		/// <summary>
		/// Returns true only when this call stored the entry and counted it. A duplicate key
		/// returns false and leaves the count unchanged. An aborted transaction, or one with no
		/// room for more announcements, is refused before the map is touched.
		/// </summary>
		public virtual bool checkInFutureTask(object fulcrum, SegmentOriginInfo soi)
		{
			ServerTransaction txn = soi.txn();
			if (txn.isAborted() || !txn.hasRoomForFutureSegmentAnnouncements())
			{
				logger.Debug($"Rejecting check-in request for {txn}");
				return false;
			}
			// putIfAbsent returns null only when no entry existed, so only the first announcement
			// for a given object is counted.
			bool added = futureTaskMap.putIfAbsent(fulcrum, soi) == null;
			if (added)
			{
				try
				{
					incrementTaskCountForTransaction(soi);
					if (logger.IsTraceEnabled)
					{
						logger.Trace($"ServerTransaction@{txn.GetHashCode()} - Checked-in {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
					}
					txn.track(TxnTracer.Action.CHECK_IN, soi, null);
				}
				catch (System.InvalidOperationException e)
				{
					// Removes the entry again when counting fails, so that no map entry is left
					// without a matching count before the exception is rethrown.
					futureTaskMap.remove(fulcrum);
					logger.Warn($"Attempted to announce a future task {AgentReflectionUtility.getClassName(fulcrum.GetType())} for an inactive transaction");
					throw e;
				}
			}
			else if (logger.IsTraceEnabled)
			{
				logger.Trace($"Multiple attempts to register async task for {descriptionOf(fulcrum)}");
			}
			return added;
		}

		public virtual void cancelFutureTask(object fulcrum)
		{
			// killTask both removes the entry and decrements the count, so a cancelled task
			// releases the unit it took at check-in.
			SegmentOriginInfo soi = killTask(fulcrum);
			if (soi != null)
			{
				ServerTransaction txn = soi.txn();
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"ServerTransaction@{txn.GetHashCode()} - Canceled future task {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
				}
				txn.track(TxnTracer.Action.CANCEL, soi, null);
			}
			else
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Failed to cancel future task {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
				}
			}
		}

		/// <summary>
		/// Returns null when the key is absent, or when decrementing fails; in the second case the
		/// entry has already been removed from the map and stays removed.
		/// </summary>
		private SegmentOriginInfo killTask(object fulcrum)
		{
			SegmentOriginInfo soi = futureTaskMap.remove(fulcrum);
			if (soi != null)
			{
				try
				{
					decrementTaskCountForTransaction(soi);
				}
				catch (System.InvalidOperationException e)
				{
					ServerTransaction txn = soi.txn();
					logger.Error(e, $"ServerTransaction@{txn.GetHashCode()} - Error cancelling future task {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
					return null;
				}
			}
			return soi;
		}

		/// <summary>
		/// Leaves the entry in the map so the same origin can be taken by several cloned tasks, and
		/// each successful clone adds its own unit to the count, to be released later by
		/// disposeTask or by segment completion.
		/// </summary>
		public virtual SegmentOriginInfo checkOutClonedTask(object fulcrum)
		{
			SegmentOriginInfo soi = futureTaskMap.get(fulcrum);
			if (soi != null)
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"ServerTransaction@{soi.txn().GetHashCode()} - Checking-out cloned future task {descriptionOf(fulcrum)}, map size remains {futureTaskMap.fastApproximateSize()}");
				}
				if (soi.txn().isAborted())
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Transaction aborted, eliminating future task for {soi.txn()}");
					}
					// An aborted transaction's entry is removed for every future clone, not just
					// this one, and its check-in unit is released.
					killTask(fulcrum);
					return null;
				}
				// When the segment limit is reached, the entry is removed and logged as a cancel,
				// so later clones of the same origin are refused as well.
				if (!newSegmentPermissionGranted(soi))
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Number of segments over the limit, forcefully cancelling task {descriptionOf(fulcrum)} for {soi.txn()}");
					}
					SegmentOriginInfo silentSoi = killTask(fulcrum);
					if (silentSoi != null)
					{
						silentSoi.txn().track(TxnTracer.Action.CANCEL, silentSoi, null);
					}
					return null;
				}
				try
				{
					incrementTaskCountForTransaction(soi);
					soi.txn().track(TxnTracer.Action.CLONE_OUT, soi, null);
					if (logger.IsTraceEnabled)
					{
						logger.Trace($"ServerTransaction@{soi.txn().GetHashCode()} - Checked-out cloned {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
					}
				}
				catch (System.InvalidOperationException)
				{
					logger.Info($"Failure to clone future task {AgentReflectionUtility.getClassName(fulcrum.GetType())}");
					return null;
				}
				// Marked only after counting succeeded; every failure path above returns null
				// before this line.
				soi.markForMultipleUse();
			}
			return soi;
		}

		/// <summary>
		/// Removes the entry, so the unit counted at check-in now belongs to the caller, who
		/// releases it through disposeTask or through the segment it begins.
		/// </summary>
		public virtual SegmentOriginInfo checkOutFutureTask(object fulcrum)
		{
			SegmentOriginInfo soi = futureTaskMap.remove(fulcrum);
			if (soi != null)
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"ServerTransaction@{soi.txn().GetHashCode()} - Checked-out future task {descriptionOf(fulcrum)}, map size is now {futureTaskMap.fastApproximateSize()}");
				}
				soi.txn().track(TxnTracer.Action.CHECK_OUT, soi, null);
				if (soi.txn().isAborted())
				{
					logger.Debug($"Transaction aborted, eliminating future task for {soi.txn()}");
					decrementTaskCountForTransaction(soi);
					return null;
				}
				if (!newSegmentPermissionGranted(soi))
				{
					logger.Debug($"Number of segments over the limit, forcefully disposing task for {soi.txn()}");
					// No permit was granted here, so doDispose is called directly instead of
					// disposeTask, which would return a permit that was never taken.
					doDispose(soi);
					return null;
				}
			}
			return soi;
		}

		private bool newSegmentPermissionGranted(SegmentOriginInfo soi)
		{
			return soi.txn().obtainPermitForNewSegment();
		}

		private void returnUnusedPermit(SegmentOriginInfo soi)
		{
			soi.txn().returnPermitForNewSegment();
		}

		/// <summary>
		/// Reads the entry without removing it and without changing any count or permit.
		/// </summary>
		public virtual SegmentOriginInfo locateFutureTask(object fulcrum)
		{
			SegmentOriginInfo soi = futureTaskMap.get(fulcrum);
			if (logger.IsTraceEnabled)
			{
				if (soi != null)
				{
					logger.Trace($"Located a task for {soi.txn()}");
				}
				else
				{
					logger.Trace($"Failed to locate task for key {descriptionOf(fulcrum)}");
				}
			}
			return soi;
		}

		/// <summary>
		/// For a checked-out origin whose task will not start a segment: the caller's permit goes
		/// back first, then its count unit is released.
		/// </summary>
		public virtual void disposeTask(SegmentOriginInfo soi)
		{
			logger.Trace($"Disposing task for {soi.txn()}");
			returnUnusedPermit(soi);
			doDispose(soi);
		}

		private void doDispose(SegmentOriginInfo soi)
		{
			soi.txn().track(TxnTracer.Action.DISPOSE, soi, null);
			decrementTaskCountForTransaction(soi);
		}

		public virtual ICurrentTransactionContext beginSegment(TransactionIdentificationContext parent, AgentBusinessTransaction abt)
		{
			ICurrentTransactionContext transaction;
			// Only a SegmentOriginInfo ties the new segment to a ServerTransaction; any other
			// parent yields a standalone CurrentTransactionContext that this manager does not
			// track.
			if ((object) parent is SegmentOriginInfo)
			{
				SegmentOriginInfo soi = (SegmentOriginInfo) (object) parent;
				transaction = new LocalSegmentContext(soi.parent(), abt);
				logger.Trace($"Created new segment {transaction} for {soi.txn()}");
				soi.txn().track(TxnTracer.Action.SEGMENT_START, soi, (LocalSegmentContext) transaction);
			}
			else
			{
				transaction = new CurrentTransactionContext(abt);
			}
			return transaction;
		}

		public virtual void endSegment(ICurrentTransactionContext segment)
		{
			// Contexts of any other type need no bookkeeping here and are ignored.
			if (segment is LocalSegmentContext)
			{
				LocalSegmentContext lsc = (LocalSegmentContext) segment;
				logger.Trace($"Ending segment {segment}");
				lsc.txn().track(TxnTracer.Action.SEGMENT_END, null, lsc);
				terminateSegment(lsc);
			}
		}

		public virtual void abortSegment(LocalSegmentContext lsc, string reason)
		{
			logger.Info($"Aborting segment {lsc} reason: {reason}");
			ServerTransaction txn = lsc.txn();
			lsc.txn().track(TxnTracer.Action.SEGMENT_ABORT, null, lsc);
			// Aborts the whole owning transaction, not only this segment, before the segment is
			// terminated.
			txn.abort(reason);
			terminateSegment(lsc);
		}

		private void terminateSegment(LocalSegmentContext segment)
		{
			// When permission is refused, the transaction is not told the segment finished and
			// completeness is not checked; only a warning is logged.
			if (segment.obtainPermissionToTerminate())
			{
				ServerTransaction txn = segment.txn();
				txn.onSegmentComplete(segment);
				checkCompleteness(txn);
			}
			else
			{
				logger.Warn($"Failed to get permission to terminate segment {segment}");
			}
		}

		public virtual void switchInstrumentationStrategy(bool isConstructorStrategy)
		{
			determineMode(isConstructorStrategy);
		}

		private void determineMode(bool isConstructorStrategy)
		{
			// Constructor-based async instrumentation selects legacy mode; the flag only affects
			// transactions created afterwards.
			legacyMode = isConstructorStrategy;
		}

		/// <summary>
		/// Called by the map for an entry it dropped. A failed decrement is swallowed so that the
		/// loss is still traced and the announcing interceptor is still reported as unhealthy.
		/// </summary>
		public virtual void removedValue(SegmentOriginInfo lostEntry)
		{
			rateLimitLogger.Warn($"Detected lost future segment for {lostEntry.txn()}; reporting unhealthy location {lostEntry.getAnnouncingId()}");
			try
			{
				decrementTaskCountForTransaction(lostEntry);
			}
			catch (System.InvalidOperationException)
			{
			}
			lostEntry.txn().track(TxnTracer.Action.LOST_ENTRY, lostEntry, null);
			this.interceptorHealthMediator.recordUnhealthyInterceptor(lostEntry.getAnnouncingId());
		}

		private void incrementTaskCountForTransaction(SegmentOriginInfo soi)
		{
			ServerTransaction txn = soi.txn();
			try
			{
				txn.incrementAsyncTasksCount();
			}
			catch (System.InvalidOperationException e)
			{
				logger.Warn($"Attempted to increment task count for an inactive transaction {txn}");
				throw e;
			}
		}

		/// <summary>
		/// Each decrement is followed by a completeness check, so releasing the last outstanding
		/// unit can take the transaction out of the roll.
		/// </summary>
		private void decrementTaskCountForTransaction(SegmentOriginInfo soi)
		{
			ServerTransaction txn = soi.txn();
			try
			{
				txn.decrementAsyncTasksCount();
				checkCompleteness(txn);
			}
			catch (System.InvalidOperationException e)
			{
				logger.Warn($"Attempted to decrement task count for an inactive transaction {txn}");
				throw e;
			}
		}

		private void checkCompleteness(ServerTransaction txn)
		{
			if (txn.isCompleted())
			{
				activeTransactionsRoll.remove(txn);
			}
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			// Aborting first matters: purgeStaleTaskMapEntries removes only entries whose
			// transaction is already aborted.
			abortAllTransactions("Terminated by Transaction Monitoring disablement");
			purgeStaleTaskMapEntries();
			logger.Info($"Disabled monitoring, task map size is now {futureTaskMap.fastApproximateSize()}");
			interceptorHealthMediator.onTransactionMonitorHotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			SegmentManagerHelper.onTransactionMonitorHotEnable();
			interceptorHealthMediator.onTransactionMonitorHotEnable();
		}

		private void abortAllTransactions(string message)
		{
			foreach (ServerTransaction txn in activeTransactionsRoll.getSet())
			{
				txn.abort(message);
			}
		}

		private void purgeStaleTaskMapEntries()
		{
			// get can return null for a key that another thread removed during the walk; such keys
			// are skipped.
			foreach (object fulcrum in futureTaskMap.Keys)
			{
				SegmentOriginInfo soi = futureTaskMap.get(fulcrum);
				if (soi != null)
				{
					ServerTransaction txn = soi.txn();
					if (txn.isAborted())
					{
						logger.Debug($"Removing stale task map entry with transformationId={soi.getAnnouncingId()} for {txn}");
						futureTaskMap.remove(fulcrum);
						decrementTaskCountForTransaction(soi);
					}
				}
			}
		}

		/// <summary>
		/// Bound to the node property of that key; the value arrives in seconds and is stored in
		/// milliseconds.
		/// </summary>
		[NodeProperty(key = "min-transaction-stall-threshold-in-seconds", defaultValue = DEFAULT_MIN_STALL_THRESHOLD_IN_SECONDS, description = "Minimum threshold for stalling/abandoning asynchronous transactions, in seconds")]
		public virtual void setNewMinStallThreshold(int newMinStallThresholdInSeconds)
		{
			minStallThreshold = newMinStallThresholdInSeconds * 1000;
		}

		internal virtual IAgentRunnable createTimeoutMonitor()
		{
			return new TimeoutMonitor(this);
		}

		private class TimeoutMonitor : IAgentRunnable
		{
			private SegmentManager parent;

			public TimeoutMonitor(SegmentManager parent)
			{
				this.parent = parent;
			}

			public virtual void run()
			{
				try
				{
					// Aborted entries are purged only when a stall monitor is set and at least one
					// active transaction is aborted; map inspection runs on every pass.
					bool needTaskCleanup = false;
					if (parent.stallMonitor != null)
					{
						needTaskCleanup = lookForAbortedTransactions();
					}
					if (needTaskCleanup)
					{
						parent.purgeStaleTaskMapEntries();
					}
					inspectMaps();
				}
				catch (Exception e)
				{
					logger.Error(e, "TimeoutMonitor exception");
				}
			}

			/// <summary>
			/// Returns true if any active transaction is aborted after this pass, whether it was
			/// aborted earlier or here.
			/// </summary>
			private bool lookForAbortedTransactions()
			{
				bool isTaskCleanupRequired = false;

				long now = ClockUtils.getCurrentTime();
				foreach (ServerTransaction txn in parent.activeTransactionsRoll.getSet())
				{
					AgentBusinessTransaction abt = txn.getBusinessTransaction();
					long elapsed = txn.timeElapsedUntil(now);
					// Skips transactions that are already aborted, that have no business
					// transaction, or whose elapsed time equals -4242.
					if (!txn.isAborted() && abt != null && elapsed != -4242L)
					{
						// With the default threshold of 60000 ms, a transaction at 45000 ms is
						// skipped, while one at 90000 ms is passed to the stall monitor.
						if (elapsed < parent.minStallThreshold)
						{
							continue;
						}

						ThresholdCompareResult result = parent.stallMonitor.isStalled(abt, (int) elapsed);
						if (result == null)
						{
							continue;
						}
						// Only an ABANDONED result aborts the transaction, using the monitor's
						// message as the reason; a result without a value falls to the enum
						// default.
						if (result.getResult().GetValueOrDefault() == ThresholdCompareResult.Result.ABANDONED)
						{
							logger.Info($"After {elapsed}ms, timing out {txn}");
							txn.abort(result.getMessage());
						}
					}

					if (txn.isAborted())
					{
						isTaskCleanupRequired = true;
					}
				}

				return isTaskCleanupRequired;
			}

			private void inspectMaps()
			{
				// Receives the map and the roll together so the helper can look at both in the
				// same pass.
				SegmentManagerHelper.inspectMaps(parent.futureTaskMap, parent.activeTransactionsRoll, logger);
			}

		}

		private string descriptionOf(object fulcrum)
		{
			if (fulcrum == null)
			{
				return "NULL";
			}
			// Uses the identity hash code, so a task type that overrides GetHashCode still gets a
			// stable label that matches its identity-map key.
			return AgentReflectionUtility.getClassName(fulcrum.GetType()) + "@" + RuntimeHelpers.GetHashCode(fulcrum);
		}
	}

}
