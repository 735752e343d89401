/*
 * 32-bit integer counter: get and set access the volatile field directly, and every
 * read-modify-write operation runs under a lock on this instance. The result is consistent only
 * among those locked calls.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic {

    internal class AgentAtomicIntegerImpl: IAgentAtomicInteger{
        /// <summary>
        /// One instance shared by every caller that uses ZERO. Since set and the increment methods
        /// are public, a change made through it is seen by all holders.
        /// </summary>
        public static readonly IAgentAtomicInteger ZERO = new AgentAtomicIntegerImpl();
        private volatile int value;

        public AgentAtomicIntegerImpl() {
            value = 0;
        }

        public AgentAtomicIntegerImpl(int initialValue) {
            value = initialValue;
        }

        public int get() {
            return value;
        }

        public void set(int newValue) {
            value = newValue;
        }

        /// <summary>
        /// ++value reads and then writes, so without the instance lock two concurrent calls could
        /// both read 4 and both store 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int incrementAndGet() {
            ++value;
            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public int decrementAndGet() {
            --value;
            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public int addAndGet(int toAdd) {
            value += toAdd;
            return value;
        }

        /// <summary>
        /// Returns the value from before the change: with 7 stored, getAndIncrement returns 7 and
        /// leaves 8, while incrementAndGet would return 8.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int getAndIncrement() {
            int result = value;
            ++value;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public int getAndDecrement() {
            int result = value;
            --value;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public int getAndAdd(int time) {
            int result = value;
            value += time;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public int getAndSet(int i) {
            int result = value;
            value = i;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool compareAndSet(int expect, int update) {
            if (value == expect) {
                value = update;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subtracts under the lock and returns the new value: 10 with toDec 3 gives 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int decrementValueAndGet(int toDec) {
            value -= toDec;
            return value;
        }

        public override string ToString() {
            return value.ToString();
        }
    }
}
