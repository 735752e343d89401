/*
 * A thread-safe map that holds its keys through WeakReference wrappers, so a key object can be
 * garbage collected while still listed; its entry then goes stale. The non-generic class carries
 * the shared enums, listener interfaces and default constants used by the generic map's
 * constructors. Each operation wraps its key in a fresh WeakKey whose hash is fixed at creation
 * and whose equality compares live targets by reference or by Equals, depending on
 * IDENTITY_COMPARISONS. Stale entries are swept out, with the optional listener told each removed
 * value, when getSet runs (which Keys, size, Count and isEmpty all go through) or when
 * purgeStaleEntries is called.
 */
using AlviRel.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.util.collections
{
    // A sensible approximation of a Java ConcurrentReferenceHashMap in C#.
    // (It turns out C# does not support WeakReferences as Dictionary keys. To get around that, we wrap every weak reference in a holder object and implement
    // equals/hashCode.)
    public class ConcurrentReferenceHashMap
    {
        public enum ReferenceType
        {
            STRONG,
            WEAK,
            SOFT
        }

        public enum Option
        {
            IDENTITY_COMPARISONS
        }

        public interface StaleEntryListener
        {
            void removed();
        }

        public interface StaleEntryListener<T>
        {
            void removedValue(T valueRemoved);
        }

        public ConcurrentReferenceHashMap()
        {
        }

        public const int DEFAULT_INITIAL_CAPACITY = 16;
        public const float BOUNDS_BUFFER_PERCENTAGE = 0.1f;
        public const int DEFAULT_CONCURRENCY_LEVEL = 16;
        public const float DEFAULT_LOAD_FACTOR = 0.75f;
    }

    public class ConcurrentReferenceHashMap<K, V> : ConcurrentMap<K, V> where K : class where V : class
    {
        /// <summary>
        /// The hash is taken at construction and never recomputed, so an entry stays in the same
        /// bucket after its target is collected and Target turns null.
        /// </summary>
        private sealed class WeakKey<T> where T : class 
        {
            private readonly int _origHashCode;
            private readonly bool _identityComparison;
            private readonly WeakReference _key;

            public WeakKey(T key, bool identityComparison)
            {
                _key = new WeakReference(key);
                _identityComparison = identityComparison;
                // Identity mode uses RuntimeHelpers.GetHashCode, the reference-based hash, to
                // match the reference equality used in Equals.
                _origHashCode = _identityComparison ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(key) : key.GetHashCode();
            }

            public bool IsAlive
            {
                get
                {
                    return _key.IsAlive;
                }
            }

            public T Target
            {
                get
                {
                    return _key.Target as T;
                }
            }

            public override bool Equals(Object obj)
            {
                WeakKey<T> other = obj as WeakKey<T>;
                if (other == null)
                {
                    return false;
                }
                // A live key never equals a dead one, so a fresh lookup key cannot match a stale
                // entry.
                if (_key.IsAlive != other.IsAlive)
                {
                    return false;
                }
                // Two dead keys are equal; this lets the sweep remove a stale entry using the same
                // WeakKey instance it found in the key set.
                if (_key.Target == null)
                {
                    return other.Target == null;
                }
                if (_identityComparison)
                {
                    return _key.Target == other.Target;
                }
                else
                {
                    return _key.Target.Equals(other.Target);
                }
            }

            public override int GetHashCode()
            {
                return _origHashCode;
            }
        }

        private readonly bool _identityComparisons;
        private readonly ConcurrentHashMap<WeakKey<K>, V> _m;
        private readonly ConcurrentReferenceHashMap.StaleEntryListener<V> _staleEntryListener;

        public ConcurrentReferenceHashMap() : this(ConcurrentReferenceHashMap.DEFAULT_INITIAL_CAPACITY, ConcurrentReferenceHashMap.DEFAULT_LOAD_FACTOR)
        {
        }

        public ConcurrentReferenceHashMap(int initialCapacity, float loadFactor)
            : this(initialCapacity, loadFactor, ConcurrentReferenceHashMap.DEFAULT_CONCURRENCY_LEVEL)
        {
        }

        public ConcurrentReferenceHashMap(int initialCapacity, float loadFactor, int concurrencyLevel)
            : this(initialCapacity, loadFactor, concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType.WEAK, ConcurrentReferenceHashMap.ReferenceType.STRONG, (EnumSet)null, null)
        {
        }

        public ConcurrentReferenceHashMap(ConcurrentReferenceHashMap.Option option) : this(ConcurrentReferenceHashMap.DEFAULT_INITIAL_CAPACITY, ConcurrentReferenceHashMap.DEFAULT_LOAD_FACTOR, ConcurrentReferenceHashMap.DEFAULT_CONCURRENCY_LEVEL, ConcurrentReferenceHashMap.ReferenceType.WEAK, ConcurrentReferenceHashMap.ReferenceType.STRONG, option, null)
        {
        }

        public ConcurrentReferenceHashMap(int initialCapacity, float loadFactor, int concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType keyType,
                ConcurrentReferenceHashMap.ReferenceType valueType, ConcurrentReferenceHashMap.Option option,
                ConcurrentReferenceHashMap.StaleEntryListener<V> staleEntryListener)
        {
            // Identity comparison is set only by this option; every other value gives Equals-based
            // comparison.
            _identityComparisons = option == ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS;
            _m = new ConcurrentHashMap<WeakKey<K>, V>();
            _staleEntryListener = staleEntryListener;
        }

        public ConcurrentReferenceHashMap(int initialCapacity, float loadFactor, int concurrencyLevel, ConcurrentReferenceHashMap.ReferenceType keyType,
                ConcurrentReferenceHashMap.ReferenceType valueType,
                EnumSet options,
                ConcurrentReferenceHashMap.StaleEntryListener<V> staleEntryListener)
        {
            // A null options set leaves identity comparison off.
            _identityComparisons = options?.Contains(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS) ?? false;
            _m = new ConcurrentHashMap<WeakKey<K>, V>();
            _staleEntryListener = staleEntryListener;
        }

        /// <summary>
        /// A new WeakKey equal to an existing live key replaces that entry's value in the
        /// underlying map.
        /// </summary>
        public virtual V put(K key, V value)
        {
            WeakKey<K> wk = new WeakKey<K>(key, _identityComparisons);
            return _m.put(wk, value);
        }

        public virtual V putIfAbsent(K key, V value)
        {
            WeakKey<K> wk = new WeakKey<K>(key, _identityComparisons);
            return _m.putIfAbsent(wk, value);
        }

        public virtual bool containsKey(K key)
        {
            // True exactly when get finds a non-null value; it does not sweep stale entries.
            return get(key) != null;
        }

        public virtual V get(K key)
        {
            WeakKey<K> wk = new WeakKey<K>(key, _identityComparisons);
            return _m.get(wk);
        }

        public virtual V remove(K key)
        {
            WeakKey<K> wk = new WeakKey<K>(key, _identityComparisons);
            return _m.remove(wk);
        }

        /// <summary>
        /// Counts stale entries not yet swept. Example: 3 entries with one key collected gives
        /// CountDirty 3, while size returns 2 and removes the stale one.
        /// </summary>
        public virtual int CountDirty
        {
            get
            {
                return _m.size();
            }
        }

        public virtual int Count
        {
            get
            {
                return size();
            }
        }

        // Clean up first.
        public virtual int size()
        {
            return getSet().Count;
        }

        /// <summary>
        /// Same as CountDirty: no sweep and no listener calls, so it can overstate the live count.
        /// </summary>
        public int fastApproximateSize()
        {
            return CountDirty;
        }

        // For debugging, you can call this periodically to clean up the underlying map if you don't want to clean on a per-call basis
        public void purgeStaleEntries()
        {
            // Stale keys are gathered first and removed after the walk, so the map does not shrink
            // while its key-set iterator is running.
            var keysIterator = _m.keySet().iterator();
            List<WeakKey<K>> staleKeys = new List<WeakKey<K>>();
            while (keysIterator.hasNext())
            {
                WeakKey<K> wk = keysIterator.next();
                if (!wk.IsAlive)
                {
                    staleKeys.Add(wk);
                }
            }
            foreach (WeakKey<K> stk in staleKeys)
            {
                V removed = _m.remove(stk);
                if (_staleEntryListener != null)
                {
                    _staleEntryListener.removedValue(removed);
                }
            }
        }

        public virtual ICollection<K> Keys
        {
            get
            {
                return getSet();
            }
        }

        // Clean up first.
        public virtual ICollection<K> getSet()
        {
            // Returns a new List snapshot of the live keys; it does not track later changes to the
            // map.
            var set = new List<K>();
            var iterator = _m.keySet().iterator();
            List<WeakKey<K>> staleKeys = new List<WeakKey<K>>();
            while (iterator.hasNext())
            {
                WeakKey<K> wk = iterator.next();
                if (wk.IsAlive)
                {
                    set.Add(wk.Target);
                }
                else
                {
                    staleKeys.Add(wk);
                }
            }
            foreach (WeakKey<K> stk in staleKeys)
            {
                V removed = _m.remove(stk);
                if (_staleEntryListener != null)
                {
                    _staleEntryListener.removedValue(removed);
                }
            }
            return set;
        }

        public virtual void clear()
        {
            // Drops every entry without calling the stale-entry listener.
            _m.clear();
        }

        public virtual bool isEmpty()
        {
            return (size() == 0);
        }

        public bool containsValue(Object value)
        {
            // Checks every stored value, including those of stale entries not yet swept.
            return _m.containsValue(value);
        }
    }
}
