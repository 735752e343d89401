/*
 * On the forking side, while a valid transaction is current and no exit call is open, this builds
 * a downstream context for the job instance a subclass supplies. It registers that context against
 * the instance with the transaction delegate and records a snapshot exit call for the hand-off.
 * The public static helpers CreateDownStreamTxIdCtx, TrackDownStreamTxIdCtx and
 * CreateSnapshotExitCall run in that order and need a current transaction. The static switches
 * ThreadCorrelationEnabled and TrackAllAsync are shared with the other interceptors here.
 * MethodBegin always returns null, and MethodEnd does nothing.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System.Text;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    // The interceptor is to instrument forking context based on the forking call's callback parameter (instance). 
    // CreateDownStreamTxIdCtx generates a new TIC with the ADD ID; TrackDownStreamTxIdCtx returns false if the callback instance was tracked before,
    // and no more tracking for this forking call will be performed.
    // CreateDownStreamTxIdCtx also adds/converts the ADD ID in the caller chain and updates the sequence ID. 

    // For the execution part, please reference ADotNetForkingThreadExecutionTrackerInterceptor. 
    internal abstract class ADotNetForkingThreadInstanceTrackerInterceptor : IInterceptor
    {
        /// <summary>
        /// When true, the depth limit in UpdateCallerChainAndSnapshotSequence is ignored, and forks
        /// keep being tracked however deep the sequence grows.
        /// </summary>
        public static bool TrackAllAsync = false;

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADotNetForkingThreadInstanceTrackerInterceptor");

        protected ADotNetForkingThreadInstanceTrackerInterceptor() { }

        /// <summary>
        /// Also read by the callback and execution interceptors, which only skip their work when
        /// both this switch and async tracking are off.
        /// </summary>
        public static bool ThreadCorrelationEnabled = true;

        protected abstract object getForkedJobInstance(MethodExecutionEnv env);
        protected abstract string getTechniqueName();

        public abstract string InterceptorName { get; }

        /// <summary>
        /// Makes the "chain too long" warning appear once per process, while later occurrences are
        /// logged only at Debug level.
        /// </summary>
        private static bool _chainTooLongWarned = false;

        /// <summary>
        /// Always returns null, because all the work happens at fork time and MethodEnd needs no
        /// state.
        /// </summary>
        public virtual object MethodBegin(MethodExecutionEnv env)
        {

            if (!ThreadCorrelationEnabled)
            {
                return null;
            }

            ICurrentTransactionContext currentTransactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();

            // An invalidated transaction is treated like no transaction, and nothing is tracked.
            if (currentTransactionContext != null && !currentTransactionContext.isInvalidated())
            {
                string forkedThreadName = getTechniqueName();
                Log.Debug($"name for forking thread = {forkedThreadName}");
                Log.Trace($"Invocation stack trace: {Environment.StackTrace}");

                // Skip it if this tracking is happening in the context of an exit call
                CurrentExitCall maybeCurrentExitCall = TransactionMonitoringService.getTransactionMonitor().getCurrentExitCall();
                if (maybeCurrentExitCall != null)
                {
                    Log.Debug($"{forkedThreadName} not tracked because it is happening in the context of existing exit call {maybeCurrentExitCall.getExitName()}");
                    return null;
                }

                // Get the forked job instance
                object forkedJobInstance = getForkedJobInstance(env);
                if (forkedJobInstance == null)
                {
                    Log.Debug("Missing forked job instance");
                    return null;
                }

                TransactionIdentificationContext newTxIdCtx = CreateDownStreamTxIdCtx(forkedThreadName);
                if (newTxIdCtx == null)
                {
                    return null;
                }

                // The exit call is recorded only when this instance was not tracked before, so
                // forking the same job instance twice yields one hand-off.
                bool hasTracked = TrackThreadExecution(forkedJobInstance, newTxIdCtx);
                if (hasTracked)
                {
                    CreateSnapshotExitCall(forkedThreadName, null, null, newTxIdCtx);
                }
            }
            return null;
        }

        /// <summary>
        /// Either appends a link for this component with the ADD ID, or, when the last link
        /// captures a thread fork, overwrites that link's latest ADD ID instead. It then copies the
        /// existing snapshot sequence, counting its '|' separators. With more than four separators
        /// it returns false unless TrackAllAsync is set. Otherwise it appends '|' and the next exit
        /// call counter: for example "1|2" with counter 7 becomes "1|2|7", while "1|2|3|4|5|6"
        /// (five separators) is rejected. The caller chain has already been changed by the time
        /// false is returned.
        /// </summary>
        private static bool UpdateCallerChainAndSnapshotSequence(
            ICurrentTransactionContext ctc, long? addId, TransactionIdentificationContext downStreamTxIdCtx)
        {

            var callerChain = downStreamTxIdCtx.getCallerChain();
            if (callerChain.Count == 0)
            {
                // addId is non-null here, because CreateDownStreamTxIdCtx returns early on a null
                // ID.
                callerChain.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString(), addId.ToString()));
            }
            else
            {
                ComponentLink lastDetails = callerChain[callerChain.Count - 1];
                if (lastDetails.isCapturingThreadFork())
                {
                    // Converting AsyncBegin into AsyncMid
                    lastDetails.setLatestThreadAddId(addId.ToString());
                }
                else
                {
                    callerChain.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString(), addId.ToString()));
                }
            }

            // Keeping count of the snapshot sequence number for client
            var sb = new StringBuilder();
            String downStreamSequence = downStreamTxIdCtx.getPrimarySnapshotSequenceString();
            if (downStreamSequence != null)
            {
                // Each '|' marks one more level of tracked forking in the sequence.
                int dotCounter = 0;
                foreach (char c in downStreamSequence)
                {
                    if (c == '|')
                    {
                        dotCounter++;
                    }
                    sb.Append(c);
                }

                if (dotCounter > 4 && !TrackAllAsync)
                {
                    return false;
                }
            }

            // No separator is added for a null or empty sequence, so the first hand-off gets just
            // the counter, for example "3".
            if (sb.Length > 0)
            {
                sb.Append("|");
            }

            // This increments the parent transaction's exit call counter, so each hand-off takes a
            // distinct number.
            sb.Append(ctc.incrementAndGetExitCallCounter());
            downStreamTxIdCtx.setPrimarySnapshotSequenceString(sb.ToString());
            return true;
        }

        /// <summary>
        /// Returns null whenever a precondition fails: there is no ADD repository, no ADD ID yet
        /// for the name, no current transaction, the business transaction is unregistered, or the
        /// chain is too deep. Otherwise it returns a child context with the chain, the sequence and
        /// any end-to-end latency timestamp filled in.
        /// </summary>
        public static TransactionIdentificationContext CreateDownStreamTxIdCtx(string name)
        {
            var aCorrelationADDRepository = TransactionMonitoringService.getTransactionMonitor().getAsyncCorrelationADDRepository();
            if (aCorrelationADDRepository == null)
            {
                Log.Warn("Async correlation ADD repository is null.");
                return null;
            }

            // A null ID means the name is not registered yet, so this fork is skipped rather than
            // waiting for registration.
            long? addId = aCorrelationADDRepository.getRegisteredIdOrQueueForRegistration(name);
            if (addId == null)
            {
                Log.Debug("No ADD ID returned.");
                return null;
            }

            ICurrentTransactionContext ctc = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (ctc == null)
            {
                Log.Warn("CTC is null.");
                return null;
            }

            if (!ctc.getTransaction().isRegistered())
            {
                Log.Debug("BT is not registered yet.");
                return null;
            }

            // The parent needs its own identification context before a child context is derived
            // from it.
            if (ctc.getTransactionIdentificationContext() == null)
            {
                TransactionMonitoringService.getTransactionIdManager().initializeTransactionIdentificationContext(ctc);
            }

            var downStreamTxIdCtx = new TransactionIdentificationContext(ctc, false,
                true, ctc.getRequestGUIDAndCreateTicIfNotExist());
            downStreamTxIdCtx.setAddRegisteredName(name);

            if (!UpdateCallerChainAndSnapshotSequence(ctc, addId, downStreamTxIdCtx))
            {
                if (!_chainTooLongWarned)
                {
                    Log.Warn("Chain of tracked thread activities too long. Will stop tracking here.");
                    _chainTooLongWarned = true;
                }

                Log.Debug($"Chain of tracked thread activities too long. Stack trace: {Environment.StackTrace}");
                return null;
            }

            // The child shares the parent's end-to-end latency timestamp object, created if it is
            // missing, and adds one operation for the forked work. TrackDownStreamTxIdCtx
            // subtracts it again when the job turns out to be tracked already.
            if (TransactionMonitorHelper.determineIfETELatencyDefinedTransaction(ctc))
            {
                TransactionMonitorHelper.markTIContextAsETELatencyTransaction(ctc, downStreamTxIdCtx);

                var timestamp = ctc.getTransactionIdentificationContext().getETELatencyTimestamp();

                if (timestamp == null)
                {
                    timestamp = TransactionMonitoringService.getEteLatencyCorrelationDelegator().createETELatencyTimestamp(ctc);
                    Log.Debug($"No ETELatency timestamp present, created new ETELatency timestamp with time {timestamp.getBeginOnNodeTimestamp()}");
                    ctc.getTransactionIdentificationContext().setETELatencyTimestamp(timestamp);
                }

                timestamp.addOperations(1);

                downStreamTxIdCtx.setETELatencyTimestamp(timestamp);
            }

            return downStreamTxIdCtx;
        }

        /// <summary>
        /// An override point for subclasses to change how the instance is registered. By default it
        /// only delegates to TrackDownStreamTxIdCtx.
        /// </summary>
        protected virtual bool TrackThreadExecution(object identifyingObject, TransactionIdentificationContext downStreamTxIdCtx)
        {
            return TrackDownStreamTxIdCtx(identifyingObject, downStreamTxIdCtx);
        }

        public static bool TrackDownStreamTxIdCtx(object identifyingObject, TransactionIdentificationContext downStreamTxIdCtx)
        {
            // A non-null result means this instance already had a context, so the new one is
            // discarded, and the first registration wins.
            if (((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).trackJobIfAbsent(identifyingObject, downStreamTxIdCtx) != null)
            {
                Log.Debug($"{identifyingObject} already tracked.");
                // This undoes the addOperations(1) done in CreateDownStreamTxIdCtx for the
                // discarded context.
                downStreamTxIdCtx.getETELatencyTimestamp()?.addOperations(-1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Must run while a transaction is current, since its context is used without a null check.
        /// It does nothing when snapshots are disabled.
        /// </summary>
        public static void CreateSnapshotExitCall(string exitCallName, string details, NameValuePair[] properties, TransactionIdentificationContext downStreamTxIdCtx)
        {
            var ctc = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (!ctc.isSnapshotEnabled())
            {
                return;
            }

            // Hand-off samples are capped at 200 per transaction and also stop once the
            // transaction's exit call limit is reached.
            if (ctc.getNumOfCustomActivityHandOffs() < 200 && !ctc.isExitCallLimitReached())
            {
                var snapshotExitCall = new SnapshotExitCall();
                snapshotExitCall.setBase(ClockUtils.getCurrentTime());

                snapshotExitCall.setExitPointName(exitCallName);
                snapshotExitCall.setToComponentId(TransactionMonitoringService.getComponentIDString());
                // Uses the sequence string built by UpdateCallerChainAndSnapshotSequence, so the
                // snapshot and the child context carry the same sequence.
                snapshotExitCall.setSnapshotSequenceCounter(downStreamTxIdCtx.getPrimarySnapshotSequenceString());

                snapshotExitCall.setCustomActivity(true);
                snapshotExitCall.setDetailString(details);
                snapshotExitCall.setProperties(properties);

                ctc.incrementGlobalExitCallCounter();

                // Attaching the exit call to the child context links the downstream work to this
                // hand-off.
                downStreamTxIdCtx.setAsyncExitCall(snapshotExitCall);
                ctc.getSnapshot().pauseSamplingForExitCallBegin();
                ctc.getSnapshot().collectSampleForCustomActivityHandOffEnd(snapshotExitCall);
                ctc.addCustomActivityHandOff(snapshotExitCall);
                ctc.getSnapshot().getExitCallSummary().addToExitCalls(snapshotExitCall);
            }
            else
            {
                // The flag is kept on the transaction, so the limit message is logged once per
                // transaction.
                if (!ctc.isCustomActivityHandOffWarnAlreadyLogged())
                {
                    Log.Debug($"Reached maximum limit [{200}] of async handoff call graph samples. No more samples will be taken.");
                    ctc.setCustomActivityHandOffWarnAlreadyLogged(true);
                }
            }
        }

        public virtual void MethodEnd(object state, MethodExecutionEnv env)
        {

        }

        public string getName()
        {
            return InterceptorName;
        }
    }
}
