/*
 * Static pool helpers for synchronized pooling maps of snapshot exit calls. returnBackTo and clear
 * take a map and do nothing. returnFromPool ignores its capacity and returns null.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections.poolable;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util {
    public class SynchronizedPoolingHashMapPool {
        internal static void returnBackTo(SynchronizedPoolingHashMap<string, SnapshotExitCall> this_SynchronizedPoolingHashMap) {
        }

        internal static void clear(SynchronizedPoolingHashMap<string, NKeyList<string, SnapshotExitCall>> this_SynchronizedPoolingHashMap) {
        }

        internal static NKeyList<string, NKeyList<string, SnapshotExitCall>> returnFromPool(int capacity) {
            return null;
        }
    }

}
