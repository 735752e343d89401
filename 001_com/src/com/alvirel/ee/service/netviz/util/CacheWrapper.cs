/*
 * Keeps a key/value cache guarded by one lock, with an optional size limit and an expiry counted
 * from each key's last write. Values and their UTC write times live in two parallel dictionaries.
 * Expiry is not checked on each read: reads and writes call a sweep that scans only once the
 * estimated oldest write is old enough, so an entry can outlive its expiry until then. When the
 * cache is full, put sweeps with a tighter bound and drops the write if no room frees up.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.netviz.util
{
    public class CacheWrapper<K, V>
    {
        private static readonly LazyLogger Log = new LazyLogger("CacheWrapper");

        public CacheWrapper() : this(long.MaxValue, long.MaxValue)
        {
        }

        public CacheWrapper(long cacheExpiryTimeInSeconds) : this(long.MaxValue, cacheExpiryTimeInSeconds)
        {
        }

        private Dictionary<K, V> keyToValueDict = new Dictionary<K, V>();
        /// <summary>
        /// Must hold exactly the keys of keyToValueDict, since the sweep indexes it with every
        /// value key.
        /// </summary>
        private Dictionary<K, DateTime> keyToWriteTimeDict = new Dictionary<K, DateTime>();
        private TimeSpan writeExpiryTime;

        private readonly object syncLock = new object();
        private long cacheLimit;
        /// <summary>
        /// Multiplies the expiry in the sweep threshold: reads and ordinary writes use 2, a full
        /// cache uses 1.
        /// </summary>
        private readonly int LOOSE_BOUND_CLEANUP_FACTOR = 2;
        private readonly int TIGHT_BOUND_CLEANUP_FACTOR = 1;
        /// <summary>
        /// Each sweep resets this to now, then lowers it to the oldest surviving write; later
        /// writes are newer, so it is never later than any present entry's write.
        /// </summary>
        private DateTime estimatedEldestWriteTime;

        /// <summary>
        /// Pairs a value with a flag, so a missing key can be told from a stored default value.
        /// </summary>
        public class ValueWrapper
        {
            public ValueWrapper()
            {
                Exist = false;
            }

            public ValueWrapper(V v)
            {
                Value = v;
                Exist = true;
            }

            public V Value { get; }

            public bool Exist { get; }
        }

        public CacheWrapper(long cacheMaxLimit, long cacheExpiryTimeInSeconds)
        {
            this.cacheLimit = cacheMaxLimit;
            // long.MaxValue maps straight to TimeSpan.MaxValue; any other value is seconds, e.g.
            // 300 gives five minutes.
            this.writeExpiryTime = cacheExpiryTimeInSeconds == long.MaxValue
                ? System.TimeSpan.MaxValue
                : System.TimeSpan.FromSeconds((double) cacheExpiryTimeInSeconds);
            this.estimatedEldestWriteTime = System.DateTime.UtcNow;
        }

        private void clearExpiredRecords(int cleanupFactor)
        {
            System.DateTime currentTime = System.DateTime.UtcNow;
            // Example: with expiry 60 s, factor 2 and the oldest write at 0 s, a call at 100 s
            // scans nothing and the entry stays, though it is 40 s past expiry; a call at 130 s
            // removes it.
            if (currentTime - estimatedEldestWriteTime >
                System.TimeSpan.FromTicks(writeExpiryTime.Ticks * cleanupFactor))
            {
                Log.Trace($"Cleanup CacheWrapper : currentTime = {currentTime}, cleanupFactor = {cleanupFactor}, eldestWriteTime = {estimatedEldestWriteTime}.");
                // Callers already hold syncLock, and Monitor locks are reentrant, so this does not
                // block.
                lock (syncLock)
                {
                    estimatedEldestWriteTime = currentTime;
                    // Keys are collected first because a Dictionary cannot be changed while its
                    // Keys are enumerated.
                    List<K> keysToRemove = new List<K>();
                    foreach (K key in keyToValueDict.Keys)
                    {
                        if (currentTime - keyToWriteTimeDict[key] > writeExpiryTime)
                        {
                            keysToRemove.Add(key);
                        } else if (keyToWriteTimeDict[key] < estimatedEldestWriteTime)
                        {
                            estimatedEldestWriteTime = keyToWriteTimeDict[key];
                        }
                    }

                    foreach (K key in keysToRemove)
                    {
                        keyToValueDict.Remove(key);
                        keyToWriteTimeDict.Remove(key);
                    }
                }
            }
        }

        public V get(K key)
        {
            lock (syncLock)
            {
                clearExpiredRecords(LOOSE_BOUND_CLEANUP_FACTOR);

                if (keyToValueDict.ContainsKey(key))
                {
                    return keyToValueDict[key];
                }
                else
                {
                    // A stored default(V) returns the same result, so a miss cannot be told apart
                    // here.
                    return default(V);
                }
            }
        }

        public void put(K key, V value)
        {
            lock (syncLock)
            {
                // When the tight sweep frees nothing, the write is dropped, even one that only
                // updates an existing key.
                if (keyToValueDict.Count >= cacheLimit)
                {
                    clearExpiredRecords(TIGHT_BOUND_CLEANUP_FACTOR);
                    if (keyToValueDict.Count >= cacheLimit)
                    {
                        Log.Debug("Skipped adding new entry to CacheWrapper : maximum capacity has been reached");
                        return;
                    }
                }

                clearExpiredRecords(LOOSE_BOUND_CLEANUP_FACTOR);
                keyToValueDict[key] = value;
                keyToWriteTimeDict[key] = System.DateTime.UtcNow;
            }
        }

        public ADMap<K, V> asMap()
        {
            lock (syncLock)
            {
                // No sweep runs here, so expired entries not yet swept can appear, as they can in
                // size.
                return new ADHashMap<K, V>(keyToValueDict);
            }
        }

        public void invalidate(K key)
        {
            lock (syncLock)
            {
                keyToValueDict.Remove(key);
                keyToWriteTimeDict.Remove(key);
            }
        }

        public void invalidateAll()
        {
            lock (syncLock)
            {
                keyToValueDict.Clear();
                keyToWriteTimeDict.Clear();
                // An empty cache has no oldest entry, so the estimate restarts at now.
                estimatedEldestWriteTime = System.DateTime.UtcNow;
            }
        }

        public Object getIfPresent(K key)
        {
            lock (syncLock)
            {
                clearExpiredRecords(LOOSE_BOUND_CLEANUP_FACTOR);

                V val;
                // On a miss, val is left as default(V), which is boxed into the returned Object.
                keyToValueDict.TryGetValue(key, out val);
                return val;
            }
        }

        public ADHashSet<K> getMapKeySet()
        {
            lock (syncLock)
            {
                clearExpiredRecords(LOOSE_BOUND_CLEANUP_FACTOR);
                return new ADHashSet<K>(keyToValueDict.Keys);
            }
        }

        public long size()
        {
            lock (syncLock)
            {
                return keyToValueDict.Count;
            }
        }
    }
}
