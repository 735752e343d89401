/*
 * Decorates an IADLogger so that at most a threshold number of messages pass in each time window,
 * and later calls are dropped until the minimum interval has elapsed since the window began. Info
 * and higher are always counted. Debug and trace are counted only when their limit flag is set,
 * and only after the wrapped logger reports that level enabled. A shared atomic counter takes the
 * uncontended path without locking, while the window reset runs under a lock on the reset-time
 * holder. One trace notice per window records that suppression has started.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.util.log4j
{
    class RateLimitLogger : ADLoggerWrapper
    {
        /// <summary>
        /// Start time of the current window; also the object locked during a reset.
        /// </summary>
        readonly IAgentVolatileLong lastResetTime;
        readonly long minimumIntervalInMSec;
        /// <summary>
        /// Calls counted in the current window; incremented on every counted call, including those
        /// that end up suppressed.
        /// </summary>
        readonly IAgentAtomicInteger numLogged;
        readonly int threshold;
        readonly bool limitTrace;
        readonly bool limitDebug;

        /// <summary>
        /// The window starts at the current clock time and neither debug nor trace is limited.
        /// </summary>
        protected internal RateLimitLogger(IADLogger baseLogger, int threshold, long minimumIntervalInMSec)
            : this(baseLogger, ClockUtils.getCurrentTime(), threshold, minimumIntervalInMSec, false, false)
        {
        }

        protected internal RateLimitLogger(IADLogger baseLogger, int threshold, long minimumIntervalInMSec, bool limitDebug, bool limitTrace)
            : this(baseLogger, ClockUtils.getCurrentTime(), threshold, minimumIntervalInMSec, limitDebug, limitTrace)
        {
        }

        /// <summary>
        /// Set once a suppression notice has been written for the current window and cleared on
        /// reset, which keeps the notice to one per window.
        /// </summary>
        private readonly IAgentAtomicBoolean suppressionLogged = new AgentAtomicBooleanImpl();

        protected internal RateLimitLogger(IADLogger baseLogger, long currentTime, int threshold, long minimumIntervalInMSec, bool limitDebug, bool limitTrace)
            : base(baseLogger)
        { this.lastResetTime = new AgentVolatileLongImpl(currentTime);
            this.minimumIntervalInMSec = minimumIntervalInMSec;
            this.threshold = threshold;
            this.limitDebug = limitDebug;
            this.limitTrace = limitTrace;
            this.numLogged = new AgentAtomicIntegerImpl();
        }

        /// <summary>
        /// Counted even when fatal is disabled on the wrapped logger, so disabled levels still use
        /// up the budget.
        /// </summary>
        public override void fatal(Object o)
        {
            if (incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.fatal(o);
        }

        public override void fatal(Object o, Exception t)
        {
            if (incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.fatal(o, t);
        }

        public override void fatal(System.String msg)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.fatal((Object)msg);
        }

        public override void fatal(System.String msg, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.fatal((Object)msg, t);
        }

        public override void error(Object o)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.error(o);
        }

        public override void error(Object o, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.error(o, t);
        }

        public override void error(System.String msg)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.error((Object)msg);
        }

        public override void error(System.String msg, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.error((Object)msg, t);
        }

        public override void warn(Object o)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.warn(o);
        }

        public override void warn(Object o, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.warn(o, t);
        }

        public override void warn(String msg)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.warn((Object)msg);
        }

        public override void warn(String msg, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.warn((Object)msg, t);
        }

        public override void info(Object o)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.info(o);
        }

        public override void info(Object o, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.info(o, t);
        }

        public override void info(String msg)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.info((Object)msg);
        }

        public override void info(String msg, Exception t)
        {
            if (this.incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.info((Object)msg, t);
        }

        /// <summary>
        /// The enabled check comes before counting, so disabled debug calls never use up the budget
        /// shared with other levels.
        /// </summary>
        public override void debug(Object o)
        {
            if (!this.baseLogger.isDebugEnabled())
            {
                return;
            }
            if (limitDebug && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.debug(o);
        }

        public override void debug(Object o, Exception t)
        {
            if (!this.baseLogger.isDebugEnabled())
            {
                return;
            }
            if (limitDebug && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.debug(o, t);
        }

        public override void debug(String msg)
        {
            if (!this.baseLogger.isDebugEnabled())
            {
                return;
            }
            if (limitDebug && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.debug((Object)msg);
        }

        public override void debug(String msg, Exception t)
        {
            if (!this.baseLogger.isDebugEnabled())
            {
                return;
            }
            if (limitDebug && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.debug((Object)msg, t);
        }

        public override void debugParams(String msg, params Object[] objects)
        {
            if (!this.baseLogger.isDebugEnabled())
            {
                return;
            }
            if (limitDebug && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.debugParams(msg, objects);
        }

        public override void trace(Object o)
        {
            if (!this.baseLogger.isTraceEnabled())
            {
                return;
            }
            if (limitTrace && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.trace(o);
        }

        public override void trace(Object o, Exception t)
        {
            if (!this.baseLogger.isTraceEnabled())
            {
                return;
            }
            if (limitTrace && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.trace(o, t);
        }

        public override void trace(String msg)
        {
            if (!this.baseLogger.isTraceEnabled())
            {
                return;
            }
            if (limitTrace && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.trace((Object)msg);
        }

        public override void trace(String msg, Exception t)
        {
            if (!this.baseLogger.isTraceEnabled())
            {
                return;
            }
            if (limitTrace && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.trace((Object)msg, t);
        }

        public override void traceParams(String msg, params Object[] objects)
        {
            if (!this.baseLogger.isTraceEnabled())
            {
                return;
            }
            if (limitTrace && incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.traceParams(msg, objects);
        }

        /// <summary>
        /// TRACE and DEBUG are routed through this class's own overrides so their enabled checks
        /// and limit flags apply. Every other value, including null, ALL and OFF, is counted and
        /// then forwarded.
        /// </summary>
        public override void log(ADLevel? level, Object obj)
        {
            if (level.HasValue)
            {
                switch (level.GetValueOrDefault())
                {
                    case ADLevel.TRACE:
                        trace(obj);
                        return;
                    case ADLevel.DEBUG:
                        debug(obj);
                        return;
                }
            }
            if (incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.log(level, obj);
        }

        public override void log(ADLevel? level, Object obj, Exception t)
        {
            if (level.HasValue)
            {
                switch (level.GetValueOrDefault())
                {
                    case ADLevel.TRACE:
                        trace(obj, t);
                        return;
                    case ADLevel.DEBUG:
                        debug(obj, t);
                        return;
                }
            }
            if (incrementAndCheckLimit())
            {
                return;
            }
            this.baseLogger.log(level, obj, t);
        }

        /// <summary>
        /// Returns true when the caller should drop its message. For example, with threshold 3 and
        /// interval 1000 starting at t=0, the first three calls see counts 0, 1 and 2 and pass. A
        /// fourth call at t=500 is suppressed. A call at t=1500 opens a new window with the count
        /// set to 1, so two more calls pass before suppression starts again. With a threshold of 0
        /// or less, only the call that opens a new window passes.
        /// </summary>
        protected internal virtual bool incrementAndCheckLimit()
        {

            // Uncontended path that avoids the lock while the window still has room.
            if (this.numLogged.getAndIncrement() < threshold)
            {
                return false;
            }
            lock (lastResetTime)
            {
                long currentTime = this.getCurrentTime();
                // The window ends at its start plus the interval, and the current time must be
                // strictly later. Both come from ClockUtils, so they are taken to be in
                // milliseconds, like the interval.
                long lastReset = lastResetTime.get() + minimumIntervalInMSec;
                if (currentTime > lastReset)
                {
                    lastResetTime.set(currentTime);
                    // Set to 1 rather than 0 because the current call is the first message of the
                    // new window.
                    numLogged.set(1);
                    suppressionLogged.set(false);
                    return false;
                }
                else
                {
                    // Checked again under the lock because another thread may have reset the
                    // window between the uncontended check and acquiring the lock.
                    if (this.numLogged.getAndIncrement() < threshold)
                    {
                        return false;
                    }
                }
            }
            // The notice goes directly to the wrapped logger so it is not itself counted, and
            // compareAndSet lets only one thread write it.
            if (baseLogger.isTraceEnabled() && suppressionLogged.compareAndSet(false, true))
            {
                this.baseLogger.trace((Object)("Rate limit logger for [" + baseLogger.getName() + "] has been suppressed"));
            }
            return true;
        }

        /// <summary>
        /// Virtual so a subclass can supply its own clock to the window calculation.
        /// </summary>
        protected internal virtual long getCurrentTime()
        {
            return ClockUtils.getCurrentTime();
        }

        /// <summary>
        /// Shows the configuration and wrapped logger name but not the current count or limit
        /// flags.
        /// </summary>
        public override System.String ToString()
        {
            return "RateLimitLogger{" + "minimumIntervalInMSec=" + minimumIntervalInMSec
                + ", threshold=" + threshold + ", baseLoggerName=" + baseLogger.getName()
                + "}";
        }
    }
}
