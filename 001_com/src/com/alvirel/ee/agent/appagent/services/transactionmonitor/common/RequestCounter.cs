using System;
using System.Text;
using com.alvirel.ee.agent.appagent.services.snapshot;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.configuration.impl;
using AlviRel.Log;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.agent.appagent.kernel;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
    /// <summary>
    /// This class implements the counter to snapshots that helps track how many snapshots
    /// are generated in the current min. There are two aspects of limiting snapshots - per ID 
    /// and min. 
    /// 
    /// The basic principle behind the implementation is to avoid locking as
    /// much as possible. Locking only occurs while the limit for the minute
    /// has not been reached.
    /// </summary>
    public class RequestCounter : IRequestCounter {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.RequestCounter");

        /// <summary>
        /// Limits are plain ints copied from the type helper by init(); they change only when
        /// reinitAllCounters runs, not when the underlying settings value changes.
        /// </summary>
        private int maxPerMinute = 0;
        private int maxPerIDPerMinute = 0;
        protected internal readonly RequestCounterHelper rch = new RequestCounterHelper();

        // keeps track of the total number of snapshots during the min
        protected internal readonly IAgentAtomicInteger total = new AgentAtomicIntegerImpl(0);

        // used for limited set access like get/check
        private readonly IAgentAtomicBoolean limitReached = new AgentAtomicBooleanImpl(false);

        // name for debug messages
        private string name;

        // SIM-79469: This seems sparingly used before and there are for sure concurrency issues while the underlying data structure changes
        // decided to keep the singleton instances for backwards compatibility
        private static readonly RequestCounter slow = new RequestCounter(RequestCounter.Type.SLOW);
        private static readonly RequestCounter stall = new RequestCounter(RequestCounter.Type.STALL);
        private static readonly RequestCounter abandoned = new RequestCounter(RequestCounter.Type.ABANDONED);
        private static readonly RequestCounter error = new RequestCounter(RequestCounter.Type.ERROR);
        /// <summary>
        /// Unlike the other kinds, the diagnostic counter comes from the agent delegate, so its
        /// concrete class and reset behaviour are whatever the delegate returns.
        /// </summary>
        private static readonly RequestCounter diagnostic = createNewRequestCounter(RequestCounter.Type.DIAGNOSTIC);
        private static readonly RequestCounter throwable = new RequestCounter(RequestCounter.Type.THROWABLE);

        static RequestCounter() {
            // Registering here means every settings change reloads the limits of all six shared
            // counters through reinitAllCounters.
            TransactionSnapshotService.registerPropertyChangeObserver(new RequestCounterObserver());
        }

        private class RequestCounterObserver : Observer {

            public virtual void update(Observable o, Object arg) {
                reinitAllCounters();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void reinitAllCounters() {
            // The type helper must be rebuilt first, otherwise each init below would read the
            // previous limits.
            RequestCounterTypeHelper.initCounters();

            slow.init(RequestCounter.Type.SLOW);
            stall.init(RequestCounter.Type.STALL);
            abandoned.init(RequestCounter.Type.ABANDONED);
            error.init(RequestCounter.Type.ERROR);
            diagnostic.init(RequestCounter.Type.DIAGNOSTIC);
            throwable.init(RequestCounter.Type.THROWABLE);
        }

        // creates the request counter, as this class now has a logic for resetting, snapshot request counters
        // and a static counter for each one are created on class initialization
        public RequestCounter(Type? type)
            : this(type, AgentSchedulerManager.getAgentGlobalScheduler()) {
        }

        public enum Type { SLOW, STALL, DIAGNOSTIC, ERROR, THROWABLE, ABANDONED };

        public RequestCounter(Type? type, IAgentScheduledExecutorService scheduler) {
            // Casting a null type throws here, so a counter always needs a type.
            name = EnumHelper.getName((int)type, type);
            init(type);
                // Each instance gets its own reset task every 60 seconds, starting 60 seconds
                // after construction; counters built at different times reset at different
                // moments.
                scheduler.scheduleAtFixedRate(new RequestCounterResetter(this), 60, 60, AgentTimeUnit.SECONDS);
        }

        // just for support, as the AgentDelegate interface can only return the interface RequestCounter and not the new type
        // so we just invoke this method and return the concrete instance if needed
        protected internal static RequestCounter createNewRequestCounter(Type? type) {
            // Runs during static initialization of this class, so the delegate must be available
            // before any counter is first used.
            return AgentDelegateFactory.getAgentDelegate().createRequestCounter(type);
        }

        private void init(Type? type) {
            maxPerMinute = RequestCounterTypeHelper.getMax(type);
            maxPerIDPerMinute = RequestCounterTypeHelper.getMaxForID(type);
        }

        public override String ToString() {
            StringBuilder buff = new StringBuilder();
            buff.Append("RequestCounter [" + name + "] ");
            buff.Append("{ maxPerIDPerMinute=").Append(maxPerIDPerMinute);
            buff.Append(", maxPerMinute=").Append(maxPerMinute);
            buff.Append('}');
            return buff.ToString();
        }

        // there is a single writer that resets all the counters in the class.. 
        // no synchronized block is used here in lieu of "limitReached" var usage
        internal class RequestCounterResetter : IAgentRunnable {
            private RequestCounter counter;

            internal RequestCounterResetter(RequestCounter rc) {
                counter = rc;
            }

            public virtual void run() {
                counter.resetCounter();
            }
        }


        // non-static method that allows the instance to be reset.. this is the only reset that will ever be done
        protected internal virtual void resetCounter() {
            // A failure is only logged; the counts then stay as they were until the next scheduled
            // run, and limitReached may stay set for that whole minute.
            try {
                // Per-id counts are cleared before the total and the flag, so a caller admitted
                // after the flag clears never sees stale id counts.
                rch.resetIdCountTracker();
                this.total.set(0);
                limitReached.set(false);
            } catch (Exception) {
                logger.Warn($"Error in resetting {this}");
            }
        }

        public static void resetCounters() {
            slow.resetCounter();
            stall.resetCounter();
            abandoned.resetCounter();
            error.resetCounter();
            diagnostic.resetCounter();
            throwable.resetCounter();
        }


        /// <returns>the slow request counter.</returns>
        public static RequestCounter getSlowRequestCounter() {
            return slow;
        }

        /// <returns>the request counter for erroneous requests.</returns>
        public static RequestCounter getErrorRequestCounter() {
            return error;
        }

        /// <returns>the request counter for stall requests.</returns>
        public static RequestCounter getStallRequestCounter() {
            return stall;
        }

        /// <returns>the request counter for abandoned requests.</returns>
        public static RequestCounter getAbandonedRequestCounter() {
            return abandoned;
        }

        /// <returns>the request counter for diagnostic snapshots.</returns>
        public static RequestCounter getDiagnosticRequestCounter() {
            return diagnostic;
        }

        /// <returns>the request counter for captured errors.</returns>
        public static RequestCounter getThrowableRequestCounter() {
            return throwable;
        }

        /// <summary>
        /// Increments the count by one if this counter has not exceeded the limit.        
        /// </summary>
        /// <param name="id"></param>
        /// <returns>true if the count is incremented, false otherwise.</returns>
        public virtual bool canStartThenIncrement(long id) {
            // Stays false when the global flag is set, the total would exceed the limit, or the id
            // is at its own limit.
            bool canStart = false;

            // keeping in the old way where we check for the exact condition and then 
            // fall back to monitor wait
            if (!limitReached.get()) {
                lock (this) {
                    // only do this if the counter hasn't been reached
                    // this is a safe check because only the resetter thread can reset
                    if (!limitReached.get()) {
                        // first check against the total count
                        if (total.get() + 1 > maxPerMinute) {
                            limitReached.set(true);
                        } else {
                            // second check against count by ID
                            IAgentAtomicInteger idCount = rch.getIDCounter(id);
                            // A refusal for one id does not set the global flag, so other ids can
                            // still be admitted.
                            if (idCount.get() + 1 <= maxPerIDPerMinute) {
                                idCount.incrementAndGet();
                                // The id count and the total change together under the lock, so
                                // the total always equals the sum of admitted ids since the last
                                // reset.
                                total.incrementAndGet();
                                canStart = true;
                            }
                        }
                    }
                }
            }

            // need the if so we don't have to call getCurrentStatus() all the time
            if (logger.IsDebugEnabled) {
                logger.Debug($"can start snapshot:{canStart}{getCurrentStatus(id)}");
            }

            return canStart;
        }

        public virtual string getCurrentStatus(long id) {
            // getIDCounter adds an entry for an id not seen before, so a status lookup also grows
            // the id map.
            return name + " max/m: " + total.get() + "(" + maxPerMinute + ") " + "max/id/m: " 
                + rch.getIDCounter(id).get() + " id: + " + id + " (" + maxPerIDPerMinute + ")";
        }

        /// <summary>
        /// Should test if the limit has been reached or not before calling <code>canStart()</code>.
        /// </summary>
        /// <returns><code>true</code> if the limit for the minute has been reached, <code>false</code> otherwise.</returns>
        public virtual bool isGlobalLimitReached() {
            // Read without the lock, so the result can be stale by the time the caller acts on it.
            return total.get() >= maxPerMinute;
        }

        /// <summary>
        /// Should test if the limit has been reached or not before calling <code>canStart()</code>.
        /// </summary>
        /// <returns><code>true</code> if the limit for the id and minute has been reached, <code>false</code> otherwise.</returns>
        public virtual bool isLimitReachedForId(long id) {
            // Also creates an id entry when the id is new, through _isLimitReachedForId.
            return limitReached.get() || isGlobalLimitReached() || _isLimitReachedForId(id);
        }

        /// <summary>
        /// Warning: this method doesn't test the global limit so could return false even when it's reached.
        /// </summary>
        /// <param name="id"></param>
        /// <returns><code>true</code> if the id's limit is reached, <code>false</code> otherwise.</returns>
        private bool _isLimitReachedForId(long id) {
            return rch.getIDCounter(id).get() >= maxPerIDPerMinute;
        }

    }
}
