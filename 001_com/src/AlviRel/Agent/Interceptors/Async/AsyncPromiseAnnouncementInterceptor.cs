/*
 * Base interceptor that hands the current transaction over to an async promise when an
 * instrumented method starts. MethodBegin first checks that a live local transaction is on the
 * thread, then asks the subclass for the promise, builds a continuation context from the current
 * transaction and checks it in against the promise through the segment manager. Only after a
 * successful check-in does it record a zero-duration async exit call in the snapshot, when
 * snapshots and limits allow. The returned state reaches MethodEnd, which undoes the check-in and
 * reports the error if the instrumented method threw.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using CommonSegment = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using CommonTransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using ControllerTransactionMonitor = com.alvirel.ee.controller.api.dto.transactionmonitor;
using ControllerDto = com.alvirel.ee.controller.api.dto;
using System;
using System.Linq;
using NonBootTransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using SpiTransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using Util = com.alvirel.ee.util;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// Subclasses supply only the name and the way the promise is obtained; the check-in, snapshot
    /// and error handling are shared here.
    /// </summary>
    internal abstract class AsyncPromiseAnnouncementInterceptor : IInterceptor
    {
        /// <summary>
        /// Subclasses must override this to return some form of name that can be used for
        /// map lookups. This is used in error logging for example.
        /// </summary>
        public abstract string getName();
        /// <summary>
        /// Invoked by the interceptor to get the async promise.  Subclasses will have their
        /// own means for doing this, some invoke an SDK method, some simply invoke a constructor
        /// on some sublcass.
        /// </summary>
        /// <param name="env">the runtime environment of the instrumented method, subclasses
        /// probably need this to obtain references to the executing task or async promise</param>
        public abstract object GetAsyncPromise(MethodExecutionEnv env);
        /// <summary>
        /// The collaborators are stored without null checks and are used on every MethodBegin and
        /// MethodEnd call.
        /// </summary>
        protected AsyncPromiseAnnouncementInterceptor(LazyLogger log,
            NonBootTransactionMonitor.ITransactionMonitor transactionMonitor,
            NonBootTransactionMonitor.ISegmentManager segmentManager,
            AsyncCorrelationADDRepository asyncCorrelationADDRepository)
        {
            _log = log;
            _transactionMonitor = transactionMonitor;
            _segmentManager = segmentManager;
            _asyncCorrelationADDRepository = asyncCorrelationADDRepository;
        }

        /// <summary>
        /// Carries the promise and its continuation from MethodBegin to MethodEnd; it is returned
        /// boxed as object and deconstructed positionally in MethodEnd.
        /// </summary>
        private record struct AnnouncementState(
            object AsyncPromise, 
            CommonTransactionMonitor.segment.SegmentOriginInfo ContinuationContext);

        /// <summary>
        /// Every skip path returns null, which MethodEnd treats as nothing to undo.
        /// </summary>
        public object MethodBegin(MethodExecutionEnv env)
        {
            if (!TransactionPrerequisites(out var transactionContext))
            {
                _log.Trace($"Skip Async Promise Announcement at {env.DescriptionOf()}. Transaction Prerequisites not met");
                return null;
            }
            // Called only once the prerequisites hold, so a subclass that creates a promise does
            // no work when no transaction could be linked to it.
            var asyncPromise = GetAsyncPromise(env);
            if (asyncPromise == null)
            {
                _log.Trace($"Skip Async Promise Announcement at {env.DescriptionOf()}. Async Promise is null");
                return null;
            }
            // The continuation is built before the check-in, so its side effects on the current
            // context, such as advancing the exit-call counter, happen even when the check-in
            // fails and the context is dropped.
            var continuationTransactionContext = NewContinuationContext(transactionContext, env.TransformationId);

            if (!_segmentManager.checkInFutureTask(asyncPromise, continuationTransactionContext))
            {
                _log.Debug($"Skip Async Promise Announcement {asyncPromise.DescriptionOf(env)}. Failed to check-in Continuation Context {continuationTransactionContext.DescriptionOf()}");
                return null;
            }

            _log.Debug($"Set Continuation Context for Async Promise Announcement {asyncPromise.DescriptionOf(env)}: {continuationTransactionContext.DescriptionOf()} from {transactionContext.DescriptionOf()}");

            // Runs only after a successful check-in, and uses the promise's runtime type name as
            // the detail string of the exit call.
            SetupSnapshotExitCall(transactionContext, continuationTransactionContext, $"{asyncPromise.GetType()}");

            return new AnnouncementState(asyncPromise, continuationTransactionContext);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null state or a state of another type means MethodBegin skipped the announcement,
            // so there is nothing to cancel.
            if (state is not AnnouncementState(var asyncPromise, var continuationContext))
            { 
                return;
            }
            // Normal completion leaves the check-in in place; only a thrown exception undoes it.
            if (env.Exception != null)
            {
                _log.Debug($"Cancel Async Promise Announcement {asyncPromise.DescriptionOf(env)}. Exception during Announcement: {env.Exception}");
                _segmentManager.cancelFutureTask(asyncPromise);
                var errorObject = ErrorObjectFactory.getErrorObject(env.Exception, null, -1L);
                _transactionMonitor.getErrorMonitor().reportError(errorObject);
                // Non-null only when SetupSnapshotExitCall created and attached an exit call for
                // this continuation, so the error is shown on it in the snapshot.
                var asyncExitCall = continuationContext.getAsyncExitCall();
                if (asyncExitCall != null)
                {
                    asyncExitCall.setErrorCount(1);
                    asyncExitCall.setErrorDetails(errorObject.getSummary());
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order: paused monitoring, suppressed capture, no current
        /// transaction, a context that is not a LocalSegmentContext, and an invalidated context.
        /// The out value stays null on every false result.
        /// </summary>
        public bool TransactionPrerequisites(out CommonSegment.LocalSegmentContext transactionContext)
        {
            transactionContext = null;
            if (_transactionMonitor.isPaused())
            {
                _log.Trace("Transaction Prerequisites not met. Paused Transacttion Monitoring");
                return false;
            }

            var btContext = _transactionMonitor.getThreadLocalManager().heavyDutyExtractOrCreateBTContext();
            if (btContext.isCaptureSuppressed())
            {
                _log.Trace("Transaction Prerequisites not met. Suppressed Transacttion Context Capture");
                return false;
            }

            var ctc = btContext.getCurrentTransaction();
            if (ctc == null)
            {
                _log.Trace("Transaction Prerequisites not met. No Transacttion on the therad");
                return false;
            }

            // Any other kind of current transaction context is rejected, because the continuation
            // and snapshot logic below need a LocalSegmentContext.
            if (ctc is not CommonSegment.LocalSegmentContext o)
            {
                _log.Trace("Transaction Prerequisites not met. Executor async instrumentation strategy must be enabled to use this interceptor");
                return false;
            }
            if (o.isInvalidated())
            {
                _log.Trace($"Transaction Prerequisites not met. Invalidated Transacttion on the therad: {ctc.DescriptionOf()}");
                return false;
            }
            transactionContext = o;
            return true;
        }

        /// <summary>
        /// Downstream detection is disabled if either the transaction is unregistered or the
        /// activity name has no id. Both checks always run, so, for example, an unregistered
        /// transaction still triggers the name lookup.
        /// </summary>
        private CommonSegment.SegmentOriginInfo NewContinuationContext(CommonSegment.LocalSegmentContext currentTransactionContext,
            int transformationId)
        {
            var disableDownstreamDetection = false;
            if (!currentTransactionContext.getTransaction().isRegistered())
            {
                _log.Debug($"Disabling downstream transaction detection. Current Transaction is not yet registered: {currentTransactionContext.DescriptionOf()}");
                disableDownstreamDetection = true;
            }
            var addRegisteredName = "Asynchronous Operation";
            // The same fixed activity name is looked up on every call; an empty result only
            // disables downstream detection for this continuation.
            var registeredId = _asyncCorrelationADDRepository.getRegisteredIdOrQueueForRegistration(addRegisteredName);
            if (!registeredId.HasValue)
            {
                _log.Debug($"Disabling downstream transaction detection. Async activity name is not yet registered: \"{addRegisteredName}\"");
                disableDownstreamDetection = true;
            }
            // The identification context is created on demand before the continuation is
            // constructed from the current context.
            if (currentTransactionContext.getTransactionIdentificationContext() == null)
            {
                var transactionIdManager = TransactionMonitoringService.getTransactionIdManager();
                transactionIdManager.initializeTransactionIdentificationContext(currentTransactionContext);
            }
            var continuationTransactionContext = new CommonSegment.SegmentOriginInfo(currentTransactionContext,
                transformationId,
                disableDownstreamDetection);

            continuationTransactionContext.setAddRegisteredName(addRegisteredName);

            var callerChain = continuationTransactionContext.getCallerChain();
            //Capturing Thread fork  is specific to platform 
            //For Eg-
            //o java, we capture the first thread fork information of the multiple thread fork
            //o Microsoft Dot Net, we   capture the last thread fork information of the multiple thread fork.
            //Update the lastLink object with latestThreadAddIf to point back to us

            var callerModuleRegisteredId = registeredId?.ToString() ?? "null";
            // If the last link is already capturing a thread fork, it is updated to point at this
            // hand-off instead of adding a link. Otherwise a new link is appended with this
            // component's id and the registered id, or the text "null" when there is none.
            var link = callerChain.LastOrDefault();

            if (link != null && link.isCapturingThreadFork())
            {
                link.setLatestThreadAddId(callerModuleRegisteredId);
            }
            else
            {
                callerChain.Add(new NonBootTransactionMonitor.ComponentLink(
                    TransactionMonitoringService.getComponentIDString(),
                    callerModuleRegisteredId
                    ));
            }
            // Each announcement consumes one step of the current context's exit-call counter, and
            // that value seeds the continuation's snapshot sequence string.
            continuationTransactionContext
                .prepareSnapshotSequenceStringForDownstream(
                    currentTransactionContext.incrementAndGetExitCallCounter()
                    );

            return continuationTransactionContext;
        }


        /// <summary>
        /// Three guards can skip the exit call: snapshots disabled, the hand-off sample cap
        /// reached, or the exit-call limit reached. In any of these cases the continuation gets no
        /// async exit call.
        /// </summary>
        private void SetupSnapshotExitCall(NonBootTransactionMonitor.ICurrentTransactionContext currentTransactionContext,
            TransactionIdentificationContext continuationTransactionContext,
            string detailString)
        {
            if (!currentTransactionContext.isSnapshotEnabled()) return;

            // The comparison uses >=, so with a maximum of 5 and 5 hand-offs already recorded, the
            // sixth announcement records no sample.
            if (currentTransactionContext.getNumOfCustomActivityHandOffs() >= _transactionMonitor.getSnapshotService().getMaxCustomActivityHandOffs())
            {
                _log.Trace($"Skip Snapshot ExitCall Setup. Current Transaction reached Max Limit [{_transactionMonitor.getSnapshotService().getMaxCustomActivityHandOffs()}] of Async Hand-off callgraph samples: [{currentTransactionContext.getNumOfCustomActivityHandOffs()}]");
                return;
            }
            
            if (currentTransactionContext.isExitCallLimitReached())
            {
                _log.Trace("Skip Snapshot ExitCall Setup. Current Transaction reached the Limit of exit calls");
                return;
            }

            // The exit call has zero duration, and its base time and "Start Time" property share
            // the same timestamp.
            var asyncExitCall = new ControllerTransactionMonitor.SnapshotExitCall();
            var currentTime = Util.clock.ClockUtils.getCurrentTime();

            ControllerDto.NameValuePair[] props = [new("Start Time", $"{currentTime}")];
            asyncExitCall.setBase(currentTime);
            asyncExitCall.setTimeTakenInMillis(0);
            asyncExitCall.setToComponentId(TransactionMonitoringService.getComponentIDString());
            asyncExitCall.setSnapshotSequenceCounter(continuationTransactionContext.getPrimarySnapshotSequenceString());
            asyncExitCall.setCustomActivity(true);
            asyncExitCall.setExitPointName("ASYNC ACTIVITY");
            asyncExitCall.setProperties(props);

            // Inside an active exit call the async call is nested under it. Otherwise it is
            // sampled at the transaction level after call-stack sampling is paused.
            var currentCall = _transactionMonitor.getCurrentExitCall();
            if (currentCall != null)
            {
                asyncExitCall.setDetailString(detailString + " inside exit call of type [" + currentCall.getExitSubtype() + "]");
                currentCall.addNestedAsyncCallWhenSnapshotIsEnabled(asyncExitCall);
            }
            else
            {
                asyncExitCall.setDetailString(detailString);
                currentTransactionContext.getSnapshot().pauseCallStackSampling();
                currentTransactionContext.getSnapshot().collectSampleForCustomActivityHandOffEnd(asyncExitCall);
            }
            // Linking the exit call to the continuation lets MethodEnd mark errors on it. The
            // counter increments and the recorded hand-off make later limit checks see this call.
            continuationTransactionContext.setAsyncExitCall(asyncExitCall);
            currentTransactionContext.incrementGlobalExitCallCounter();
            currentTransactionContext.addCustomActivityHandOff(asyncExitCall);
            _log.Trace($"Set Snapshot ExitCall ({asyncExitCall}) from {currentTransactionContext.DescriptionOf()} to {continuationTransactionContext.DescriptionOf()}");
        }

        /// <summary>
        /// Assigned only in the constructor and never changed afterwards.
        /// </summary>
        private LazyLogger _log;
        private NonBootTransactionMonitor.ITransactionMonitor _transactionMonitor;
        private NonBootTransactionMonitor.ISegmentManager _segmentManager;
        private AsyncCorrelationADDRepository _asyncCorrelationADDRepository;
    }
}
