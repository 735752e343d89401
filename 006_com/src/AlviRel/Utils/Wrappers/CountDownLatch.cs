/*
 * One-shot countdown gate: threads block in await until countDown has been called as many times as
 * the starting count. After that the manual-reset event stays signalled, and every waiter, current
 * or later, passes straight through.
 */
using System;
using System.Threading;

namespace AlviRel.Utils.Wrappers
{
    public class CountDownLatch
    {

        private readonly EventWaitHandle _event;

        /// <summary>
        /// Changed only through Interlocked. The event is set only on the decrement that lands
        /// exactly on zero, so a latch built with zero or a negative count is never opened by
        /// countDown, and extra calls drive the count below zero.
        /// </summary>
        private int _remain;

        public CountDownLatch(int count)
        {

            _remain = count;
            _event = new ManualResetEvent(false);
        }

        public void countDown()
        {
            if (Interlocked.Decrement(ref _remain) == 0)
            {
                _event.Set();
            }
        }

        public void await()
        {
            _event.WaitOne();
        }

        public bool await(long timeAmount, TimeUnit unit)
        {
            // Units not listed below return false at once without waiting.
            switch (unit)
            {
                case TimeUnit.DAYS:
                    return _event.WaitOne(new TimeSpan(TimeSpan.TicksPerDay * timeAmount));
                case TimeUnit.HOURS:
                    return _event.WaitOne(new TimeSpan(TimeSpan.TicksPerHour * timeAmount));
                case TimeUnit.MINUTES:
                    return _event.WaitOne(new TimeSpan(TimeSpan.TicksPerMinute * timeAmount));
                case TimeUnit.SECONDS:
                    return _event.WaitOne(new TimeSpan(TimeSpan.TicksPerSecond * timeAmount));
                case TimeUnit.MILLISECONDS:
                    return _event.WaitOne(new TimeSpan(TimeSpan.TicksPerMillisecond * timeAmount));
                case TimeUnit.MICROSECONDS:
                    // Microseconds are scaled through milliseconds with integer division: 1500 µs
                    // gives 10000 * 1500 / 1000 = 15000 ticks, which is 1.5 ms.
                    return _event.WaitOne(new TimeSpan((TimeSpan.TicksPerMillisecond * timeAmount) / 1000));
                default:
                    return false;
            }
        }

        public long getCount()
        {
            // CompareExchange with equal values is an atomic read that never changes the count.
            return Interlocked.CompareExchange(ref _remain, 0, 0);
        }
    }
}
