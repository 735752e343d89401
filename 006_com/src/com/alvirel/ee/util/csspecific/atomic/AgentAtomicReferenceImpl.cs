/*
 * Holds a reference with volatile get and set, plus a getAndSet that swaps under the instance lock
 * and returns the old reference.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.atomic {

    internal class AgentAtomicReferenceImpl<V>: IAgentAtomicReference<V> where V: class {
        private volatile V value;

        public AgentAtomicReferenceImpl(V val) {
            value = val;
        }

        public AgentAtomicReferenceImpl() {
            value = null;
        }

        public V get() {
            return value;
        }

        public void set(V v) {
            value = v;
        }

        /// <summary>
        /// The lock makes this call's read and write one step with respect to other getAndSet
        /// calls. set does not take it.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public V getAndSet(V newValue) {
            V old = this.value;
            this.value = newValue;
            return old;
        }

        public override string ToString() {
            // Reports "null" when the held reference is null.
            V current = value;
            return current == null ? "null" : current.ToString();
        }
    }
}
