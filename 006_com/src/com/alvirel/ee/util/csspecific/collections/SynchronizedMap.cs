/*
 * Wraps an ADMap and runs every shown member inside a lock on a private object owned by the
 * wrapper. Keys and values return List copies taken under that lock, so callers can iterate them
 * while other threads change the map.
 */
using System.Collections.Generic;


namespace com.alvirel.ee.util.csspecific.collections {

    internal class SynchronizedMap<K, V> : ADMap<K, V> {
        private ADMap<K, V> map;
        /// <summary>
        /// Each wrapper has its own lock object. It orders only the calls that pass through this
        /// wrapper, not direct calls on the wrapped map.
        /// </summary>
        private object syncRoot = new object();

        public SynchronizedMap(ADMap<K, V> mapToSynchronize) {
            map = mapToSynchronize;
        }

        public ICollection<K> Keys {
            get {
                lock(syncRoot) {
                    // Copies the keys while holding the lock. The returned list is a snapshot and
                    // does not track later changes.
                    return new List<K>(map.Keys);
                }
            }
        }

        public int Count {
            get {
                lock(syncRoot) {
                    return map.Count;
                }
            }
        }

        public void clear() {
            lock(syncRoot) {
                map.clear();
            }
        }

        public bool containsKey(K key) {
            lock(syncRoot) {
                return map.containsKey(key);
            }
        }

        public bool containsValue(object value) {
            lock(syncRoot) {
                return map.containsValue(value);
            }
        }

        public V get(K key) {
            lock(syncRoot) {
                return map.get(key);
            }
        }

        public int getJavaAlgorithmHashCode() {
            lock(syncRoot) {
                return map.getJavaAlgorithmHashCode();
            }
        }

        public bool isEmpty() {
            lock(syncRoot) {
                return map.isEmpty();
            }
        }

        public V put(K key, V value) {
            lock(syncRoot) {
                return map.put(key, value);
            }
        }

        /// <summary>
        /// The parameter named map hides the field, so this.map is the wrapped map and map is the
        /// source. Only this wrapper's lock is held while the source is read.
        /// </summary>
        public void putAll(ADMap<K, V> map) {
            lock(syncRoot) {
                this.map.putAll(map);
            }
        }

        public V remove(K key) {
            lock(syncRoot) {
                return map.remove(key);
            }
        }

        public int size() {
            lock(syncRoot) {
                return map.size();
            }
        }

        public ICollection<V> values() {
            lock(syncRoot) {
                // Same snapshot approach as Keys, returning a List copy of the values taken under
                // the lock.
                return new List<V>(map.values());
            }
        }

    }
}
