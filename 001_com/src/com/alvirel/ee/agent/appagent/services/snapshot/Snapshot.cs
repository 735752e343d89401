/*
 * Holds the data for one captured transaction snapshot: the transaction identity, a properties
 * map, the exit calls summarised in a SnapshotExitCallSummary, and an optional call stack sampler
 * with its call graph generator. The full constructor takes the identity from the transaction
 * context, may enroll the snapshot in a SnapshotCluster, records the starting properties,
 * registers with the object monitor and raises the info provider's count of current snapshots.
 * Sampling starts in startCallStackSampling and is paused and resumed around exit calls.
 * prepareFinishSnapshot and finishSnapshot then either hand the snapshot to the sampler or submit
 * it directly. Submission goes through the cluster when one accepted the snapshot, and through the
 * policy handler otherwise. The aborted, sendIfAborted and infoProviderNotifiedOfEnd flags are
 * shared by the abort, drop, report and finish paths, so that policy counters and the info
 * provider count are not changed twice on those paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.resource;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.thread;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
    /// <summary>
    /// Implements IMonitoredObject so that the object monitor, which the full constructor registers
    /// with, can ask shouldLogIfStillAlive and getLogStringIfStillAlive about a snapshot that is
    /// still in progress.
    /// </summary>
    public class Snapshot: ISnapshot, IMonitoredObject
    {
        /// <summary>
        /// Wait time summed per resource by addDelayForResource. Only positive waits are added.
        /// finishSnapshot writes each entry out as a "Resource delay for" property.
        /// </summary>
        private readonly ADMap<IResource, long?> resourceWaitTimeMap = new ADHashMap<IResource, long?>();
        /// <summary>
        /// Property key under which the full constructor records the request content length, only
        /// when that length is above zero.
        /// </summary>
        private static readonly string CONTENT_LENGTH = "Content length";
        private const int NO_DATA_AVAILABLE = -1;
        private readonly long? transactionId;
        private readonly long transactionSegmentId;
        private readonly long snapshotStartTime;
        /// <summary>
        /// True when the context is not continuing a transaction begun elsewhere. This value is
        /// passed to every decrementCounters call, so the policy handler can count originating and
        /// continuing snapshots apart.
        /// </summary>
        private readonly bool originatingComponent;

        private readonly string reason;
        /// <summary>
        /// Taken from getRequestGUIDAndCreateTicIfNotExist at construction and never changed
        /// afterwards.
        /// </summary>
        private readonly String snapshotGUID;

        private readonly string policyName;
        private readonly String snapshotSequenceCounter;
        private readonly SnapshotPolicyHandler snapshotPolicyHandler;

        private readonly IList<ComponentLink> callerChain;

        /// <summary>
        /// Null when the context provided no cluster or when the cluster refused to enroll this
        /// snapshot. When it is set, submitSelf finalizes through the cluster, and forceAbort and
        /// dropSnapshot also remove the snapshot from it.
        /// </summary>
        private readonly SnapshotCluster snapshotCluster;
        /// <summary>
        /// Never null, because both constructors create a summary when none is supplied. Every exit
        /// call conversion in this class adds its result here.
        /// </summary>
        private readonly SnapshotExitCallSummary exitCallSummary;

        /// <summary>
        /// Starts as ALWAYS_ELIGIBLE. setEligibilityEvaluator ignores null, so this field never
        /// becomes null.
        /// </summary>
        private ISnapshotEligibility snapshotEligibility = AlwaysEligible.ALWAYS_ELIGIBLE;

        /// <summary>
        /// Null for snapshots built by the lighter constructor.
        /// </summary>
        private readonly ITransactionSnapshotService snapshotService;

        /// <summary>
        /// Set only inside forceAbort. Once it is true, dropSnapshot does nothing, and
        /// reportSnapshot and finishSnapshot stop early unless sendIfAborted is also set.
        /// </summary>
        private readonly IAgentAtomicBoolean aborted = new AgentAtomicBooleanImpl();
        /// <summary>
        /// Records forceAbort's sendAnyway argument, so that an aborted snapshot can still be
        /// reported and finished.
        /// </summary>
        private readonly IAgentAtomicBoolean sendIfAborted = new AgentAtomicBooleanImpl();

        /// <summary>
        /// Set from the context's total time in the lighter constructor and from finishSnapshot's
        /// argument. getAdjustedTimeTaken falls back to this value.
        /// </summary>
        private int timeTaken;
        /**
            * Time it took for this snapshot to run from the
            * start of the correlated business transaction
            */
        private int offsetFromStart;
        /// <summary>
        /// Overwritten, not added to, by setTimeWaitingForThreadPoolDispatch. finishSnapshot
        /// reports it only when it is above zero and a resource was recorded with it.
        /// </summary>
        private long timeWaitingForThreadPoolDispatch = 0;

        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.Snapshot");
        private static readonly ILogger qualityLogger = new LazyLogger("debug.SnapshotQuality");

        private bool errorOccurred = false;

        /// <summary>
        /// The flag is only stored and returned here.
        /// </summary>
        private bool markedForDelete = false;
        private bool endSegment = false;
        private bool isAsyncSnapshot = false;
        private bool delayedSnapshot = false;
        private string? errorString;

        /**
     * For Segmentation Release
     */
        private string? diagnosticSessionGUID;

        /// <summary>
        /// Null until the first property is added. Every method that writes a property creates the
        /// map on first use.
        /// </summary>
        private ADMap<string, string?>? transactionProperties;

        /// <summary>
        /// Created only by a successful startCallStackSampling. While it is null, every sampling
        /// delegate in this class is a no-op or returns false.
        /// </summary>
        private CallStackSampler? callStackSampler;
        private CallGraphGenerator? callGraphGenerator;
        private CallGraph? callGraph;

        /// <summary>
        /// Volatile because other threads may set and read these flags. snapshotFinished makes
        /// forceAbort return early and turns off the still-alive report.
        /// </summary>
        private volatile bool snapshotFinished = false;
        /// <summary>
        /// Set once the info provider's current-snapshot count has been decremented. Both
        /// forceAbort and finishSnapshot check it before decrementing.
        /// </summary>
        private volatile bool infoProviderNotifiedOfEnd;

        /// <summary>
        /// Counts calls to incrementExitCallSamplesForCallGraphCount; nothing in this class reads
        /// it except its getter.
        /// </summary>
        private volatile int exitCallSamplesForCallGraphCount;

        // The time taken to calculate end-to-end latency of the transaction will be set only for snapshots captured for End-to-End transaction registered with Machine Snapshot as a capture entry type
        // We are doing a soft-validation on the BT configuration to make sure that only allowed transaction snapshot gets this timing (the transaction configuration panel has been disabled)
        private volatile int eteLatencyTime = -1;

        /**
         * ETE User experience details
         */
        private volatile string? endToEndUserExperience;

        private IResource? threadPoolResourceWaitedOn;

        /**
         * The current segment data object used to start and end the segment.
         * This value is set only when the segment type is not machine snapshot as in case of machine snapshots, we dont create a readable segment
         */
        private CurrentSegmentData? currentSegmentData;

        private AgentBusinessTransaction? transaction;
        /// <summary>
        /// Comes from the policy handler in the full constructor and from the caller in the lighter
        /// one. All three scrubAndAdd methods use it.
        /// </summary>
        private SensitiveDataScrubber? sensitiveDataScrubber = null;

        /// <summary>
        /// Chosen once in startCallStackSampling and passed to both the call graph generator and
        /// the call stack sampler.
        /// </summary>
        public enum CpuTimeCapture {
            NONE, BLOCK_WAIT, ESTIMATE_BLOCK_WAIT, BLOCK_WAIT_CPU
        }

        /// <summary>
        /// Full constructor used for policy-driven snapshots. Its side effects are enrollment in a
        /// cluster, registration with the object monitor and an increment of the info provider's
        /// current-snapshot count. That count is brought back down by forceAbort or finishSnapshot.
        /// </summary>
        public Snapshot(ICurrentTransactionContext transactionContext, ITransactionSnapshotService snapshotService, 
            string policyName, string reason, SnapshotPolicyHandler snapshotPolicyHandler, SnapshotExitCallSummary exitCallSummary, string eumGUID, string parentGUID)
        {
            this.snapshotService = snapshotService;
            transactionId = transactionContext.getTransaction().getId();
            transactionSegmentId = transactionContext.getTransaction().getUniqueSegmentId();
            transaction = transactionContext.getTransaction();
            snapshotGUID = transactionContext.getRequestGUIDAndCreateTicIfNotExist();
            snapshotStartTime = transactionContext.getStartTime();
            this.policyName = policyName;
            callerChain = transactionContext.getCallerComponentList();
            this.snapshotPolicyHandler = snapshotPolicyHandler;
            originatingComponent = !transactionContext.isContinuingTransaction();
            snapshotSequenceCounter = transactionContext.getCorrelatedSequenceString();

            this.reason = reason;

            // If the cluster refuses enrollment, the snapshot goes on without a cluster and later
            // submits through the policy handler.
            SnapshotCluster? snapshotClust = transactionContext.provideSnapshotCluster(snapshotPolicyHandler);
            if (snapshotClust != null && !snapshotClust.enrollSnapshot(transactionContext, this))
            {
                snapshotClust = null;
            }
            snapshotCluster = snapshotClust;

            // The content length is recorded only when it is above zero, so a missing length or a
            // length of 0 adds no property.
            if (transactionContext.getContentLength() > 0)
            {
                addToProperty(CONTENT_LENGTH, Convert.ToString(transactionContext.getContentLength()));
            }

            // The process id is recorded only when it is non-empty.
            string? pid = SystemUtils.getVMPID(logger);
            if (StringOperations.isNotEmpty(pid))
            {
                addToProperty("ProcessID", pid);
            }

            // A caller may pass an existing summary to share it; otherwise a new summary is built
            // for this snapshot's service.
            if (exitCallSummary == null)
            {
                this.exitCallSummary = new SnapshotExitCallSummary(snapshotService);
            } else {

                this.exitCallSummary = exitCallSummary;
            }

            if (eumGUID != null)
            {
                addToProperty("EUM Request GUID", eumGUID);
            }

            // The parent GUID is skipped when it is null or empty, while the EUM GUID above is
            // skipped only when it is null.
            if (!StringOperations.isEmpty(parentGUID))
            {
                addToProperty("Parent Snapshot GUID", parentGUID);
            }

            // Registered so the object monitor can report this snapshot while
            // shouldLogIfStillAlive stays true.
            ObjectMonitor.getInstance().register(this);

            ISnapshotInfoProvider? snapInfoProvider = snapshotService.getInfoProvider();

            if (snapInfoProvider != null)
            {
                snapInfoProvider.incrementNumberOfCurrentSnapshots();
            }

            sensitiveDataScrubber = snapshotPolicyHandler.getSensitiveDataScrubber();
        }

        /// <summary>
        /// Lighter constructor that takes the time taken straight from the context. It leaves the
        /// service, policy handler and cluster null, builds the exit call summary with a null
        /// service, and neither registers with the object monitor nor touches an info provider
        /// count.
        /// </summary>
        public Snapshot(ICurrentTransactionContext transactionContext,
            string policyName, string reason, SensitiveDataScrubber scrubber)
        {
            transactionId = transactionContext.getTransaction().getId();
            transactionSegmentId = transactionContext.getTransaction().getUniqueSegmentId();
            transaction = transactionContext.getTransaction();
            snapshotGUID = transactionContext.getRequestGUIDAndCreateTicIfNotExist();
            snapshotStartTime = transactionContext.getStartTime();
            this.timeTaken = transactionContext.getTotalTime();
            this.policyName = policyName;
            callerChain = transactionContext.getCallerComponentList();

            snapshotSequenceCounter = transactionContext.getCorrelatedSequenceString();
            this.reason = reason;

            originatingComponent = !transactionContext.isContinuingTransaction();
            snapshotPolicyHandler = null;
            snapshotCluster = null;
            exitCallSummary = new SnapshotExitCallSummary(null);
            snapshotService = null;

            sensitiveDataScrubber = scrubber;
        }

        public virtual string getReason()
        {
            return reason;
        }
        public virtual CallStackSampler? getCallStackSampler()
        {
            return callStackSampler;
        }

        /// <summary>
        /// Captures the current stack using the context's root-node anchors and chooses the initial
        /// timestamp. That is the start of the exit call in progress, or the current clock when
        /// there is none. Sampling starts paused when the thread is inside an exit call.
        /// </summary>
        public virtual bool startCallStackSampling(ICurrentTransactionContext context, RootNode rootNode, IAgentScheduledThreadPoolExecutor samplerScheduler, 
            IAgentScheduledThreadPoolExecutor processorScheduler, ISnapshotCountTracker snapshotCountTracker, 
            CallGraphFilteringConfig callGraphFilteringConfig, bool coalescedCallStackSampling)
        {
            context.setRootNode(rootNode);

            AlviRel.Utils.Wrappers.StackTraceElement[] stack = ThreadUtil.getStackTrace(context, context.isRequiresAsyncRootNodeInCallGraph(),
                    context.getClassNameAnchorForCustomRootNodeInCallGraph(), context.getMethodNameAnchorForCustomRootNodeInCallGraph(),
                    context.getRootNodeEntryClass(), context.getRootNodeEntryMethod());
            CurrentExitCall? currentExitCall = context.getCurrentExitCall();
            bool inExitCall = currentExitCall != null;
            long exitCallStartTime = currentExitCall != null ? currentExitCall.getStartTime() : ClockUtils.getCurrentTime();

            return startCallStackSampling(context, rootNode, samplerScheduler, processorScheduler, snapshotCountTracker, callGraphFilteringConfig, stack, exitCallStartTime, inExitCall, coalescedCallStackSampling);
        }

        /// <summary>
        /// Overload for a caller that already holds the first stack and its timestamp. Sampling
        /// always starts unpaused here.
        /// </summary>
        public virtual bool startCallStackSampling(ICurrentTransactionContext context, RootNode rootNode, IAgentScheduledThreadPoolExecutor samplerScheduler,
            IAgentScheduledThreadPoolExecutor processorScheduler, ISnapshotCountTracker snapshotCountTracker,
            CallGraphFilteringConfig callGraphFilteringConfig, AlviRel.Utils.Wrappers.StackTraceElement[] initialStack, long initialTimeStamp, bool coalescedCallStackSampling)
        {
            return startCallStackSampling(context, rootNode, samplerScheduler, processorScheduler, snapshotCountTracker, callGraphFilteringConfig, initialStack, initialTimeStamp, false, coalescedCallStackSampling);
        }

        /// <summary>
        /// Returns false and creates nothing when the initial stack is empty, so callStackSampler
        /// stays null and sampling counts as disabled. On success it builds the generator first,
        /// because the sampler needs it, then seeds CPU time from the first sample, starts sampling
        /// and starts processing.
        /// </summary>
        private bool startCallStackSampling(ICurrentTransactionContext context, RootNode rootNode, IAgentScheduledThreadPoolExecutor samplerScheduler,
            IAgentScheduledThreadPoolExecutor processorScheduler, ISnapshotCountTracker snapshotCountTracker,
            CallGraphFilteringConfig callGraphFilteringConfig, AlviRel.Utils.Wrappers.StackTraceElement[] initialStack, long initialTimeStamp, bool startAsPaused, bool coalescedCallStackSampling)
        {
            if (logger.IsTraceEnabled) {
                logger.Trace($"startCallStackSampling() called for {ToString()}");
            }

            context.setRootNode(rootNode);

            // The scheduler logger and queue limit are configured even when the method later fails
            // on an empty stack. With leak monitoring off, only the loggers are cleared and no
            // limit is set.
            if (snapshotService.isShouldMonitorLeak())
            {
                samplerScheduler.setLogger(logger);
                processorScheduler.setLogger(logger);

                samplerScheduler.setLimit(snapshotService.getMaxThreadPoolQueueSize());
                processorScheduler.setLimit(snapshotService.getMaxThreadPoolQueueSize());
            }
            else {
                samplerScheduler.setLogger(null);
                processorScheduler.setLogger(null);
            }

            if (initialStack.Length == 0) {

                logger.Warn($"Failed to start snapshot, can't capture Execution Detail for [{context}]");
                return false;
            }

            // The transaction's average response time over the last minute is handed to the
            // sampler.
            int averageResponseTime = context.getTransaction().getPerformanceDataHolder().getAverageResponseTimeForLastMinute();

            /**
             * CPU time capture configurations
             */
            bool dotNetCoalescedCallStackSampling = !AgentProperties.getInstance().isDotNet();
            // The first flag is the negation of isDotNet(), so every CPU mode below is skipped on
            // .NET and NONE is kept. Measuring block CPU also needs CPU monitoring in the
            // transaction monitor, CPU capture on the transaction and thread contention
            // monitoring.
            bool measureBlockCpu = dotNetCoalescedCallStackSampling && TransactionMonitoringService.getTransactionMonitor().isBTCpuTimeMonitoringEnabled() && context.getTransaction().isCPUTimeCaptureEnabled() && ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider().isThreadContentionMonitoringEnabled();
            // Precedence of the modes: BLOCK_WAIT_CPU when block CPU is measured and extended
            // capture is on, then BLOCK_WAIT when only block CPU is measured, then
            // ESTIMATE_BLOCK_WAIT when contention tracking is enabled, and otherwise NONE.
            CpuTimeCapture? cpuTimeCpature = CpuTimeCapture.NONE;
            if (measureBlockCpu && TransactionSnapshotService.isExtendedCpuTimeCaptureEnabled()) {
               cpuTimeCpature = CpuTimeCapture.BLOCK_WAIT_CPU;
            }
            else if (measureBlockCpu) {
               cpuTimeCpature = CpuTimeCapture.BLOCK_WAIT;
            }
            else if (dotNetCoalescedCallStackSampling && CoalescedCallStackSampler.isContentionTrackingEnabled()) {
                cpuTimeCpature = CpuTimeCapture.ESTIMATE_BLOCK_WAIT;
            }

            // This first sample, built from the initial stack and timestamp, seeds the generator
            // and is also the sample whose CPU time is populated below.
            var stackSamples = new CallStackSample(initialTimeStamp, initialStack);

            callGraphGenerator = new CallGraphGenerator(context, snapshotService,
                    rootNode, stackSamples, this, snapshotService.getMaxCallSampleQueueLength(),
                    cpuTimeCpature, processorScheduler, callGraphFilteringConfig);
            callStackSampler = new CallStackSampler(context, samplerScheduler, callGraphFilteringConfig,
                    snapshotCountTracker, snapshotService, callGraphGenerator, averageResponseTime, context.isSlowInflightRequest(), cpuTimeCpature, startAsPaused, coalescedCallStackSampling);

            // Get the CPU time for start up point which is the first sample
            callStackSampler.populateCpuTime(stackSamples);

            // Start the sampling after the CPU time token has been initialized
            callStackSampler.startSampleCollection(this);

            // The processing interval depends on whether the request is a slow in-flight one.
            callGraphGenerator.startSampleProcessing(callGraphFilteringConfig.getSamplingInterval(context.isSlowInflightRequest()), null);

            if (logger.IsTraceEnabled) {
                logger.Trace($"{ToString()} has CallStackSampler {callStackSampler} and CallGraphGenerator {callGraphGenerator}");
            }
            return true;

        }

        /// <summary>
        /// Does nothing when sampling was never started.
        /// </summary>
        public virtual void setFirstSampleStartTime(long startTime)
        {
            if (callGraphGenerator != null) {
                callGraphGenerator.setFirstSampleStartTime(startTime);
            }
        }

        /// <summary>
        /// Converts each previously recorded exit call into a SnapshotExitCall with a call count of
        /// 1 and an error count of 1 or 0. Each result is added to the exit call summary.
        /// </summary>
        public virtual void processOldExitCalls(IList<CurrentExitCall> exitCalls, IRequestDataStore requestDataStore)
        {
            int exitCallsSize = exitCalls.Count;
            for (int i = 0; i < exitCallsSize; i++)
            {
                CurrentExitCall currentExitCall = exitCalls[i];
                // Custom activities keep a null exit type. They are labelled "ASYNC ACTIVITY",
                // given custom exit point id -1 and keep their own sequence string.
                TransactionExitPointType? exitType = null;
                if (!currentExitCall.isCustomActivity())
                {
                    exitType = currentExitCall.getExitType();
                }
                var exitCallDetails = new SnapshotExitCall(exitType,
                        currentExitCall.getComponentIDForSnapshotExitCall(),
                        currentExitCall.getElapsedTime(), 1, currentExitCall.getErrorObject() != null ? 1 : 0);
                if (currentExitCall.getErrorObject() != null)
                {
                    exitCallDetails.setErrorDetails(currentExitCall.getErrorObject().getSummary());
                }

                if (currentExitCall.isCustomActivity())
                {
                    exitCallDetails.setCustomActivity(true);
                    exitCallDetails.setSnapshotSequenceCounter(currentExitCall.getSnapshotSequenceString());
                    exitCallDetails.setExitPointName("ASYNC ACTIVITY");
                    exitCallDetails.setCustomExitPointId(-1);
                }
                else
                {
                    // The sequence is the correlated sequence string, a "|" and the exit call
                    // counter. For example, "A" and counter 7 give "A|7", and a null correlated
                    // string gives just "7".
                    string? dataSnapshotSequenceCounter = requestDataStore.getCorrelatedSequenceString();
                    dataSnapshotSequenceCounter = dataSnapshotSequenceCounter != null ? dataSnapshotSequenceCounter + "|" : "";
                    exitCallDetails.setSnapshotSequenceCounter(dataSnapshotSequenceCounter + currentExitCall.getExitCallCounter().ToString());
                }
                exitCallDetails.setDetailString(currentExitCall.getDetailString());

                // A stored stack trace is handed to the sampler only when sampling is active.
                if (callStackSampler != null && currentExitCall.getStackTrace() != null)
                {
                    callStackSampler.collectSavedExitCallSample(exitCallDetails, currentExitCall.getStackTrace());
                }

                getExitCallSummary().addToExitCalls(exitCallDetails);
            }
        }

        /// <summary>
        /// Both pause and resume are no-ops when no sampler exists.
        /// </summary>
        public virtual void pauseCallStackSampling()
        {
            if (logger.IsTraceEnabled) {
                logger.Trace($"pauseCallStackSampling() called for {ToString()}");
            }

            if (callStackSampler != null) {
                callStackSampler.pauseSampling();
            }
        }

        public virtual void resumeSampling()
        {
            if (logger.IsTraceEnabled) {
                logger.Trace($"resumeSampling() called for {ToString()}");
            }

            if (callStackSampler != null)
            {
                callStackSampler.resumeSampling();
            }
        }

        public virtual bool isCallStackSamplingEnabled()
        {
            return callStackSampler != null;
        }

        /// <summary>
        /// Turns the collected exit calls into their final array form. reportSnapshot calls it, and
        /// finishSnapshot does the same conversion itself when there is no sampler.
        /// </summary>
        public virtual void doProcessing()
        {
            exitCallSummary.convertToArray();
        }

        public virtual CallGraph? getCallGraph()
        {
            return callGraph;
        }

        public virtual long? getTransactionId()
        {
            return transactionId;
        }

        public virtual string getSnapshotGUID()
        {
            return snapshotGUID;
        }

        public virtual long getSnapshotStartTime()
        {
            return snapshotStartTime;
        }

        public virtual int getTimeTaken()
        {
            return timeTaken;
        }

        public virtual void setTimeTaken(int timeTaken)
        {
            this.timeTaken = timeTaken;
        }

        public virtual bool isOriginatingComponent()
        {
            return originatingComponent;
        }

        public virtual SnapshotExitCallSummary getExitCallSummary()
        {
            return exitCallSummary;
        }

        public virtual IList<ComponentLink> getCallerChain()
        {
            return callerChain;
        }

        public virtual string? getSnapshotSequenceCounter()
        {
            return snapshotSequenceCounter;
        }

        public virtual bool isErrorOccurred()
        {
            return errorOccurred;
        }

        public virtual void setErrorOccurred(bool errorOccurred)
        {
            this.errorOccurred = errorOccurred;
        }

        public virtual string? getErrorString()
        {
            return errorString;
        }

        public virtual void setErrorString(string? errorString)
        {
            this.errorString = errorString;
        }

        public virtual string getPolicy()
        {
            return policyName;
        }

        public virtual void incrementExitCallSamplesForCallGraphCount()
        {
            exitCallSamplesForCallGraphCount++;
        }

        public virtual int getExitCallSamplesForCallGraphCount()
        {
            return exitCallSamplesForCallGraphCount;
        }

        /// <summary>
        /// Creates the property map on first use.
        /// </summary>
        public virtual void addToProperty(string key, string? value)
        {
            if(transactionProperties == null)
            {
                transactionProperties = new ADHashMap<string, string?>();
            }
            transactionProperties.put(key, value);
        }

        /// <summary>
        /// The scrubber turns the URL and URI into one value, which is stored under "Servlet URI".
        /// </summary>
        public virtual void scrubAndAddUriProperty(string? url, string? uri)
        {
            if (transactionProperties == null)
            {
                transactionProperties = new ADHashMap<string, string?>();
            }
            String? scrubbedURI = sensitiveDataScrubber.scrubURI(url, uri);
            transactionProperties.put("Servlet URI", scrubbedURI);
        }

        public virtual void scrubAndAddCookieProperty(ADMap<string, string?> cookies)
        {
            if (transactionProperties == null)
            {
                transactionProperties = new ADHashMap<string, string?>();
            }
            
            // The return value of scrubDataMap is not used, so scrubbing shows only through
            // changes to the cookies map itself. That same map is then written out as a string
            // under "Cookies".
            sensitiveDataScrubber.scrubDataMap(cookies, SensitiveDataConfig.Type.HTTP_COOKIES);
            transactionProperties.put("Cookies", CollectionHelper.mapToString(cookies));
        }

        public virtual void scrubAndAddHeaderProperty(ADMap<string, string?> headers)
        {
            if (transactionProperties == null)
            {
                transactionProperties = new ADHashMap<string, string?>();
            }

            // Headers follow the cookie pattern, scrubbed with the header rules and stored under
            // "Headers".
            sensitiveDataScrubber.scrubDataMap(headers, SensitiveDataConfig.Type.HTTP_HEADERS);
            transactionProperties.put("Headers", CollectionHelper.mapToString(headers));
        }

        public virtual ADMap<string, string?>? getTransactionProperties()
        {
            return transactionProperties;
        }

        /// <summary>
        /// A null evaluator is ignored, so the previous evaluator, by default ALWAYS_ELIGIBLE,
        /// stays in place.
        /// </summary>
        public virtual void setEligibilityEvaluator(ISnapshotEligibility? snapshotEligibility)
        {
            if (snapshotEligibility != null)
            {
                this.snapshotEligibility = snapshotEligibility;
            }
        }

        public virtual ISnapshotEligibility getEligibilityEvaluator()
        {
            return snapshotEligibility;
        }

        /**
         * The snapshot has to be marked for DELETE only when all clusters are ready to delete the snapshot
         * @return true - if the BT should to marked as delete
         */
        public virtual bool isMarkedForDelete()
        {
            return markedForDelete;
        }

        public virtual void setMarkedForDelete(bool markedForDelete)
        {
            this.markedForDelete = markedForDelete;
        }

        public virtual string? getDiagnosticSessionGUID()
        {
            return diagnosticSessionGUID;
        }

        public virtual void setDiagnosticSessionGUID(string? diagnosticSessionGUID)
        {
            this.diagnosticSessionGUID = diagnosticSessionGUID;
        }

        public virtual bool isDelayedSnapshot()
        {
            return delayedSnapshot;
        }

        public virtual void setDelayedSnapshot(bool delayedSnapshot)
        {
            this.delayedSnapshot = delayedSnapshot;
        }

        public virtual int getOffsetFromStart()
        {
            return offsetFromStart;
        }

        public virtual void setOffsetFromStart(int offsetFromStart)
        {
            this.offsetFromStart = offsetFromStart;
        }

        public virtual CurrentSegmentData? getCurrentSegmentData()
        {
            return currentSegmentData;
        }

        public virtual void setCurrentSegmentData(CurrentSegmentData currentSegmentData)
        {
            this.currentSegmentData = currentSegmentData;
        }

        /// <summary>
        /// A snapshot that neither finished nor was aborted is reported by the object monitor while
        /// it stays reachable.
        /// </summary>
        public virtual bool shouldLogIfStillAlive()
        {
            return !isSnapshotFinished() && !aborted.get();
        }

        public virtual string getLogStringIfStillAlive()
        {
            return "Snapshot still alive: " + ToString();
        }

        /// <summary>
        /// Used in log messages and in the object monitor's still-alive message.
        /// </summary>
        public override string ToString()
        {
            return "Snapshot btId [" + transactionId + "], timeTaken [" + timeTaken + "], policy [" + policyName + "]";
        }

        /// <summary>
        /// Aborts without asking for the snapshot to be sent afterwards.
        /// </summary>
        public virtual void forceAbort()
        {
            forceAbort(false);
        }

        /// <summary>
        /// Returns at once if the snapshot is already finished or aborted. Otherwise it stops the
        /// generator and sampler before setting the abort flags. The finally block always
        /// decrements the policy counters and drops the snapshot from its cluster, even when
        /// stopping threw.
        /// </summary>
        internal virtual void forceAbort(bool sendAnyway)
        {
            logger.Debug($"forceAbort({sendAnyway}) called for {this}");
            if (isSnapshotFinished() || aborted.get())
            {
                logger.Debug("Ignoring snapshot abort, already done");
                return;
            }

            try
            {
                if (callGraphGenerator != null)
                {
                    callGraphGenerator.forceAbort();
                }
                if (isCallStackSamplingEnabled())
                {
                    callStackSampler.forceAbort();
                }

                // sendIfAborted is stored together with aborted, so that reportSnapshot and
                // finishSnapshot can still submit an aborted snapshot when sendAnyway was true.
                aborted.set(true);
                sendIfAborted.set(sendAnyway);

                if (!infoProviderNotifiedOfEnd)
                {
                    // do not increment abort count, since call-stack timer is not reporting end of snapshot
                    ISnapshotInfoProvider? snapInfoProvider = snapshotService.getInfoProvider();
                    if (snapInfoProvider != null)
                    {
                        snapInfoProvider.decrementNumberOfCurrentSnapshots();
                        infoProviderNotifiedOfEnd = true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error aborting call graph generation");
            }
            finally
            {
                snapshotPolicyHandler.decrementCounters(isOriginatingComponent());
                if (snapshotCluster != null)
                {
                    snapshotCluster.dropSnapshot(this);
                }
            }
        }

        /// <summary>
        /// Builds an abort reason, aborts, raises an internal event and marks the given call graph
        /// as truncated with that same reason.
        /// </summary>
        public virtual void abortBecauseCallGraphLimitExceeded(string location, int nCallElements,
            long timeTaken, CallGraph callGraph, bool sendSnapshotAnyway)
        {
            if (aborted.get())
            {
                // The snapshot may already have been aborted on a different
                // thread. The abort methods should only be run once.
                // Also, an NPE was the result of not taking this precaution.
                // We have to wait to add this validation to avoid the failing
                // drop counter increment. An alternative solution would be to
                // wait to drop the snapshot until abort is finished. I think
                // this solution is better, though.
                return;
            }

            string abortMsg = "Aborting snapshot started from " + location;

            // The call-count limit is checked first. For example, with a limit of 5000 and 6200
            // calls, the message ends "because the number of calls [6200] exceeded threshold
            // [5000]". When neither limit is exceeded, only the location is reported.
            if (nCallElements > snapshotService.getMaxCallElementsPerSnapshot()) {
                abortMsg += " because the number of calls [" + nCallElements +
                            "] exceeded threshold [" + snapshotService.getMaxCallElementsPerSnapshot() + "]";
            }
            else if (timeTaken > snapshotService.getMaxSnapshotHoldTimeInMs()) {
                abortMsg += " because it ran for [" + timeTaken +
                            " ms] longer than threshold [" + snapshotService.getMaxSnapshotHoldTimeInMs() + " ms]";
            }

            logger.Warn(abortMsg);

            forceAbort(sendSnapshotAnyway);
            sendEvent(transactionId, location, nCallElements, timeTaken, abortMsg);

            // The graph is marked truncated after forceAbort has run, and only when a graph was
            // passed in.
            if (callGraph != null)
            {
                callGraph.setDataTruncated(true);
                callGraph.setDataTruncationMessage(abortMsg);
            }
        }

        /// <summary>
        /// Does nothing once the snapshot is aborted, because forceAbort's finally block has
        /// already decremented the counters and removed the snapshot from the cluster.
        /// </summary>
        public virtual void dropSnapshot()
        {
            if (aborted.get())
            {
                return;
            }
            snapshotPolicyHandler.decrementCounters(isOriginatingComponent());
            if (snapshotCluster != null)
            {
                snapshotCluster.dropSnapshot(this);
            }
        }

        /// <summary>
        /// Puts three custom properties on an internal event. The BT value joins the id and the
        /// internal name with no separator. For example, id 42 and name "Checkout" give
        /// "42Checkout", and an unknown BT gives just the id.
        /// </summary>
        private void sendEvent(long? btId, string location, int nCallElements, long timeTaken, string message)
        {
            IEventGenerationService eventGenerator = TransactionMonitoringService.getTransactionMonitor().getEventService();
            ADMap<string, string> customProps = new ADHashMap<string, string>(3);
            AgentBusinessTransaction bt = TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry().getBusinessTransactionForID(btId);
            String typeContext = bt != null ? bt.getInternalName() : "";
            customProps.put("BT", btId + typeContext);
            customProps.put("BT location", location);
            customProps.put("Call elements", Convert.ToString(nCallElements));
            customProps.put("Time taken", Convert.ToString(timeTaken) + " ms");
            eventGenerator.getInternalEventGenerator().throwInternalEvent(message, customProps);
        }

        /// <summary>
        /// Skips aborted snapshots unless send-anyway was set. Otherwise it stores the graph,
        /// converts the exit calls and submits. Counters are decremented here only for snapshots
        /// that were not aborted, since forceAbort has already decremented them.
        /// </summary>
        public virtual void reportSnapshot(CallGraph? callGraph)
        {
            logger.Debug($"reportSnapshot() called for {this}");
            bool snapshotAborted = aborted.get();

            if (snapshotAborted && !shouldSendIfAborted())
            {
                logger.Debug("Aborted and should not send, not reporting");
                return;
            }

            setCallGraph(callGraph);
            doProcessing();
            submitSelf();

            if (!snapshotAborted)
            {
                // cannot decrement until exit calls finished processing, which
                // is done in doProcessing()
                snapshotPolicyHandler.decrementCounters(isOriginatingComponent());
            }
        }

        /// <summary>
        /// Lets the sampler finish its sampling phase before the snapshot is submitted.
        /// </summary>
        public virtual void prepareFinishSnapshot()
        {
            if (logger.IsTraceEnabled) {
                logger.Trace($"prepareFinishSnapshot() called for {ToString()}");
            }

            // do not submit snapshot until this phase is complete
            // don't want call graph gen to call report exit call (since it will be null)

            if (callStackSampler != null) {
                callStackSampler.prepareFinishSampling();

                // The quality string is added as a property only while the quality logger has
                // debug enabled.
                if (qualityLogger.IsDebugEnabled)
                {
                    addToProperty("snapshot-quality", callStackSampler.getQualityTracker().getQualityString());
                }

                // A low sample count only produces a log message; the call graph is still used.
                if (!callStackSampler.isEnoughSamplesTaken())
                {
                    logger.Debug("Call graph quality low, but using it since no hotspot data was collected");
                }
            }
        }

        /// <summary>
        /// Uses the same aborted gate as reportSnapshot. It lowers the info provider's
        /// current-snapshot count if forceAbort has not already done so, and counts a completed
        /// snapshot for the transaction's display name and policy.
        /// </summary>
        public virtual void finishSnapshot(int timeTaken)
        {
            logger.Debug($"finishSnapshot({timeTaken}) called for {this}");
            if (aborted.get() && !shouldSendIfAborted())
            {
                logger.Debug($"finishSnapshot() ignoring aborted snapshot {this}");
                return;
            }

            ISnapshotInfoProvider? snapInfoProvider = snapshotService.getInfoProvider();
            if (snapInfoProvider != null)
            {
                if (!infoProviderNotifiedOfEnd)
                {
                    snapInfoProvider.decrementNumberOfCurrentSnapshots();
                    infoProviderNotifiedOfEnd = true;
                }

                snapInfoProvider.incrementCompletedShapshots(transaction.getDisplayName(), policyName);
            }

            this.timeTaken = timeTaken;

            // can be disabled if load too high
            if (isCallStackSamplingEnabled()) {
                callStackSampler.finishSampling(this);
            }
            else {
                // manually process exit calls - since callStackSampler
                // normally does that
                exitCallSummary.convertToArray();
                submitSelf();
            }

            // Each summed resource wait becomes a property. For example, waits of 30 and 20 on a
            // resource named "pool" give "Resource delay for pool" = "50 milli-seconds".
            foreach (IResource resource in resourceWaitTimeMap.Keys)
            {
                long? waitTime = resourceWaitTimeMap.get(resource);
                addToProperty("Resource delay for " + resource.getName(), string.Format("{0:D} milli-seconds",Convert.ToInt64(waitTime.Value)));
            }

            // Thread pool delay is reported only when the wait is above zero and the resource
            // waited on is known.
            if (timeWaitingForThreadPoolDispatch > 0 && threadPoolResourceWaitedOn != null)
            {
                addToProperty("Thread Pool delay for " + threadPoolResourceWaitedOn.getName(),string.Format("{0:D} milli-seconds", Convert.ToInt64(timeWaitingForThreadPoolDispatch)));
            }
        }

        /// <summary>
        /// A cluster that accepted the snapshot takes precedence over the policy handler.
        /// </summary>
        private void submitSelf()
        {
            if (snapshotCluster != null)
            {
                snapshotCluster.finalizeSnapshot(this);
            }
            else
            {
                snapshotPolicyHandler.submit(this);
            }
        }

        /// <summary>
        /// These delegates forward to the sampler only when one exists. The boolean versions
        /// short-circuit to false when it does not.
        /// </summary>
        public virtual void collectSampleForLeaf(long leafStartTime)
        {
            if (isCallStackSamplingEnabled()) {
                callStackSampler.collectSampleForLeaf(leafStartTime);
            }
        }

        public virtual void pauseSamplingForExitCallBegin()
        {
            if (isCallStackSamplingEnabled()) {
                callStackSampler.pauseSamplingForExitCallBegin();
            }
        }

        public virtual bool collectSampleForExitCallEnd(SnapshotExitCall exitCall, CurrentExitCall currentExitCall)
        {
            return isCallStackSamplingEnabled() && callStackSampler.collectSampleForExitCallEnd(exitCall, currentExitCall);
        }

        public virtual bool collectInlineSample(SnapshotExitCall exitCall)
        {
            return isCallStackSamplingEnabled() && callStackSampler.collectInlineSampleForExitCall(exitCall);
        }

        public virtual bool collectSampleForCustomActivityHandOffEnd(SnapshotExitCall customActivity)
        {
            return isCallStackSamplingEnabled() && callStackSampler.collectSampleForCustomActivityHandOffEnd(customActivity);
        }

        public virtual void reportMethodInLoop(string className, string methodName)
        {
            if (isCallStackSamplingEnabled()) {
                callStackSampler.reportMethodInLoop(className, methodName);
            }
        }

        /// <summary>
        /// Keyed on the generator instead of the sampler, so it works whenever a generator was
        /// created.
        /// </summary>
        public virtual void exitCallSampleDropped()
        {
            if (callGraphGenerator != null) {
                callGraphGenerator.exitCallSampleDropped();
            }
        }

        /// <summary>
        /// Does nothing when the store has no saved exit calls or an empty list.
        /// </summary>
        public virtual void processSavedExitCalls(IRequestDataStore requestDataStore)
        {
            IList<CurrentExitCall> currentExitCallList = requestDataStore.getSavedExitCalls();
            if (currentExitCallList != null && currentExitCallList.Count > 0)
            {
                if (logger.IsDebugEnabled) {
                    logger.Debug($"converting saved exit calls:{currentExitCallList}");
                }
                processOldExitCalls(currentExitCallList, requestDataStore);
            }
        }

        /// <summary>
        /// Converts two kinds of unsaved exit calls, first the typed vectors and then the generic
        /// stats. The early return further down skips only the generic part.
        /// </summary>
        public virtual void processUnsavedExitCalls(IRequestDataStore requestDataStore)
        {
            ADMap<string, int[][]>? unSavedExitCallsMap = requestDataStore.getUnSavedExitCalls();
            if (unSavedExitCallsMap != null && unSavedExitCallsMap.Count > 0)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"For Snapshot {snapshotGUID}, BT [{transactionId}], processing unsaved exit calls {unSavedExitCallsMap}");
                }

                foreach (string exitCallCategory in unSavedExitCallsMap.Keys)
                {
                    // Each category holds one slot per exit point type, indexed by type. A
                    // non-null slot holds five ints in the order: count, total time in
                    // milliseconds, exit point id, error count and exit call counter.
                    int[][] exitCallVectors = unSavedExitCallsMap.get(exitCallCategory);
                    int exitCallListSize = exitCallVectors.Length;

                    for (int i = 0; i < exitCallListSize; i++)
                    {
                        int[] exitCallVector = exitCallVectors[i];

                        // Null slots mean no calls of that exit point type and are skipped.
                        if (exitCallVector != null)
                        {
                            TransactionExitPointType? exitPointType = TransactionExitPointTypeHelperLanguageSpecific.getExitPointType(i);
                            int count = exitCallVector[0];
                            int totalTimeInMiliSec = exitCallVector[1];
                            int exitPointId = exitCallVector[2];
                            int errorCount = exitCallVector[3];
                            int exitCallCount = exitCallVector[4];
                            processSnapshotExitCall(requestDataStore, exitCallCategory, exitPointType, null, count, totalTimeInMiliSec, exitPointId, errorCount, exitCallCount);
                        }
                    }
                }
            }

            ADMap<string, ADMap<string, ExitCallStats>> unSavedGenericExitCalls = requestDataStore.getUnSavedGenericExitCalls();
            if (unSavedGenericExitCalls == null || unSavedGenericExitCalls.isEmpty())
            {
                return;
            }
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"For Snapshot {snapshotGUID}, BT [{transactionId}], processing unsaved exit calls {unSavedGenericExitCalls}");
            }
            // Generic exit calls are nested by general type and then specific type. Each is
            // recorded as CUSTOM with exit point id -1, and the specific type serves as its
            // subtype.
            foreach (string generalType in unSavedGenericExitCalls.Keys)
            {
                ADMap<string, ExitCallStats> specificMetrics = unSavedGenericExitCalls.get(generalType);
                foreach (string specificType in specificMetrics.Keys)
                {
                    ExitCallStats stats = specificMetrics.get(specificType);
                    processSnapshotExitCall(requestDataStore, generalType, TransactionExitPointType.CUSTOM, specificType, stats.getCallCount(), stats.getTotalTimeMs(), -1, stats.getErrorCount(), stats.getExitCallCounter());
                }
            }
        }

        /// <summary>
        /// Builds one summary entry from aggregated counts. Generic types take their name from the
        /// subtype, and all others look the name up by exit point id. The sequence string is built
        /// the same way as in processOldExitCalls.
        /// </summary>
        private void processSnapshotExitCall(IRequestDataStore requestDataStore, string? compOrBackendId, TransactionExitPointType? exitType, string exitSubtype, int count, int timeTakenInMillis, int id, int errorCount, int exitCallSequenceCount)
        {

            SnapshotExitCall snapshotExitCall = new SnapshotExitCall(exitType,
                    compOrBackendId, timeTakenInMillis, count, errorCount);
            if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
            {
                snapshotExitCall.setExitPointName(exitSubtype);
            }
            else
            {
                snapshotExitCall.setExitPointName(ExitTypeNameMapping.getInstance().getNameForId(id));
            }

            String? sequenceCounter = requestDataStore.getCorrelatedSequenceString();
            sequenceCounter = sequenceCounter != null ? (sequenceCounter + "|") : "";
            snapshotExitCall.setSnapshotSequenceCounter(sequenceCounter + exitCallSequenceCount.ToString());


            // Database exit calls get a fixed placeholder detail string.
            if (EntryExitPointTypeUtils.isDatabaseType(exitType))
            {
                snapshotExitCall.setDetailString("<SQL CALL(s)>");
            }

            getExitCallSummary().addToExitCalls(snapshotExitCall);

        }

        private bool isAborted()
        {
            return aborted.get();
        }

        private bool shouldSendIfAborted()
        {
            return sendIfAborted.get();
        }

        public virtual void setCallGraph(CallGraph? callGraph)
        {
            this.callGraph = callGraph;
        }

        public virtual long getTransactionSegmentId()
        {
            return transactionSegmentId;
        }

        public virtual void setTransaction(AgentBusinessTransaction transaction)
        {
            this.transaction = transaction;
        }

        [Obsolete] 
        public virtual AgentBusinessTransaction? getTransaction()
        {
            return transaction;
        }

        /// <summary>
        /// Once this is set, forceAbort is ignored and the object monitor no longer reports the
        /// snapshot as still alive.
        /// </summary>
        public virtual void setSnapshotFinished()
        {
            snapshotFinished = true;
        }

        public virtual bool isSnapshotFinished()
        {
            return snapshotFinished;
        }

        public virtual bool collectSampleForServiceEndPoint(long serviceEndPointId)
        {
            return isCallStackSamplingEnabled() && callStackSampler.collectInlineSampleForServiceEndPoint(serviceEndPointId);
        }

        /// <summary>
        /// Records the end-to-end latency time. For the user experience, an error on the context's
        /// data handler wins. Otherwise the threshold result is converted, and the experience stays
        /// unchanged when there is no result or the conversion gives null.
        /// </summary>
        public virtual void setETELatencyTimeAndUserExperience(int timeTaken, ThresholdCompareResult? compareResult, ICurrentTransactionContext ctc)
        {
            this.eteLatencyTime = timeTaken;
            if (ctc.getDataHandler().hasError())
            {
                endToEndUserExperience = EnumHelper.getNameForEnumConstant((int)RequestUserExperience.ERROR, RequestUserExperience.ERROR);
            }
            else if (compareResult != null)
            {
                RequestUserExperience? expFromPerfState = ThresholdCompareResult.convertToRequestUserExperience(compareResult.getResult());
                if (expFromPerfState != null)
                {
                    endToEndUserExperience = EnumHelper.getName((int)expFromPerfState.Value, expFromPerfState);
                }
            }
        }

        public virtual int getEteLatencyTime()
        {
            return eteLatencyTime;
        }

        public virtual string? getEndToEndUserExperience()
        {
            return endToEndUserExperience;
        }

        /// <summary>
        /// Stored as a snapshot property, not as a field.
        /// </summary>
        public virtual void setParentSnapshotExitGUID(string? parentSnapshotExitGUID)
        {
            addToProperty("Parent Snapshot Exit GUID", parentSnapshotExitGUID);
        }

        public virtual void setParentSnapshotApplicationId(string appId)
        {
            addToProperty("Parent Snapshot Application Id", appId);
        }

        public virtual void setEndSegment(bool endSegment)
        {
            this.endSegment = endSegment;
        }

        public virtual bool isEndSegment()
        {
            return endSegment;
        }

        /// <summary>
        /// Ignores waits of zero or less. A positive wait is passed to the sampler, when there is
        /// one, and added to the resource's running total.
        /// </summary>
        public virtual void addDelayForResource(IResource resource, long timeWaitStarted, long waitTime) {
            if (waitTime > 0) {
                if (callStackSampler != null) {
                    callStackSampler.addDelayForResource(resource, timeWaitStarted, waitTime);
                }
                long? currentWaitTime = resourceWaitTimeMap.get(resource);
                if (currentWaitTime == null)
                {
                    // For example, a first wait of 30 stores 30, and a later wait of 20 on the
                    // same resource stores 50.
                    currentWaitTime = Convert.ToInt64(waitTime);
                    resourceWaitTimeMap.put(resource, currentWaitTime);
                }
                else {
                    resourceWaitTimeMap.put(resource, Convert.ToInt64(currentWaitTime.Value + waitTime));
                }
            }
        }

        public virtual long getTimeWaitingForThreadPoolDispatch()
        {
            return timeWaitingForThreadPoolDispatch;
        }
        public virtual IResource? getThreadPoolResourceWaitedOn()
        {
            return threadPoolResourceWaitedOn;
        }
        /// <summary>
        /// Replaces any earlier value instead of adding to it.
        /// </summary>
        public virtual void setTimeWaitingForThreadPoolDispatch(long timeWaitingForThreadPoolDispatch, IResource threadPoolResource)
        {
            this.timeWaitingForThreadPoolDispatch = timeWaitingForThreadPoolDispatch;
            this.threadPoolResourceWaitedOn = threadPoolResource;
        }

        /// <summary>
        /// True only for snapshots marked async that also have at least one caller in the chain.
        /// </summary>
        public virtual bool shouldRetrieveTimeFromCallGraph()
        {
            return this.isAsyncSnapshot && callerChain.Count > 0;
        }

        public virtual void markSnapshotAsync(bool isAsync)
        {
            this.isAsyncSnapshot = isAsync;
        }

        /// <summary>
        /// For such async snapshots, the time spent in the call graph root is used when the graph
        /// and root exist and that time is positive. For example, a root time of 340 ms returns
        /// 340, while 0 falls back to timeTaken.
        /// </summary>
        public virtual int getAdjustedTimeTaken()
        {
            if (shouldRetrieveTimeFromCallGraph() && getCallGraph() != null && getCallGraph().getRoot() != null)
            {
                int rootCGDuration = getCallGraph().getRoot().getTimeSpentInMilliSec();

                if (rootCGDuration > 0)
                {
                    return rootCGDuration;
                }
            }

            return timeTaken;
        }
    }
}
