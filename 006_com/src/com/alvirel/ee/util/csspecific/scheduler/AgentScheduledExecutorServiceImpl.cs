/*
 * Schedules agent tasks for one-shot, fixed-rate or fixed-delay runs on DotNetThreadImpl workers.
 * Each worker exposes a future. The public schedule overloads all end in the private schedule
 * method. That method turns the delay and period into milliseconds, registers the new worker as a
 * weak reference under _lock, starts it and returns its future. Shutdown cancels the future of
 * every worker that still exists and empties the list. Callable tasks are wrapped, so their result
 * or exception goes into a holder attached to the returned future.
 */
using AlviRel.Log;
using AlviRel.Utils.Logger;
using AlviRel.Utils.Threading;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;

namespace com.alvirel.ee.util.csspecific.scheduler
{
    internal class AgentScheduledExecutorServiceImpl : IAgentScheduledExecutorService
    {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.ROOT+"AgentScheduledExecutorServiceImpl");

        #region members
        /// <summary>
        /// Guards _threads, which both scheduling and shutdown change.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Weak references let finished workers be garbage collected; entries whose target was
        /// collected are dropped later by PurgeDeadThreadsIfNeeded.
        /// </summary>
        private readonly IList<System.WeakReference> _threads = new List<System.WeakReference>();

        // threshold to get to at which to "purge" dead threads
        private const int THREAD_COUNT_AT_WHICH_TO_PURGE_DEAD_THREADS = 50;

        // Adapt AgentCallable to AgentRunnable in order to create a thread over it.
        private class CallableAdapter : IAgentRunnable {
            private readonly IAgentCallable _callable;
            private readonly RunnableReturnValueHolder<object> _retValHolder;

            public CallableAdapter(IAgentCallable callable, RunnableReturnValueHolder<object> retValHolder) {
                this._callable = callable;
                this._retValHolder = retValHolder;
    }

            /// <summary>
            /// Runs the callable once and stores either its result or the exception it threw, so a
            /// failure reaches the holder rather than the worker thread.
            /// </summary>
            public void run() {
                try {
                    _retValHolder.SetItem(_callable.call());
                }
                catch (System.Exception e) {
                    _retValHolder.SetException(e);
                }
            }
        }

        #endregion


        #region methods

        #region IAgentRunnable methods
        public virtual IAgentScheduledFuture scheduleAtFixedRate(IAgentRunnable command, long initialDelay, long period, AgentTimeUnit? unit) {
            return schedule(command, initialDelay, period, unit, true);
        }

        /// <summary>
        /// Converts the time unit into a factor for milliseconds: SECONDS gives 1000 and
        /// MILLISECONDS gives 1. Null or any other unit throws.
        /// </summary>
        private static int getMillisMultiplier(AgentTimeUnit? unit) {
            int multiplier = 1;
            if (unit != null) {
                switch (unit) {
                    case AgentTimeUnit.SECONDS:
                        multiplier = 1000;
                        break;

                    case AgentTimeUnit.MILLISECONDS:
                        multiplier = 1;
                        break;

                    default:
                        throw new System.Exception("Invalid AgentTimeUnit!");
                }
            }
            else
                throw new System.Exception("Invalid AgentTimeUnit!");

            return multiplier;
        }

        public virtual IAgentScheduledFuture scheduleWithFixedDelay(IAgentRunnable command, long initialDelay, long delay, AgentTimeUnit? unit) {
            return schedule(command, initialDelay, delay, unit, false);
        }

        /// <summary>
        /// Passes a period of -1, which getDelayParamForTimer keeps unscaled so the worker receives
        /// -1 as its period.
        /// </summary>
        public virtual IAgentScheduledFuture schedule(IAgentRunnable command, long delay, AgentTimeUnit? unit) {
            // The name of this method is not clear,
            // for the time being we are going with "modify period to infinity"
            return schedule(command, delay, -1, unit, false);
        }

        public virtual void shutdownNow() {
            Shutdown(true);
        }

        public virtual void shutdown() {
            Shutdown(false);
        }

        /// <summary>
        /// Returns true at once and does not wait for the workers.
        /// </summary>
        public bool awaitTermination(long delay, AgentTimeUnit? unit) {
            return true;
        }

        /// <summary>
        /// Cancels the futures of workers that have not been collected, then clears the list, so
        /// later purges start from zero.
        /// </summary>
        private void Shutdown(bool mayInterruptIfRunning) {
            lock (_lock) {
                foreach (System.WeakReference weakRef in _threads) {
                    AlviRel.Utils.Threading.DotNetThreadImpl thread = weakRef.Target as AlviRel.Utils.Threading.DotNetThreadImpl;
                    if (thread != null && thread.Future != null) {
                        thread.Future.cancel(mayInterruptIfRunning);
                    }
                }
                _threads.Clear();   // release references to collected threads.

            }
        }

        #endregion

        /// <summary>
        /// Runs a value-returning task through the runnable path; get on the returned future reads
        /// the holder filled by CallableAdapter.run.
        /// </summary>
        public virtual IAgentScheduledFuture schedule(IAgentCallable command, long delay, AgentTimeUnit? unit)
        {
            // Adapt IAgentCallable to IAgentRunnanble
            var retValHolder = new RunnableReturnValueHolder<object>();
            var wrapper = new CallableAdapter(command, retValHolder); // as we don't have anonymous classes in .NET.
            // The cast needs the runnable overload to return an AgentScheduledFutureImpl; any
            // other future type throws InvalidCastException here.
            var theFuture = (AgentScheduledFutureImpl)schedule(wrapper, delay, unit);

            // Attaches the holder after scheduling; if the task finishes before this line, the
            // result is already in the holder and is still read.
            theFuture.setReturnValue(retValHolder);

            return theFuture;
        }

        #endregion

        /// <summary>
        /// -1 passes through unscaled, so it is not turned into -1000 for seconds; any other value
        /// is multiplied, for example 5 with factor 1000 becomes 5000.
        /// </summary>
        private static long getDelayParamForTimer(long delay, int multiplier) {
            if (delay == -1) {
                return delay;
            }
            return delay * multiplier;
        }

        /// <summary>
        /// For example, initialDelay 2, period 3 and SECONDS give 2000 ms before the first run and
        /// a period of 3000 ms.
        /// </summary>
        private IAgentScheduledFuture schedule(IAgentRunnable command, long initialDelay, long delay, AgentTimeUnit? unit, bool fixedRate) {
            int mult = getMillisMultiplier(unit);
            long initDelayInMS = initialDelay * mult;
            long delayParam = getDelayParamForTimer(delay, mult);

            DotNetThreadImpl thread;
            lock (_lock) {
                // Purging and adding happen under the same lock, so a shutdown running at the same
                // time cannot enumerate a list that is changing.
                PurgeDeadThreadsIfNeeded();
                thread = new DotNetThreadImpl(command, fixedRate, delayParam);
                _threads.Add(new System.WeakReference(thread));   // save the ref somewhere, otherwise it will go away
            }
            // The worker is started outside the lock, so the lock is not held while the worker
            // starts.
            thread.Start(initDelayInMS);

            Log.Trace($"Scheduling delay (milisec): initial delay {initDelayInMS} ms, frequency is {thread.FrequencyMillis} ms, fixed rate is {thread.FixedRate}");
            return thread.Future;
        }

        /// <summary>
        /// Does nothing below 50 entries. At 50 or more, it walks backwards, so each RemoveAt
        /// shifts only entries that were already checked.
        /// </summary>
        private void PurgeDeadThreadsIfNeeded() {
            if (_threads.Count < THREAD_COUNT_AT_WHICH_TO_PURGE_DEAD_THREADS)
                return;

            Log.Trace($"Purge dead threads. Count = {_threads.Count}");
            
            // Purge the dead threads:
            for (int i = _threads.Count - 1; i >= 0; --i) {
                // A collected target reads as null, so the type test fails and the entry is
                // removed.
                if (!(_threads[i].Target is AlviRel.Utils.Threading.DotNetThreadImpl)) {
                    _threads.RemoveAt(i);
                    Log.Trace($"Removing thread index {i}");
                }
            }
        }
    }
}
