/*
 * 64-bit counter in which every method except ToString and decrementValueAndGet is synchronized on
 * this instance. decrementValueAndGet reaches that lock through addAndGet.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic {

    internal class AgentAtomicLongImpl: IAgentAtomicLong {

        private long value;

        public AgentAtomicLongImpl() {
            value = 0;
        }

        public AgentAtomicLongImpl(long initialValue) {
            value = initialValue;
        }

        /// <summary>
        /// Reads also take the lock, so a read waits for any locked update and sees the whole
        /// 64-bit value that update stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public long get() {
            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set(long newValue) {
            value = newValue;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public long addAndGet(long delta) {
            value += delta;
            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public long getAndSet(long newValue) {
            var result = value;
            value = newValue;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public long incrementAndGet() {
            ++value;
            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public long getAndIncrement() {
            long result = value;
            ++value;
            return result;
        }

        /// <summary>
        /// The parameter hides the field, so value here is the amount. The lock comes from
        /// addAndGet: 10 with 4 becomes addAndGet(-4), which gives 6.
        /// </summary>
        public long decrementValueAndGet(long value) {
            return addAndGet((-1) * value);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool compareAndSet(long expect, long update) {
            if (value == expect) {
                value = update;
                return true;
            }
            return false;
        }

        public override string ToString() {
            return value.ToString();
        }
    }
}
