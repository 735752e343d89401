/*
 * Queue type that adds nothing to ADConcurrentLinkedQueue, only forwarding the capacity
 * constructor and offering a parameterless one.
 */
namespace com.alvirel.ee.util.csspecific.collections {

    internal class ADLinkedBlockingQueue<T> : ADConcurrentLinkedQueue<T> {

        public ADLinkedBlockingQueue(int capacity): base(capacity) {
        }

        public ADLinkedBlockingQueue() {
        }
    }
}
