/*
 * Limits how much debug output is promoted to info level when the underlying logger has debug
 * turned off. All instances share static counters for each interval. Each call first checks
 * whether the reset period has elapsed, and if so resets the counters under a type lock. It then
 * uses compare-and-swap loops to add the message length to a running character total. Once that
 * total reaches the limit, messages are dropped until the next reset.
 */
namespace com.alvirel.ee.agent.util.log4j
{
    using com.alvirel.util.org.apache.log4j;
    using com.alvirel.ee.util.clock;
    using com.alvirel.ee.util.csspecific.atomic;

    public class LimitedRegistrationLogger : RalbevelLog4JLogger
    {
        private static readonly LongAdder _lastResetLong;
        private static readonly IntegerAdder _totalCharsCount;
        private static readonly IntegerAdder _totalMessages;
        private static readonly LongAdder _counterResetIntervalInSec;
        /// <summary>
        /// Volatile so that a new limit from setCharLimit is seen by other threads without locking.
        /// </summary>
        private static volatile int _charLimitPerInterval;

        public LimitedRegistrationLogger(Logger baseLogger) : base(baseLogger)
        {
        }

        private bool allow(int charsCountInMsg)
        {
            // The period is stored in seconds, so it is multiplied by 1000 to compare with the
            // clock in milliseconds.
            if (Clock.currentTimeMillis() >= _lastResetLong.get() + (_counterResetIntervalInSec.get() * 1000L))
            {
                periodicCounterReset();
            }
            while (true)
            {
                int current = _totalCharsCount.get();
                // A message is admitted whenever the total is still below the limit, even if it
                // pushes the total over. For example, with a limit of 1,000,000 and a total of
                // 999,990, a 50-character message passes and leaves 1,000,040, after which
                // everything is refused.
                if (current >= _charLimitPerInterval)
                {
                    break;
                }
                int updated = current + charsCountInMsg;
                // Retries if another thread changed the total between the read and the swap.
                if (_totalCharsCount.compareAndSwap(current, updated))
                {
                    return true;
                }
            }
            // A refused message's length is added to _totalMessages, so that counter sums
            // characters that were refused in the interval.
            while (true)
            {
                int current = _totalMessages.get();
                int updated = current + charsCountInMsg;
                if (_totalMessages.compareAndSwap(current, updated))
                {
                    return false;
                }
            }
        }

        private void periodicCounterReset()
        {
            // The time is checked again inside the lock so that when many threads see expiry
            // together, only the first one resets.
            lock (typeof(LimitedRegistrationLogger))
            {
                if (Clock.currentTimeMillis() < _lastResetLong.get() + (_counterResetIntervalInSec.get() * 1000L))
                {
                    return;
                }
                if (_totalMessages.get() > 0)
                {
                    // Logs the accumulated _totalMessages value, but only if it is above zero.
                    baseLogger.info("Messages allowed as per Limited Registration Strategy = " + _totalMessages);
                }
                _totalCharsCount.set(0);
                _totalMessages.set(0);
                _lastResetLong.set(Clock.currentTimeMillis());
            }
        }

        /// <summary>
        /// When the base logger has debug enabled, the message passes through unchanged. Otherwise
        /// it is written at info level, but only if allow admits it.
        /// </summary>
        public override void debug(string msg)
        {
            if (baseLogger.isDebugEnabled())
            {
                baseLogger.debug(msg);
                return;
            }
            if (!allow(msg.Length))
            {
                return;
            }
            baseLogger.info(msg);
        }

        public static long getCounterResetPeriod()
        {
            return _counterResetIntervalInSec.get();
        }

        public static int getCharLimit()
        {
            return _charLimitPerInterval;
        }

        public static void setCounterResetPeriod(long counterResetPeriod)
        {
            _counterResetIntervalInSec.set(counterResetPeriod);
        }

        public static void setCharLimit(int charLimit)
        {
            LimitedRegistrationLogger._charLimitPerInterval = charLimit;
        }

        /// <summary>
        /// Always true so that callers build and send debug messages, which debug then passes on or
        /// limits.
        /// </summary>
        public override bool isDebugEnabled()
        {
            return true;
        }

        static LimitedRegistrationLogger()
        {
            // Starting at long.MinValue makes the first allow call find the period already elapsed
            // and run a reset.
            _lastResetLong = new LongAdder(long.MinValue);
            _totalCharsCount = new IntegerAdder(0);
            _totalMessages = new IntegerAdder(0);
            _counterResetIntervalInSec = new LongAdder(300L);
            _charLimitPerInterval = 1000000;
        }
    }
}
