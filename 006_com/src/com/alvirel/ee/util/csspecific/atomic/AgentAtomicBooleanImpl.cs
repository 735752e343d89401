/*
 * Boolean holder with atomic swap and compare-and-set. Plain get and set read and write the
 * volatile field with no lock.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic {

    internal class AgentAtomicBooleanImpl : IAgentAtomicBoolean {
        private volatile bool value;

        public AgentAtomicBooleanImpl(bool b) {
            value = b;
        }

        public AgentAtomicBooleanImpl() {
            value = false;
        }

        public void set(bool b) {
            value = b;
        }

        public bool get() {
            return value;
        }

        /// <summary>
        /// Synchronized locks on this instance, so getAndSet and compareAndSet cannot interleave
        /// with each other. set takes no lock and can still run between their read and their write.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool getAndSet(bool b) {
            var result = value;
            value = b;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool compareAndSet(bool expect, bool update) {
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
