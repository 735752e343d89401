/*
 * Produces stack traces as arrays of class and method elements and formats them as text summaries.
 * Traces come from three sources: an exception's own frames, the calling thread's frames through
 * System.Diagnostics.StackTrace, or a native sample of another thread through ManagedAgentApi,
 * whose function ids are then resolved to names. Frames of the agent's own code are dropped by
 * matching a package substring in the class name. Sampling of other threads is gated by the static
 * DisableSampling flag and by a start-up delay read from the snapshot service, latched in
 * samplingAfterDelay once it has passed. TimeStats and StatRecorder time the native sampling
 * steps.
 */
using AlviRel.Common.Utilities.Reflection;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.utils;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.thread;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace com.alvirel.ee.agent.util.thread
{
    using AlviRel.Log;
    using AlviRel.Agent.ManagedAPI;
    using AlviRel.Utils.Wrappers;
    public static class ThreadUtil
    {

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ThreadUtil");
        /// <summary>
        /// Substring that marks a frame as the agent's own; frames whose class contains it are
        /// dropped from traces and summaries.
        /// </summary>
        public const string RALBEVEL_PKG = "alvirel";
        public const string THREAD_CLASS = "System.Threading.Thread";
        /// <summary>
        /// In getStackTrace(Exception, int?) any method with this name is skipped whatever its
        /// class; getStackSummary also requires the class to be THREAD_CLASS.
        /// </summary>
        public const string GET_STACKTRACE_METHOD = "StackTrace";
        public const string DOT = ".";
        public const string THREAD_GET_STACK_TRACE_RETURNED_NULL = "thread.getStackTrace() returned null!";




        /// <summary>
        /// Shared zero-length result returned for every empty, failed or refused capture, so those
        /// paths allocate nothing.
        /// </summary>
        private static readonly StackTraceElement[] EMPTY_STACK_TRACE = new StackTraceElement[0];




        public const string NEW_LINE = "\n";

        /// <summary>
        /// Set when the type is initialized; the sampling delay is measured from this moment.
        /// </summary>
        static DateTime systemStart = DateTime.UtcNow;
        /// <summary>
        /// Latches to true once the configured delay has elapsed; nothing shown resets it, and
        /// after that both delay checks are skipped.
        /// </summary>
        static bool samplingAfterDelay = false;
        /// <summary>
        /// Timers for the native path in getStackTrace(Thread, IRequestThread): the full resolve,
        /// the GetThreadSample call and the GetFunctionNames call; the first wraps the other two.
        /// </summary>
        public static ThreadUtil.TimeStats statsFullyResolvedStackTrace = new ThreadUtil.TimeStats();
        public static ThreadUtil.TimeStats statsGetThreadSample = new ThreadUtil.TimeStats();
        public static ThreadUtil.TimeStats statsGetFunctionNames = new ThreadUtil.TimeStats();
        /// <summary>
        /// When true, only a thread asking for its own stack gets a trace, and it comes from the
        /// managed StackTrace instead of the native sampler.
        /// </summary>
        public static bool DisableSampling = false;

        #region TimeStat Class

        /// <summary>
        /// Aggregate timing for one measured step. The first measurement is kept apart in
        /// timeTakenFirstTime and left out of maxTimeTaken, timeTakenByAll and count, so
        /// timeTakenByAll divided by count is the mean of later runs. Example: runs of 50, 10 and
        /// 30 ms give first 50, max 30, total 40, count 2, mean 20.
        /// </summary>
        public class TimeStats
        {
            /// <summary>
            /// One dictionary per thread, keyed by TimeStats instance, so each thread times each
            /// step on its own stopwatch and recorders on different threads don't reset one
            /// another.
            /// </summary>
            [ThreadStatic]
            public static Dictionary<TimeStats, Stopwatch> mapStopWatch;
            public Stopwatch StopWatch {
                get {
                    // First access on this thread creates the map and seeds it with a stopwatch
                    // for this instance; the lookup below then finds it.
                    if (mapStopWatch == null)
                    {
                        mapStopWatch = new Dictionary<TimeStats, Stopwatch>();
                        mapStopWatch[this] = new Stopwatch();
                    }
                    Stopwatch stopWatch;
                    if (mapStopWatch.TryGetValue(this, out stopWatch))
                    {
                        return stopWatch;
                    }
                    stopWatch = new Stopwatch();
                    mapStopWatch[this] = stopWatch;
                    return stopWatch;
                }
            }
            /// <summary>
            /// Volatile so the unlocked check in StatRecorder.Dispose sees a write made under the
            /// lock by another thread.
            /// </summary>
            public volatile bool firstTime = true;
            public object lockTimeTakenFirstTime = new object();
            public TimeSpan timeTakenFirstTime;
            public TimeSpan maxTimeTaken;
            public TimeSpan timeTakenByAll;
            public long count = 0;
        }

        /// <summary>
        /// Times a using block: the constructor resets and starts this thread's stopwatch for the
        /// stats, and Dispose stops it and folds the elapsed time in. Nesting works only with
        /// distinct TimeStats instances, since a second recorder on the same instance would reset
        /// the running stopwatch.
        /// </summary>
        class StatRecorder : IDisposable
        {
            TimeStats stats;
            public StatRecorder(TimeStats stats)
            {
                this.stats = stats;
                stats.StopWatch.Reset();
                stats.StopWatch.Start();
            }

            public void Dispose()
            {
                stats.StopWatch.Stop();
                var timeTaken = stats.StopWatch.Elapsed;
                // Double-checked under the lock so exactly one measurement becomes the first-time
                // value. A caller that saw firstTime true but lost the race records nothing,
                // because its else branch is never reached.
                if (stats.firstTime)
                {
                    lock (stats.lockTimeTakenFirstTime)
                    {
                        if (stats.firstTime)
                        {
                            stats.firstTime = false;
                            stats.timeTakenFirstTime = timeTaken;
                        }
                    }
                }
                else
                {
                    // Only measurements after the first reach here, updating the maximum, the
                    // running total and the count.
                    if (timeTaken > stats.maxTimeTaken)
                        stats.maxTimeTaken = timeTaken;

                    stats.timeTakenByAll = stats.timeTakenByAll.Add(timeTaken);
                    stats.count++;
                }
            }
        }
        #endregion

        /// <summary>
        /// Turns a captured System.Diagnostics.StackTrace into elements in frame order. A null
        /// stack or null frame array gives the shared empty array; a zero-length frame array gives
        /// a new empty array. includeParameterTypes picks MethodBase.ToString(), which carries
        /// return and parameter types such as "Void Run(Int32)", over the bare method name.
        /// </summary>
        static StackTraceElement[] getStackTraceElementsFromStackTrace(StackTrace stack, IRequestThread context, bool includeParameterTypes)
        {
            StackTraceElement[] result = EMPTY_STACK_TRACE;
            if (stack != null)
            {
                StackFrame[] gots = stack.GetFrames();
                if (gots == null)
                {
                    Log.Debug("captured stack has no frames");
                    return EMPTY_STACK_TRACE;
                }
                if (gots.Length == 0)
                {
                    Log.Debug("captured stack has empty list of frames");
                }

                result = new StackTraceElement[gots.Length];
                for (int i = 0; i < gots.Length; i++)
                {
                    StackFrame frame = gots[i];
                    string @namespace = string.Empty;
                    // Methods without a declaring type, such as global or dynamic methods, get an
                    // empty class name.
                    if (frame.GetMethod().DeclaringType != null)
                        @namespace = frame.GetMethod().DeclaringType.FullName;

                    var className = string.Format("{0}", @namespace);
                    StackTraceElement ste = new StackTraceElement(@className, includeParameterTypes ? frame.GetMethod().ToString() : frame.GetMethod().Name);
                    result[i] = ste;
                }
            }
            else
            {
                Log.Debug("getStackTraceElementsFromStackTrace() was provided a null stack");
            }
            return result;
        }

        public static StackTraceElement[] getStackTrace(Exception t)
        {
            return getStackTrace(t, null);
        }

        /// <summary>
        /// Combines the exception's frames, with parameter types, and then the current thread's
        /// frames, without them, into one array capped at stackDepth elements in total; null means
        /// no cap. The current frames include this utility's own, which the package filter below
        /// removes.
        /// </summary>
        internal static StackTraceElement[] getStackTrace(Exception t, int? stackDepth)
        {
            StackTraceElement[] gots = getStackTraceElementsFromStackTrace(new StackTrace(t, true), null, true);
            StackTraceElement[] managedStackTrace = getStackTraceManaged(null);
            // With no current frames, the exception frames are returned as they are, without the
            // depth cap.
            if (managedStackTrace.Length == 0)
            {
                Log.Debug("getStackTraceManaged() returned empty trace");
                return gots;
            }
            var list = new List<StackTraceElement>();
            if (stackDepth == null)
            {
                stackDepth = int.MaxValue;
            }

            // count is shared by both loops, so exception frames use up the cap before any current
            // frame is added. Example: with depth 5 and three exception frames copied, at most two
            // current frames fit.
            int count = 0;
            for (int i = 0; i < gots.Length - 1; i++)
            {
                if (count >= stackDepth)
                {
                    Log.Trace($"getStackTrace() reached max depth {stackDepth} from stesException");  // this happens when depth of current thread stack exceeded max stack depth so we've trimmed the call graph 
                    break;
                }

                list.Add(gots[i]);
                // increment count - we want X num of stack trace elements even if we are skipping some because of our own files
                count++;
            }

            // add filtering of our own files
            foreach (StackTraceElement ste in managedStackTrace)
            {
                // this is same logic as above - reached the top already so break
                if (count >= stackDepth)
                {
                    Log.Trace($"getStackTrace() reached max depth {stackDepth} from stes");
                    break;
                }
                string class_ = ste.getClassName();
                string method = ste.getMethodName();
                // The match on "alvirel" ignores case. Skipped frames do not count toward
                // stackDepth. For example, with depth 3 and no exception frames, current frames
                // [AlviRel.X.A, App.B, App.C, TorleLin] give B, C, D.
                if (method.Equals(GET_STACKTRACE_METHOD) || class_.IndexOf(RALBEVEL_PKG, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    Log.Trace($"Skipping over stack trace element with class {ste.getClassName()} method {ste.getMethodName()}");
                }
                else
                {
                    list.Add(ste);
                    // increment count - we want X num of stack trace elements even if we are skipping some because of our own files
                    count++;
                }
            }

            return list.ToArray();
        }

        public static StackTraceElement[] getStackTraceOptimized(Exception currentThrowable, int stackDepth, ILogger ralbevelLogger)
        {
            return getStackTrace(currentThrowable, stackDepth);
        }

        public static string getStackSummaryForWalker(StackTraceElement[] stackTrace)
        {
            return getStackSummary(stackTrace, true);
        }

        /// <summary>
        /// A null array yields the fixed THREAD_GET_STACK_TRACE_RETURNED_NULL text; otherwise the
        /// result is the same filtered summary getStackSummary gives. The other summary overloads
        /// have no such null guard.
        /// </summary>
        public static string getUnfilteredADStackSummary(StackTraceElement[] stackTrace)
        {
            if (stackTrace == null)
            {
                return THREAD_GET_STACK_TRACE_RETURNED_NULL;
            }
            else
            {
                return getStackSummary(stackTrace, false);
            }
        }

        public static string getStackSummary(StackTraceElement[] stackTrace)
        {
            return getStackSummary(stackTrace, false);
        }

        /// <summary>
        /// Writes one "Class.method" line per element. The match on "alvirel" here is
        /// case-sensitive, unlike the filter in getStackTrace(Exception, int?).
        /// </summary>
        private static string getStackSummary(StackTraceElement[] stackTrace, bool includeMethodParams)
        {
            StringBuilder summary = new StringBuilder();

            // if this method comes from some AD package we're skipping it
            foreach (StackTraceElement ste in stackTrace)
            {
                // Drops the frame of reading Thread.StackTrace itself.
                if (ste.getClassName().Equals(THREAD_CLASS) && ste.getMethodName().Equals(GET_STACKTRACE_METHOD))
                {
                    continue;
                }

                if (ste.getClassName().Contains(RALBEVEL_PKG))
                {
                    continue;
                }

                string className = ste.getClassName();

                // Elements with a null or empty class name are written with their own ToString()
                // instead of Class.method.
                if (String.IsNullOrEmpty(className))
                {
                    summary.Append(ste).Append(NEW_LINE);
                    continue;
                }

                string method = ste.getMethodName();
                summary.Append(className).Append(DOT).Append(method);
                summary.Append(NEW_LINE);
            }

            return summary.ToString();
        }


        /// <summary>
        /// Prefixes the filtered summary with the thread's name, managed id, current time, state
        /// and priority. The trace comes through getStackTrace(Thread), so it is empty for a dead
        /// thread, for another thread under DisableSampling, or for another thread before the
        /// sampling delay has passed.
        /// </summary>
        public static string getStackSummary(Thread thread)
        {
            StackTraceElement[] stackTrace = getStackTrace(thread);
            StringBuilder dump = new StringBuilder();
            dump.Append("Thread Name:").Append(thread.Name).Append(NEW_LINE);
            dump.Append("ID:").Append(thread.ManagedThreadId).Append(NEW_LINE);
            dump.Append("Time:").Append(ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime())).Append(NEW_LINE);
            dump.Append("State:").Append(thread.ThreadState).Append(NEW_LINE);
            // Reading Priority throws ThreadStateException once the thread has stopped; the header
            // then shows Dead.
            try
            {
                dump.Append("Priority:").Append(thread.Priority).Append(NEW_LINE).Append(NEW_LINE);
            }
            catch (ThreadStateException)
            {
                dump.Append("Priority:").Append("Dead");
            }
            dump.Append(getStackSummary(stackTrace));
            dump.Append(NEW_LINE);
            return dump.ToString();
        }

        public static StackTraceElement[] getStackTrace(Thread threadToSample)
        {
            return getStackTrace(threadToSample, null);
        }

        public static StackTraceElement[] getStackTrace(IRequestThread context)
        {
            return getStackTrace(context, false, null, null, null, null);
        }


        /// <summary>
        /// Samples the request's owner thread and discards the sample if the request's thread
        /// switch counter changed while it was taken. When requiresAsyncRootNodeInCallGraph is set,
        /// the trace is cut at the first element whose class and method equal the anchors, and a
        /// synthetic element for entryClass and entryMethod is appended after it.
        /// </summary>
        public static StackTraceElement[] getStackTrace(IRequestThread context, bool requiresAsyncRootNodeInCallGraph,
            string classNameAnchorForCustomRootNodeInCallGraph, string methodNameAnchorForCustomRootNodeInCallGraph,
            string entryClass, string entryMethod)
        {
            var ownerThread = context.getOwnerThread();
            // Record the thread switch counter before taking the stack trace
            var threadSwitchCounterBeforeSample = context.getThreadSwitchCounter();

            StackTraceElement[] stackTrace = getStackTrace(ownerThread, context);
            if (stackTrace.Length == 0)
            {
                Log.Debug("stack trace is empty");
                return stackTrace;
            }
            // Record the thread switch counter after taking the stack trace. If it has changed, for example, because we 
            // accidentally took the stack trace while a request was on an executor thread with its switch count incremented,
            // we just return an empty array. This avoids issues related to many traces that belong to the same request but that are
            // distinguished from each other by being taken in multiple threads
            var threadSwitchCounterAfterSample = context.getThreadSwitchCounter();
            if (threadSwitchCounterAfterSample != threadSwitchCounterBeforeSample)
            {
                Log.Debug("thread context was switched during the sample. sample is invalid. returning empty stack");
                return EMPTY_STACK_TRACE;
            }

            if (requiresAsyncRootNodeInCallGraph)
            {
                string classNameAnchor = classNameAnchorForCustomRootNodeInCallGraph;
                string methodNameAnchor = methodNameAnchorForCustomRootNodeInCallGraph;

                StackTraceElement[] stackTraceAfterSample = stackTrace;
                int foundStackFrameIndex = -1;
                for (int j = 0; j < stackTraceAfterSample.Length; j++)
                {
                    if (stackTraceAfterSample[j].getClassName().Equals(classNameAnchor)
                        && stackTraceAfterSample[j].getMethodName().Equals(methodNameAnchor))
                    {
                        foundStackFrameIndex = j;
                        Log.Trace($"Found matching STE with class {stackTraceAfterSample[j].getClassName()} (looking for {classNameAnchor}) and method {stackTraceAfterSample[j].getMethodName()} (looking for {methodNameAnchor}) at index {j}");
                        break;
                    }
                }

                if (foundStackFrameIndex != -1)
                {
                    // Keeps elements 0 through the anchor and adds one slot for the entry element.
                    // Example: an anchor at index 2 of 6 gives a 4-element array of elements 0, 1,
                    // 2 and the entry; elements 3 to 5 are dropped.
                    StackTraceElement[] asynchStackTraceArray = new StackTraceElement[foundStackFrameIndex + 1 + 1];
                    for (int j = 0; j <= foundStackFrameIndex; j++)
                    {
                        asynchStackTraceArray[j] = stackTraceAfterSample[j];
                    }
                    asynchStackTraceArray[foundStackFrameIndex + 1] = new StackTraceElement(entryClass, entryMethod); // new class and method name created for entry pt.
                    return asynchStackTraceArray;
                }
                else
                {
                    // Without a match the full sampled trace is returned unchanged.
                    Log.Debug($"Didn't find matching STE with class {classNameAnchor} or method {methodNameAnchor}");
                }
            }
            else
            {
                Log.Trace("call graph doesn't require custom root node");
            }
            return stackTrace;
        }

        /// <summary>
        /// Captures the calling thread's own stack with StackTrace, without parameter types. Before
        /// that it advances the sampling-delay latch: a delay of 0 is raised to 1 minute, and
        /// samplingAfterDelay turns true once that many minutes have passed since systemStart.
        /// Example: with a 1-minute delay, a call 30 s after start leaves it false and one at 61 s
        /// sets it. The capture happens whether or not the delay has passed, and any exception
        /// during it gives the empty array.
        /// </summary>
        private static StackTraceElement[] getStackTraceManaged(IRequestThread context)
        {
            if (!samplingAfterDelay)
            {
                var service = TransactionMonitoringService
                                .getTransactionMonitor().getSnapshotService();
                if (service.getDelayBeforeSamplingStartsMins().get() == 0)
                {
                    Log.Debug("update sampling delay from 0 minutes to 1 minute");
                    service.getDelayBeforeSamplingStartsMins().set(1);
                }
                if ((DateTime.UtcNow - systemStart).TotalMinutes >= service.getDelayBeforeSamplingStartsMins().get())
                {
                    Log.Debug($"getStackTraceManaged(): Elapsed time exceeds sampling delay {service.getDelayBeforeSamplingStartsMins().get()}");
                    samplingAfterDelay = true;
                }
            }
            try
            {
                return getStackTraceElementsFromStackTrace(new StackTrace(true), context, false);
            }
            catch (Exception e)
            {
                Log.Debug(e, "failed to capture stack");
            }

            return EMPTY_STACK_TRACE;
        }
        /// <summary>
        /// Returns the empty array when the thread is null or not alive, when DisableSampling is on
        /// and it is another thread, while the start-up delay is still running and it is another
        /// thread, or when the native sample fails or is empty. A thread asking for its own stack
        /// during the delay still goes through the native sampler.
        /// </summary>
        private static StackTraceElement[] getStackTrace(Thread threadToSample, IRequestThread context)
        {
            if (threadToSample == null)
            {
                Log.Debug("thread is null");
                return EMPTY_STACK_TRACE;
            }

            if (!threadToSample.IsAlive)
            {
                Log.Debug("thread is not alive");
                return EMPTY_STACK_TRACE;
            }

            if (DisableSampling)
            {
                if (Thread.CurrentThread != threadToSample)
                {
                    Log.Debug("DisableSampling is on and current thread is not the thread to sample");
                    return EMPTY_STACK_TRACE;
                }
                return getStackTraceManaged(context);
            }
            // Same latch update as in getStackTraceManaged, but here an unexpired delay also
            // refuses other threads.
            if (!samplingAfterDelay)
            {
                var service = TransactionMonitoringService.getTransactionMonitor().getSnapshotService();
                if (service.getDelayBeforeSamplingStartsMins().get() == 0)
                {
                    service.getDelayBeforeSamplingStartsMins().set(1);
                }
                var timeElapsed = DateTime.UtcNow - systemStart;
                if (timeElapsed.TotalMinutes >= service.getDelayBeforeSamplingStartsMins().get())
                {
                    Log.Debug($"getStackTrace(): Elapsed time exceeds sampling delay {service.getDelayBeforeSamplingStartsMins().get()}");
                    samplingAfterDelay = true;
                }
                else
                {
                    if (threadToSample != Thread.CurrentThread)
                    {
                        Log.Debug($"samplingAfterDelay is false and delay of {service.getDelayBeforeSamplingStartsMins().get()} minutes has not been reached");
                        return EMPTY_STACK_TRACE;
                    }
                }
            }
            // The outer recorder covers both native calls and the array build, so its times
            // include those of the two inner recorders.
            using (new StatRecorder(statsFullyResolvedStackTrace))
            {
                int numberOfFunctionIds;
                long[] functionIds_Id;
                MethodBase threadMethodBase = null;
                bool isSampleSuccessful;
                using (new StatRecorder(statsGetThreadSample))
                {
                    // The native sample yields raw function ids and how many of them are valid;
                    // the ids become names only after GetFunctionNames resolves them.
                    isSampleSuccessful = ManagedAgentApi.Instance.GetThreadSample(threadToSample, out functionIds_Id, threadMethodBase, out numberOfFunctionIds);
                }

                if (!isSampleSuccessful || numberOfFunctionIds == 0)
                {
                    Log.Debug($"ManagedAgentAPI.GetThreadSample() returned {isSampleSuccessful} and actual count of function IDs was {numberOfFunctionIds}");
                    return EMPTY_STACK_TRACE;
                }

                ManagedAgentApi.MethodNames names;
                using (new StatRecorder(statsGetFunctionNames))
                {
                    names = new ManagedAgentApi.MethodNames(context);
                    // fills object 'names' with the stack elements
                    ManagedAgentApi.Instance.GetFunctionNames(functionIds_Id, numberOfFunctionIds, names);
                }

                long index = 0;
                // Sized from names.Count, the resolved entries, rather than from
                // numberOfFunctionIds.
                var stackTraceArray = new StackTraceElement[names.Count];
                foreach (ManagedAgentApi.MethodName methodName in names)
                {
                    StackTraceElement ste = new StackTraceElement(methodName.typeName, methodName.methodName);
                    stackTraceArray[index++] = ste;
                }
                return stackTraceArray;
            }
        }
        /// <summary>
        /// Public variant of getStackTraceElementsFromStackTrace that always uses bare method
        /// names; a null stack or null frame array gives the shared empty array.
        /// </summary>
        public static StackTraceElement[] getStackTraceElements(StackTrace stack)
        {
            StackTraceElement[] result = EMPTY_STACK_TRACE;
            if (stack != null)
            {
                StackFrame[] gots = stack.GetFrames();
                if (gots == null)
                {
                    Log.Debug("captured stack has no frames");
                    return EMPTY_STACK_TRACE;
                }

                result = new StackTraceElement[gots.Length];
                int index = 0;
                foreach (var frame in gots)
                {
                    string @namespace = string.Empty;
                    if (frame.GetMethod().DeclaringType != null)
                        @namespace = frame.GetMethod().DeclaringType.FullName;

                    var className = string.Format("{0}", @namespace);
                    StackTraceElement ste = new StackTraceElement(className, frame.GetMethod().Name);
                    result[index++] = ste;
                }
            }
            return result;
        }

        /// <summary>
        /// Null or empty names become "Empty_Name", so callers always get a non-empty label.
        /// </summary>
        public static string getName(Thread thread)
        {
            String name = thread.Name;
            if (string.IsNullOrEmpty(name))
            {
                name = "Empty_Name";
            }
            return name;
        }

        /// <summary>
        /// ManagedThreadId is an int widened to long.
        /// </summary>
        public static long getThreadId(Thread currentOwnerThread)
        {
            return currentOwnerThread.ManagedThreadId;
        }

        public static Thread getCurrentThread()
        {
            return Thread.CurrentThread;
        }

        /// <summary>
        /// Thread.Interrupt on the current thread only sets a pending interrupt; a
        /// ThreadInterruptedException is thrown when the thread next blocks in Sleep, Join or a
        /// wait.
        /// </summary>
        public static void interruptCurrentThread()
        {
            Thread.CurrentThread.Interrupt();
        }

        public static void printStackTrace(Exception ex)
        {
            StackOperations.printStackTrace(ex);
        }

        public static long getCurrentThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }
    }
}
