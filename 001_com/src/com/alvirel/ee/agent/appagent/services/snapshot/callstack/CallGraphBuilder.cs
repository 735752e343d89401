/*
 * Builds a call graph tree for one thread from a series of call stack samples. processFirstSample
 * must run first: it finds the root frame through the RootNode, creates the root CallElement and
 * opens child nodes for the rest of that stack. Each processSample call compares the new stack
 * with the previous one, closes nodes from the point of divergence downward using the new sample's
 * timing, then opens nodes for the new frames. It attaches blocking, exit call, service endpoint
 * and resource delay data to the deepest node it opened. finishCallGraph closes every node against
 * the last sample and, in estimate mode, derives block and wait times in a post pass, while a
 * sample with an earlier timestamp than its predecessor discards the graph and requires
 * first-sample processing again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.util.transactionmonitor;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public class CallGraphBuilder
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.CallGraphGeneratorTask");

        private readonly RootNode rootNode;
        /// <summary>
        /// Nullable capture mode. Because the check is "!= NONE", a null value still turns CPU time
        /// on; BLOCK_WAIT_CPU and BLOCK_WAIT also turn on extended CPU time, and
        /// ESTIMATE_BLOCK_WAIT triggers the post pass in fixEstimatedBlockWaitTime.
        /// </summary>
        private readonly Snapshot.CpuTimeCapture? cpuTimeCapture;
        private readonly ICallGraphTraceWriter traceWriter;
        /// <summary>
        /// Not readonly because finishCallGraph sets it to null, so finishCallGraph has to be the
        /// last call made on a builder.
        /// </summary>
        private ICallGraphGenerator generator;
        /// <summary>
        /// Read once at construction, so these debug blocks follow the log level as it was when the
        /// builder was created.
        /// </summary>
        private readonly bool debug;

        private CallGraph callGraph;
        private CallStackSample firstSample;
        /// <summary>
        /// Index into the reverse stack trace of the frame that became the graph root; entries
        /// before it never produce nodes, and divergence scans start at rootIndex + 1.
        /// </summary>
        private int rootIndex;

        /// <summary>
        /// Stack index of the first frame that differs between the previous and current sample, or
        /// the length of the shorter stack when all compared frames match.
        /// </summary>
        private int callStackDivergencePoint;
        /// <summary>
        /// Graph depth, counted from the root at 0, of the first node to close; it starts at 1 and
        /// grows only for matched frames that produce nodes. Example: root at index 2, frames 3 and
        /// 4 match, 3 produces a node and 4 is filtered, so the divergence point is 5 and the depth
        /// is 2.
        /// </summary>
        private int callGraphNonDivergenceDepth;

        private CallStackSample previousSample;
        private bool previousSampleWasFirstSample = true;
        private bool firstSampleProcessingRequired = true;
        /// <summary>
        /// Not cleared by reset, so after a dropped sample the next processFirstSample marks the
        /// new graph as truncated.
        /// </summary>
        private bool samplesDroppedDuetoError = false;
        private const string MESSAGE_FOR_SAMPLES_DROPPED_DUE_TO_ERROR = "Some samples has been dropped";

        /// <summary>
        /// Deepest node opened for a blocked sample; its open contention entries are closed when a
        /// later sample follows a sample that carried a lock name.
        /// </summary>
        private CallElement lastBlockingNode = null;

        /// <summary>
        /// Only stores its arguments; no graph exists until processFirstSample runs.
        /// </summary>
        public CallGraphBuilder(RootNode rootNode, Snapshot.CpuTimeCapture? cpuTimeCapture, CallStackSample firstSample,
            ICallGraphTraceWriter traceWriter, ICallGraphGenerator generator)
        {
            this.rootNode = rootNode;
            this.cpuTimeCapture = cpuTimeCapture;
            this.firstSample = firstSample;
            this.traceWriter = traceWriter;
            this.generator = generator;
            this.debug = logger.IsDebugEnabled;
        }

        public virtual void processFirstSample()
        {
            if (logger.IsTraceEnabled) { logger.Trace($"processFirstSample() called for {ToString()}"); }

            traceWriter.printCallStackSample("First sample", firstSample);

            // Each call replaces the graph, so any earlier graph must already have been released
            // or returned.
            callGraph = new CallGraph();
            callGraph.setCpuTimeEnabled(cpuTimeCapture != Snapshot.CpuTimeCapture.NONE);
            callGraph.setExtendedCpuTimeEnabled(cpuTimeCapture == Snapshot.CpuTimeCapture.BLOCK_WAIT_CPU ||
                cpuTimeCapture == Snapshot.CpuTimeCapture.BLOCK_WAIT);
            // With the root at rootIndex and depth 1, openCallElements appends under the root
            // starting at the next frame. Example: rootIndex 3 means frames 4 and up become
            // descendants of the root.
            createRootElement(firstSample);
            callGraphNonDivergenceDepth = 1;
            callStackDivergencePoint = rootIndex + 1;

            openCallElements(firstSample);
            traceWriter.printCallGraph(callGraph, cpuTimeCapture);
            previousSample = firstSample;
            firstSampleProcessingRequired = false;

            // A sample was rejected before this graph started, so the result is flagged as
            // incomplete.
            if (samplesDroppedDuetoError)
            {
                callGraph.setDataTruncated(true);
                callGraph.setDataTruncationMessage(MESSAGE_FOR_SAMPLES_DROPPED_DUE_TO_ERROR);
            }

            if (this.debug)
            {
                logger.Debug($"\n{this}\nCallGraphGeneratorTask.processFirstSample() has processed first sample");
            }
        }

        /// <summary>
        /// For a ROOT node type the root is entry 0; otherwise the first frame that rootNode
        /// matches is used. Throws InvalidOperationException when nothing matches, because without
        /// a root no node can be attached.
        /// </summary>
        private void createRootElement(CallStackSample callStackSample)
        {
            traceWriter.printMessage("Finding root element from first sample");
            bool found = false;
            int indexOfMethodAfterAgentEntryCall = 0;

            if (getRootNodeType() == RootNodeType.ROOT)
            {
                found = true;
            }
            else
            {
                for (int i = 0; i < callStackSample.getReverseStackTrace()._size(); i++)
                {
                    StackTraceElement traceElement = callStackSample.getReverseStackTrace()._get(i);
                    if (isAgentEntryCall(traceElement))
                    {
                        found = true;
                        indexOfMethodAfterAgentEntryCall = i;
                        break;
                    }
                }
            }

            if (found)
            {
                // For ROOT the search did not run, so the index stays 0.
                rootIndex = getRootIndex(indexOfMethodAfterAgentEntryCall);
                StackTraceElement traceElement = callStackSample.getReverseStackTrace()._get(this.rootIndex);

                callGraph.setRoot(createCallElement(traceElement, generator.resolveCall(traceElement)));
                // These are starting values; closeNodeTimingInfo later subtracts them from the
                // closing sample's values to get durations.
                callGraph.getRoot().setStartTimeInMilliSecs(callStackSample.getTimestampInMilliSecs());
                callGraph.getRoot().setBlockTime(callStackSample.getBlockTimestamp());
                callGraph.getRoot().setWaitTime(callStackSample.getWaitTimestamp());
                callGraph.getRoot().setCpuTime(callStackSample.getCpuTimestamp());
                traceWriter.printRootElement(traceElement, rootIndex);
            }
            else
            {
                throw new InvalidOperationException(rootNode + " not found in first call stack sample " + callStackSample.getReverseStackTrace());
            }
        }

        /// <summary>
        /// An INTERCEPTOR root uses the frame one entry before the matched one, while other types
        /// use the matched frame itself. Example: a match at index 5 gives root index 4 for
        /// INTERCEPTOR and 5 otherwise.
        /// </summary>
        private int getRootIndex(int agentEntryIndex)
        {
            return getRootNodeType() == RootNodeType.INTERCEPTOR ? agentEntryIndex - 1 : agentEntryIndex;
        }

        /// <summary>
        /// Returns true when the sample was rejected and the builder reset, and false when it was
        /// merged. previousSample is dereferenced, so processFirstSample must have run since
        /// construction or since the last reset.
        /// </summary>
        public virtual bool processSample(CallStackSample currentSample)
        {
            if (!isCurrentSampleValid(currentSample))
            {
                samplesDroppedDuetoError = true;
                reset();
                return true;
            }

            traceWriter.printCallStackSample("Processing next sample", currentSample);

            //We are not yet able to determine exactly when blocking has ended. We can only estimate based on the lock name field.
            //So a lock name on the previous sample and a pending blocking node ==> Blocking should have ended
            if (previousSample.getLockName() != null && lastBlockingNode != null)
            {
                // The block is considered to end at the current sample's time, since no exact end
                // is known.
                closeBlockingInfo(lastBlockingNode, currentSample.getTimestampInMilliSecs());
                lastBlockingNode = null;
            }

            // The order matters: divergence must be found first because closing and opening both
            // read its two indexes, and closing must come before opening because opening appends
            // new last children, which findMostCurrentNodeAtDepth would otherwise follow.
            findPointOfDivergence(previousSample, currentSample);

            // Nodes of the previous sample below the point of divergence are closed, including the first sample's.
            closeCallElements(previousSample, currentSample);

            traceWriter.printCallGraph(callGraph, cpuTimeCapture);
            openCallElements(currentSample);
            traceWriter.printCallGraph(callGraph, cpuTimeCapture);
            previousSample = currentSample;
            if (previousSampleWasFirstSample)
            {
                previousSampleWasFirstSample = false;
            }

            return false;
        }

        /// <summary>
        /// Only a strictly earlier timestamp is rejected; equal timestamps pass, and any sample
        /// passes when there is no previous one.
        /// </summary>
        private bool isCurrentSampleValid(CallStackSample currentSample)
        {
            if (previousSample != null &&
                previousSample.getTimestampInMilliSecs() > currentSample.getTimestampInMilliSecs())
            {
                if (this.debug)
                {
                    logger.Debug($"Current sample timestamp less than previous sample, \nprevious sample: {previousSample}, trace:{previousSample.getReverseStackTrace()} ,\ncurrent sample: {currentSample}, trace:{currentSample.getReverseStackTrace()}");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns pooled elements, clears all indexes and the graph, and asks for first-sample
        /// processing again; samplesDroppedDuetoError is deliberately left set.
        /// </summary>
        private void reset()
        {
            if (this.debug)
            {
                logger.Debug($"\n{this}\nCallGraphGeneratorTask.reset() is called");
            }

            // If result is not handled yet; releasing its resource
            if (callGraph != null && callGraph.getRoot() != null)
            {
                releaseCallElements();
            }
            callGraph = null;

            rootIndex = 0;
            callStackDivergencePoint = 0;
            callGraphNonDivergenceDepth = 0;
            previousSample = null;
            previousSampleWasFirstSample = true;
            lastBlockingNode = null;
            firstSampleProcessingRequired = true;
            traceWriter.printMessage("Restarting call graph generation because of out of order sample.");
        }

        /// <summary>
        /// Iterative depth-first walk with an explicit stack. Each element's children are read and
        /// pushed before the element itself goes back to CallElementCache, so no released element
        /// is read again.
        /// </summary>
        private void releaseCallElements()
        {
            var nodes = new Stack<CallElement>();
            nodes.Push(callGraph.getRoot());
            while (nodes.Count != 0)
            {
                CallElement element = nodes.Pop();

                // Flatten child list to prevent escape from cache
                element.flatten();

                CallElement[] children = element.getChildren();
                for (int i = 0; i < children.Length; i++)
                {
                    nodes.Push(children[i]);
                }

                CallElementCache.release(element);
            }
        }

        /// <summary>
        /// Frames match on class and method only. When only the line differs, the node stays open
        /// and its line number is set to -1 so the merged node does not claim a single line.
        /// Example: A.run:10 followed by A.run:12 keeps one node, now with line -1.
        /// </summary>
        private void findPointOfDivergence(CallStackSample previousSample, CallStackSample currentSample)
        {
            traceWriter.printMessage("Finding point of divergence from previous sample");
            callStackDivergencePoint = 0;
            callGraphNonDivergenceDepth = 1;
            var previousStackElements = previousSample.getReverseStackTrace();
            var currentStackElements = currentSample.getReverseStackTrace();

            callStackDivergencePoint = rootIndex + 1;
            while (callStackDivergencePoint < previousStackElements._size() && callStackDivergencePoint < currentStackElements._size())
            {
                StackTraceElement oldStackEntry = previousStackElements._get(callStackDivergencePoint);
                StackTraceElement traceElement = currentStackElements._get(callStackDivergencePoint);

                if (!compareStackElement(oldStackEntry, traceElement))
                {
                    traceWriter.printValue("Stacks found to be divergent at new stack entry", traceElement);
                    break;
                }

                bool isCpuSampleGroup = oldStackEntry.getLineNumber() != traceElement.getLineNumber();

                ResolvedCall oldCall = generator.resolveCall(oldStackEntry);

                // Depth grows only for frames that have nodes, either non-filtered or
                // loop-tracked, which keeps it in step with graph levels while filtered frames are
                // skipped.
                if (generator.isNonFiltered(oldCall, oldStackEntry, previousStackElements, callStackDivergencePoint, previousSample)
                    || previousSample.hasLoopTracker(oldStackEntry.getClassName(), oldStackEntry.getMethodName()))
                {
                    // Remove line number if non filtered
                    if (isCpuSampleGroup)
                    {
                        // Depth has not been incremented yet, so this is the node for the frame
                        // being compared.
                        CallElement node = findMostCurrentNodeAtDepth(callGraphNonDivergenceDepth);
                        if (node != null)
                        {
                            node.setLineNumber(-1);
                        }
                    }
                    callGraphNonDivergenceDepth++;
                }

                // A matched frame creates no element, so its resolved call is returned to the
                // cache here.
                ResolvedCallCache.release(oldCall);

                // A loop tracker on a frame that is still on the stack is moved to the current
                // sample, so counts keep building across samples; only positive counts are carried
                // over.
                if (previousSample.hasLoopTracker(oldStackEntry.getClassName(), oldStackEntry.getMethodName()))
                {
                    int loopCount = previousSample.closeLoopTracker(oldStackEntry.getClassName(),
                        oldStackEntry.getMethodName());
                    if (loopCount > 0)
                    {
                        // Update loop count
                        currentSample.updateLoopTracker(oldStackEntry.getClassName(), oldStackEntry.getMethodName(),
                                loopCount);
                    }
                }

                callStackDivergencePoint++;
            }

            traceWriter.printDivergencePoint(callStackDivergencePoint, callGraphNonDivergenceDepth);
        }

        /// <summary>
        /// Walks the previous stack from the divergence point. For each node-producing frame it
        /// closes the current node with timing from currentSample, so a call is taken to last until
        /// the first sample that no longer shows it, and then moves down to that node's last child.
        /// Filtered frames are skipped without moving, and the walk stops once no deeper node
        /// exists.
        /// </summary>
        private void closeCallElements(CallStackSample previousSample, CallStackSample currentSample)
        {
            traceWriter.printMessage("Closing entries in call graph from the previous call stack");

            var previousStackElements = previousSample.getReverseStackTrace();

            traceWriter.printStatus("Checking for callStackDivergencePoint < previousStackElements.size()", callStackDivergencePoint < previousStackElements._size());
            if (callStackDivergencePoint < previousStackElements._size())
            {
                var node = findMostCurrentNodeAtDepth(this.callGraphNonDivergenceDepth);
                for (int i = callStackDivergencePoint; i < previousStackElements._size(); i++)
                {
                    if (node == null)
                    {
                        break;
                    }

                    StackTraceElement traceElement = previousStackElements._get(i);
                    ResolvedCall prevCall = generator.resolveCall(traceElement);
                    if (generator.isNonFiltered(prevCall, traceElement, previousStackElements, i, previousSample)
                        || previousSample.hasLoopTracker(traceElement.getClassName(), traceElement.getMethodName()))
                    {
                        traceWriter.printValue("Closing node", node);
                        closeNodeTimingInfo(currentSample, node);
                        node.flatten();
                        // A loop count is stored on the node only when it is positive.
                        if (previousSample.hasLoopTracker(traceElement.getClassName(), traceElement.getMethodName()))
                        {
                            int loopCount = previousSample.closeLoopTracker(traceElement.getClassName(), traceElement.getMethodName());
                            if (loopCount > 0)
                            {
                                node.setLoop(true);
                                node.setLoopCount(loopCount);
                            }
                        }
                        node.setClosed();
                        node = node.getLastChild();
                    }
                    else
                    {
                        traceWriter.printValue("Filtering out element", traceElement);
                    }

                    // Released for both branches, since closing creates no new element that would
                    // hold it.
                    ResolvedCallCache.release(prevCall);
                }
            }
        }

        /// <summary>
        /// The parent is the node at depth - 1. Each node-producing frame from the divergence point
        /// becomes a new child, starting from the current sample's counters, and then becomes the
        /// parent for the next frame. Afterwards node is the deepest node, or the parent itself if
        /// nothing new was opened, and that node receives the sample's blocking, exit call,
        /// endpoint and delay data.
        /// </summary>
        private void openCallElements(CallStackSample currentSample)
        {
            traceWriter.printMessage("Creating new entries in call graph from the new call stack");
            ReverseArray<StackTraceElement> currentStackElements = currentSample.getReverseStackTrace();

            traceWriter.printStatus("Checking for callStackDivergencePoint < currentStackElements.size()", callStackDivergencePoint < currentStackElements._size());
            CallElement node = findMostCurrentNodeAtDepth(callGraphNonDivergenceDepth - 1);
            if (node != null && callStackDivergencePoint < currentStackElements._size())
            {
                for (int i = callStackDivergencePoint; i < currentStackElements._size(); i++)
                {
                    StackTraceElement traceElement = currentStackElements._get(i);
                    ResolvedCall resolvedCall = generator.resolveCall(traceElement);
                    if (generator.isNonFiltered(resolvedCall, traceElement, currentStackElements, i, currentSample)
                        || currentSample.hasLoopTracker(traceElement.getClassName(), traceElement.getMethodName()))
                    {
                        var childCallElement = createCallElement(traceElement, resolvedCall);
                        childCallElement.setStartTimeInMilliSecs(currentSample.getTimestampInMilliSecs());
                        childCallElement.setBlockTime(currentSample.getBlockTimestamp());
                        childCallElement.setWaitTime(currentSample.getWaitTimestamp());
                        childCallElement.setCpuTime(currentSample.getCpuTimestamp());
                        node.addChild(childCallElement);
                        traceWriter.printCallElementChildAdded(node, childCallElement);
                        node = childCallElement;
                    }
                    else
                    {
                        // release now
                        ResolvedCallCache.release(resolvedCall);

                        traceWriter.printValue("Filtering out element", traceElement);
                    }
                }
            }

            // node is null only when the graph is shallower than depth - 1. The diagnostic dump
            // runs only with debug enabled, and both branches return without attaching the
            // sample's data.
            if (node == null && logger.IsDebugEnabled)
            {
                logger.Warn("=============================Current Sample=============================");
                for (int i = 0; currentSample != null && i < currentSample.getReverseStackTrace()._size(); i++)
                {
                    StackTraceElement element = currentSample.getReverseStackTrace()._get(i);
                    if (element != null) { logger.Warn(element.ToString()); }
                }

                logger.Warn("=============================Previous Sample=============================");
                for (int i = 0; previousSample != null && i < previousSample.getReverseStackTrace()._size(); i++)
                {
                    StackTraceElement element = previousSample.getReverseStackTrace()._get(i);
                    if (element != null) { logger.Warn(element.ToString()); }
                }

                logger.Warn("=============================Current nodes=============================");
                if (this.callGraph != null)
                {
                    for (CallElement element = this.callGraph.getRoot(); element != null; element = element.getLastChild())
                    {
                        logger.Warn(element.ToString());
                    }
                }

                logger.Warn($"========================Non-Divergence: {callGraphNonDivergenceDepth} Divergence: {callStackDivergencePoint}======================");
                return;
            }

            if (node == null)
            {
                return;
            }

            // The last entry of the reverse stack is the deepest frame, so its class, method and
            // line describe where the thread blocked; the size check guards an empty stack.
            if (currentSample.isBlocked())
            {
                lastBlockingNode = node;
                int size = currentSample.getReverseStackTrace()._size() - 1;
                if (size >= 0)
                {
                    addBlockingInfo(node,
                        currentSample.getLockOwnerName(),
                        currentSample.getLockName(),
                        currentSample.getTimestampInMilliSecs(),
                        currentSample.getReverseStackTrace()._get(size).getClassName(),
                        currentSample.getReverseStackTrace()._get(size).getMethodName(),
                        currentSample.getReverseStackTrace()._get(size).getLineNumber());
                }
            }

            if (currentSample.getExitCall() != null)
            {
                var exitCall = currentSample.getExitCall();

                // Database exit calls get their query detail property built first, and only when
                // an injector is available.
                if (EntryExitPointTypeUtils.isDatabaseType(exitCall.getType()) && LifeCycleManager.getInjector() != null)
                {
                    com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.BatchSqlQueryDetailStringUtil batchSqlQueryDetailStringUtil = LifeCycleManager.getInjector().getBatchSqlQueryDetailStringUtil();
                    batchSqlQueryDetailStringUtil.buildAndSetQueryDetailPropertyForSnapshotExitCall(exitCall, true);
                }

                exitCall.setAddedToCG(true);
                // Written as Class.method:line, for example Foo.bar:42, or Foo.bar:-1 when the
                // line was cleared for merged samples.
                exitCall.setCallingMethod(node.getClassName() + "." + node.getMethodName() + ":" + node.getLineNumber().ToString());
                node.addExitCall(exitCall);

                traceWriter.printCallElementExitCallAdded(node, currentSample.getExitCall());

                // Nested async calls are attached to the same node as their parent exit call.
                if (exitCall.hasNestedAsyncCalls())
                {
                    for (int i = 0; i < exitCall.getNestedAsyncCalls().Count; i++)
                    {
                        var nestedExitCall = exitCall.getNestedAsyncCalls()[i];
                        node.addExitCall(nestedExitCall);
                        traceWriter.printCallElementExitCallAdded(node, nestedExitCall);
                    }
                }
            }

            if (currentSample.hasServiceEndPointId())
            {
                node.addServiceEndPointId(currentSample.getServiceEndPointId());
            }

            // Each delay that started before the node is clamped to the node's start, while its
            // length is left unchanged. Example: node start 1000, wait started 950 and lasted 80,
            // which gives start 1000 and delay 80. The sum of all waits is added to the node's
            // resourceWaitTime.
            if (currentSample.hasResourceDelays())
            {
                List<SnapshotResourceDelay> snapshotResourceDelays = new List<SnapshotResourceDelay>();
                currentSample.drainResourceDelaysTo(snapshotResourceDelays);

                long nodeStartTime = node.getStartTimeInMilliSecs();
                IList<ResourceDelay> listOfDelays = node.getListOfResourceDelays();
                if (listOfDelays == null)
                {
                    // A new list is only attached to the node by the setListOfResourceDelays call
                    // below.
                    listOfDelays = new List<ResourceDelay>(snapshotResourceDelays.Count);
                }

                long resourceWaitTime = 0;
                foreach (SnapshotResourceDelay srd in snapshotResourceDelays)
                {
                    if (srd.getTimeWaitStarted() < nodeStartTime)
                    {
                        // The wait start time is moved into the current call element's range.
                        srd.setTimeWaitStarted(nodeStartTime);
                    }

                    var resourceDelay = new ResourceDelay();
                    resourceDelay.setResourceName(srd.getResourceWaitingFor().getName());
                    resourceDelay.setStartTime(srd.getTimeWaitStarted());
                    resourceDelay.setDelay(srd.getWaitTime());
                    listOfDelays.Add(resourceDelay);

                    resourceWaitTime += srd.getWaitTime();
                }

                node.setListOfResourceDelays(listOfDelays);
                // The total is the sum of all delays recorded on the node.
                node.setResourceWaitTime(node.getResourceWaitTime() + resourceWaitTime);
            }
        }

        /// <summary>
        /// Records only the start time; closeBlockingInfo fills in the end and treats a negative
        /// end time as still open.
        /// </summary>
        private void addBlockingInfo(CallElement node, string lockOwnerName, string lockName, long timestampInMilliSecs, string className, string methodName, int lineNumber)
        {
            if (node == null) { return; }

            if (this.debug)
            {
                logger.Debug($"Contention: Blocked on lock: [{lockName}] held by [{lockOwnerName}] timestamp: {timestampInMilliSecs}");
            }

            ContentionInfo info = new ContentionInfo();
            info.setLockName(lockName);
            info.setThreadOwner(lockOwnerName);
            info.setStartTime(timestampInMilliSecs);
            info.setClassName(className);
            info.setMethodName(methodName);
            info.setLineNumber(lineNumber);

            node.addBlockingInfo(info);
        }

        /// <summary>
        /// Walks the lock list from the newest entry backward and closes every open entry, stopping
        /// at the first closed one. Example: end times [5, -1, -1] leave the first alone and set
        /// the last two, and a warning is logged for the second entry closed.
        /// </summary>
        private void closeBlockingInfo(CallElement node, long timestampInMillis)
        {
            if (!node.hasContentionInfo())
            {
                return;
            }

            List<ContentionInfo> lockList = node.getLockList();
            if (lockList.Count == 0)
            {
                return;
            }

            // close unclosed ContentionInfo back to the root one by one while its end time is negative
            // this can happen when some ContentionInfo info is skipped by the interface
            for (int i = 1; i <= lockList.Count; i++)
            {
                ContentionInfo info = lockList[lockList.Count - i];
                if (info.getEndTime() >= 0)
                {
                    break;
                }
                if (i > 1)
                {
                    logger.Warn($"Contention: ContentionInfo close missed: {info.getLockName()} blocked startTime: {info.getStartTime()}");
                }

                // negative end time, still blocking on lock

                if (this.debug)
                {
                    logger.Debug($"Contention: Waited on lock: [{info.getLockName()}] held by [{info.getThreadOwner()}] waited for {(timestampInMillis - info.getStartTime()):D} ms");
                }
                info.setEndTime(timestampInMillis);
            }
        }

        /// <summary>
        /// True before processFirstSample and again after reset.
        /// </summary>
        protected internal virtual bool isFirstSampleProcessingRequired()
        {
            return firstSampleProcessingRequired;
        }

        /// <summary>
        /// Passing the same sample as both previous and current, with the divergence at rootIndex +
        /// 1 and depth 1, closes every open node below the root along the last-child path with the
        /// last sample's timing; the root is closed after that.
        /// </summary>
        private void closeRootElement(CallStackSample callStackSample)
        {
            traceWriter.printMessage("Closing root element");
            callGraphNonDivergenceDepth = 1;
            callStackDivergencePoint = rootIndex + 1;
            closeCallElements(callStackSample, callStackSample);

            // Close the root element and register the final call graph
            var callElement = callGraph.getRoot();

            closeNodeTimingInfo(callStackSample, callElement);

            callElement.flatten();
            callElement.setClosed();
        }

        /// <summary>
        /// Duration is the sample time minus the node start. Block, wait and CPU are differences of
        /// cumulative counters, and each is set to 0 if it is negative or larger than the duration.
        /// Example: start 1000 and now 1250 give 250; CPU 40 then 100 gives 60, while a CPU
        /// difference of 300 becomes 0.
        /// </summary>
        private void closeNodeTimingInfo(CallStackSample currSample, CallElement node)
        {
            var timeSpent = calcTime(currSample.getTimestampInMilliSecs(), node.getStartTimeInMilliSecs(), int.MaxValue);
            node.setTimeSpentInMilliSec(timeSpent);
            node.setBlockTime(calcTime(currSample.getBlockTimestamp(), node.getBlockTime(), timeSpent));
            node.setWaitTime(calcTime(currSample.getWaitTimestamp(), node.getWaitTime(), timeSpent));
            node.setCpuTime(calcTime(currSample.getCpuTimestamp(), node.getCpuTime(), timeSpent));

            closeBlockingInfo(node, currSample.getTimestampInMilliSecs());
        }

        /// <summary>
        /// Block time is the sum of contention durations. For wait-method classes, wait is the
        /// node's time minus its last child's time, minus CPU and block. Resource wait is taken
        /// from wait first and then from block. Example: wait 30 and resource 10 give wait 20; wait
        /// 5, resource 12 and block 20 give wait 0 and block 13.
        /// </summary>
        private void setEstimatedBlockAndWaitTime(CallElement node)
        {
            // 1. blockTime -> sum of contention info durations
            long blockTime = 0L;
            List<ContentionInfo> listOfContentionInfos = node.getLockList();
            for (int j = 0; listOfContentionInfos != null && j < listOfContentionInfos.Count; j++)
            {
                ContentionInfo oneContentionInfo = listOfContentionInfos[j];
                long duration = oneContentionInfo.getEndTime() - oneContentionInfo.getStartTime();
                blockTime += duration;
            }


            // 2. waitTime -> own execution time of a wait method

            long waitTime = 0L;
            if (CallGraphFilteringConfigHelper.isWaitMethodClass(node.getClassName(), node.getMethodName()))
            {
                waitTime = ((node.getLastChild() == null) ? node.getTimeSpentInMilliSec() : node.getTimeSpentInMilliSec() - node.getLastChild().getTimeSpentInMilliSec()) -
                    node.getCpuTime() - blockTime;
            }

            //3.adjust waitTime and blockTime with resourceWaitTime
            long resourceWaitTime = node.getResourceWaitTime();
            if (waitTime > resourceWaitTime)
            {
                waitTime = waitTime - resourceWaitTime;
            }
            else
            {
                resourceWaitTime -= waitTime;
                waitTime = 0;
                blockTime = (blockTime > resourceWaitTime) ? blockTime - resourceWaitTime : 0;
            }

            node.setBlockTime(blockTime);
            node.setWaitTime(waitTime);
        }

        /// <summary>
        /// Values out of range become 0 rather than being clamped. Example: end 500 and start 520
        /// give 0, while end 520 and start 500 give 20.
        /// </summary>
        private int calcTime(long end, long start, int maxTime)
        {
            long time = end - start;
            // This is required as the instrumentation API sometimes returns a negative number
            if (time > maxTime || time < 0)
            {
                return 0;
            }
            return (int)time;
        }

        RootNodeType? getRootNodeType()
        {
            return rootNode.getType();
        }

        /// <summary>
        /// Elements come from CallElementCache and go back to it in releaseCallElements. The
        /// running total is later used as the capacity of the breadth-first list.
        /// </summary>
        CallElement createCallElement(StackTraceElement traceElement, ResolvedCall resolvedCall)
        {
            callGraph.setTotalElementCount(callGraph.getTotalElementCount() + 1);
            CallElement element = CallElementCache.acquire();
            element.setResolvedCall(resolvedCall);
            element.setClassName(traceElement.getClassName());
            element.setMethodName(traceElement.getMethodName());
            element.setLineNumber(traceElement.getLineNumber());

            return element;
        }

        /// <summary>
        /// Depth 0 is the root; each step follows the last child. Returns null when the path is
        /// shorter than n, and returns the root for n of 0 or less.
        /// </summary>
        CallElement findMostCurrentNodeAtDepth(int n)
        {
            CallElement node = callGraph.getRoot();
            for (int i = 0; i < n; i++)
            {
                node = node.getLastChild();
                if (node == null)
                {
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Requires a previous sample. The root is closed against the last sample, so its duration
        /// spans from the first sample to the last.
        /// </summary>
        public virtual CallGraph finishCallGraph()
        {
            if (this.debug)
            {
                logger.Debug($"\n{this}\nCallGraphGeneratorTask.finishCallGraph() is called.  generator = {generator}");
            }
            traceWriter.printCallGraph(callGraph, cpuTimeCapture);

            closeRootElement(previousSample);
            traceWriter.printCallGraph(callGraph, cpuTimeCapture);
            fixEstimatedBlockWaitTime();

            if (this.debug)
            {
                debugPrintCallGraph(callGraph);
            }

            traceWriter.cleanup();

            //release generator
            generator = null;

            return callGraph;
        }

        /// <summary>
        /// Runs only for ESTIMATE_BLOCK_WAIT, after every node has been closed, because estimates
        /// need final durations.
        /// </summary>
        private void fixEstimatedBlockWaitTime()
        {
            if (cpuTimeCapture == Snapshot.CpuTimeCapture.ESTIMATE_BLOCK_WAIT)
            {
                // Fix up estimated block and wait time.  This must be done as a post processing step.  In the main loop we
                // have incomplete data.
                fixChildrenWaitBlockTime(callGraph.getRoot(), callGraph.getTotalElementCount());
            }
        }

        /// <summary>
        /// In the breadth-first list every parent comes before its children, so the backward pass
        /// finishes all of a node's descendants before adding its totals to its parent. Example: a
        /// leaf with block 5 under a node with block 3 gives that node 8, and the root then
        /// receives 8.
        /// </summary>
        protected internal virtual void fixChildrenWaitBlockTime(CallElement root, int treeSize)
        {
            //First do Breadth First Search of the Tree
            List<CallElement> treeNodes = new List<CallElement>(treeSize);
            treeNodes.Add(root);
            for (int i = 0; i < treeNodes.Count; i++)
            {
                CallElement element = treeNodes[i];
                setEstimatedBlockAndWaitTime(element);
                foreach (CallElement child in element.getChildren())
                {
                    treeNodes.Add(child);
                }
            }

            //Fix the parent block/wait time, going up.  Span through the list backwards starting w/ the bottom of the tree
            for (int i = treeNodes.Count - 1; i >= 0; i--)
            {
                CallElement currentNode = treeNodes[i];
                CallElement parent = currentNode.getParent();
                if (parent != null)
                {
                    parent.setResourceWaitTime(parent.getResourceWaitTime() + currentNode.getResourceWaitTime());
                    parent.setBlockTime(parent.getBlockTime() + currentNode.getBlockTime());
                    parent.setWaitTime(parent.getWaitTime() + currentNode.getWaitTime());
                }
            }
        }

        private void debugPrintCallGraph(CallGraph callGraph)
        {
            var root = callGraph.getRoot();
            debugPrintCallElement(root, 0);
        }

        /// <summary>
        /// One tab per depth level; a node that has not been closed prints OPEN instead of its
        /// duration.
        /// </summary>
        private void debugPrintCallElement(CallElement element, int indent)
        {
            logger.Debug($"{debugGetIndentStr(indent)}[{indent}]{element.getClassName()}:{element.getMethodName()}:{(element.isClosed() ? Convert.ToString(element.getTimeSpentInMilliSec()) + " ms" : "OPEN")}");
            var exitCalls = element.getExitCalls();
            if (exitCalls != null)
            {
                for (int i = 0; i < exitCalls.Length; i++)
                {
                    logger.Debug($"{debugGetIndentStr(indent)}[{indent}]EXIT:{exitCalls[i].ToString()}");
                }
            }
            else
            {
                logger.Debug("Call element in call graph is not closed. Likely bug.");
            }
            foreach (CallElement childCallElement in element.getChildrenListForDebug())
            {
                debugPrintCallElement(childCallElement, indent + 1);
            }
        }

        private string debugGetIndentStr(int indent)
        {
            string indentStr = "";
            for (int i = 0; i < indent; i++)
            {
                indentStr += "\t";
            }
            return indentStr;
        }

        /// <summary>
        /// Line numbers are ignored, and a null method name is replaced by the text "null" so that
        /// two null names compare equal.
        /// </summary>
        private bool compareStackElement(StackTraceElement oldStackEntry, StackTraceElement traceElement)
        {
            string ostName = oldStackEntry.getMethodName();
            string seName = traceElement.getMethodName();
            if (ostName == null) ostName = "null";
            if (seName == null) seName = "null";
            return oldStackEntry.getClassName().Equals(traceElement.getClassName()) &&
                    ostName.Equals(seName);
        }

        private bool isAgentEntryCall(StackTraceElement traceElement)
        {
            return rootNode.isMatch(traceElement.getClassName(), traceElement.getMethodName());
        }

        /// <summary>
        /// object's ToString supplies the full type name after the prefix.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("CallGraphGeneratorTask: ");
            sb.Append(base.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Null after reset until processFirstSample builds a new graph.
        /// </summary>
        protected internal virtual CallGraph getCallGraph()
        {
            return callGraph;
        }
    }
}
